/*
 * Generic base view model adding a typed Prepare that does nothing by default.
 */
#nullable enable

namespace FENVOVEL.ViewModels;

public abstract class BaseViewModel<T> : BaseViewModel, IViewModel<T>
{
    public virtual void Prepare(T parameters)
    {
    }
}
