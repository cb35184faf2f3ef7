/*
 * A base class that gives models INotifyPropertyChanged. OnPropertyChanged fills in the calling
 * member's name and does nothing when there are no subscribers.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FENVOVEL.Models;

public abstract class ObservableModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
