/*
 * Request payload with short JSON names: AES output under "d" and RSA-wrapped random bytes under
 * "r"; Enroll sends it empty.
 */
using Newtonsoft.Json;

namespace BraroNix.PinServer;

internal class DataContainer
{
    [JsonProperty("d")]
    internal byte[] Data { get; set; }

    [JsonProperty("r")]
    internal byte[] Random { get; set; }

    internal DataContainer() { }
    internal DataContainer(byte[] data, byte[] random) {
        Data = data;
        Random = random;
    }
}
