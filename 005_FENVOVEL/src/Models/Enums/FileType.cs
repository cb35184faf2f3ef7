/*
 * File kinds; Unknown is 0, so an unset FileType reads as Unknown.
 */
namespace FENVOVEL.Models.Enums;

public enum FileType
{
    Unknown,
    Jpg,
    Png,
    Pdf
}
