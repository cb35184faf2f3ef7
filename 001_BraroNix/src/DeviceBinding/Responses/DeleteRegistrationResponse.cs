/*
 * Carries only a State value, with no other data.
 */
namespace BraroNix.DeviceBinding.Responses
{
    internal class DeleteRegistrationResponse
    {
        public State State { get; set; }
    }
}
