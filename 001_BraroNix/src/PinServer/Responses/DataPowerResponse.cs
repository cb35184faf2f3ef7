/*
 * Reply shape holding a single Message string.
 */
namespace BraroNix.PinServer.Responses
{
    class DataPowerResponse
    {
        public string Message { get; set; }
    }
}
