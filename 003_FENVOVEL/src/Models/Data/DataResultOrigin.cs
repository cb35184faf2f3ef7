/*
 * Three data origins, None, Cache and Network; None is zero.
 */
namespace FENVOVEL.Models.Data
{
    public enum DataResultOrigin
    {
        None,
        Cache,
        Network
    }
}
