/*
 * Holds a State, a confirmation flag that is false unless set, and nullable error text.
 */
namespace BraroNix.DeviceBinding.Responses
{
    internal class EnrollmentChallengeResponse
    {
        public State State { get; set; }

        public bool RequiresConfirmation { get; set; }

        public string? ErrorMessage { get; set; }
    }
}
