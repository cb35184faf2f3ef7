/*
 * File kinds with explicit values 0 to 3; Unknown is zero.
 */
namespace FENVOVEL.Models.Enums
{
    public enum FileType
    {
        Unknown = 0,
        Jpg = 1,
        Png = 2,
        Pdf = 3
    }
}
