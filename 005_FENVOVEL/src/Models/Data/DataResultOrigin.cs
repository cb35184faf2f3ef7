/*
 * Where a data result came from; None is 0, the default.
 */
namespace FENVOVEL.Models.Data;

public enum DataResultOrigin
{
    None,
    Cache,
    Network
}
