/*
 * The result of a media action: a success flag, the file type and the file path.
 */
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models;

public class MediaResult
{
    public bool IsSuccess { get; set; }
    public FileType FileType { get; set; }
    public string FilePath { get; set; }
}
