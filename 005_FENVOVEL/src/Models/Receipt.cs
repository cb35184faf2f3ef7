/*
 * A stored receipt file: its name, path, size, type and creation time. Only Name raises
 * PropertyChanged.
 */
using FENVOVEL.Models.Enums;
using FENVOVEL.Utils.Converters;

namespace FENVOVEL.Models;

public class Receipt : ObservableModel
{
    private string _name;
    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            OnPropertyChanged();
        }
    }
    public string FilePath { get; set; }
    public long FileSize { get; set; }
    public FileType Type { get; set; }
    public DateTime CreationTime { get; set; }

    /// <summary>
    /// Formats the creation date as day-month-year, then appends the size text from
    /// ByteSizeConverter after " | ".
    /// </summary>
    public string FileDetails => $"{CreationTime:dd-MM-yyyy} | {ByteSizeConverter.Convert(FileSize)}";
}
