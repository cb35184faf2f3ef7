/*
 * Observable record of one receipt file: name, path, size, file type and creation time. Each
 * setter skips a value equal to the current one; otherwise it stores the value and raises a change
 * named after the property, so bound views refresh only on real changes.
 */
using System;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models
{
    public class Receipt : ObservableModel
    {
        string _name;
        string _filePath;
        long _fileSize;
        FileType _type;
        DateTime _creationTime;

        public string Name
        {
            get => _name;
            set
            {
                // Ordinal comparison is case-sensitive, so renaming "Receipt.jpg" to "receipt.jpg"
                // raises a change.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged();
            }
        }

        public string FilePath
        {
            get => _filePath;
            set
            {
                if (string.Equals(_filePath, value, StringComparison.Ordinal))
                    return;
                _filePath = value;
                OnPropertyChanged();
            }
        }

        public long FileSize
        {
            get => _fileSize;
            set
            {
                if (_fileSize == value)
                    return;
                _fileSize = value;
                OnPropertyChanged();
            }
        }

        public FileType Type
        {
            get => _type;
            set
            {
                if (_type == value)
                    return;
                _type = value;
                OnPropertyChanged();
            }
        }

        public DateTime CreationTime
        {
            get => _creationTime;
            set
            {
                // Equals on two DateTime values compares only their ticks, so a time that differs
                // only in Kind, such as local versus UTC with the same ticks, counts as unchanged
                // and raises no event.
                if (Equals(_creationTime, value))
                    return;
                _creationTime = value;
                OnPropertyChanged();
            }
        }
    }
}
