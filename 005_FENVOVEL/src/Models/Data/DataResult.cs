/*
 * A generic wrapper for a loaded value, with its origin, its availability and network-success
 * flags, its last success time and an error title and message.
 */
namespace FENVOVEL.Models.Data;

public class DataResult<T>
{
    public DataResultOrigin DataResultOrigin { get; set; }
    public bool IsDataAvailable { get; set; }
    public bool IsNetworkSuccess { get; set; }
    public T Result { get; set; }
    public DateTime? LastSuccess { get; set; }
    public string ErrorTitle { get; set; }
    public string ErrorMessage { get; set; }
}
