namespace BraroNix.DeviceBinding.Responses
{
    /// <summary>
    /// Carries a single State value and nothing else.
    /// </summary>
    internal class UserRegistrationResponse
    {
        public State State { get; set; }
    }
}
