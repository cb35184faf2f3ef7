/*
 * Generic view model base adding an empty, overridable, typed Prepare hook.
 */
using System.Runtime.CompilerServices;

namespace FENVOVEL.ViewModels
{
    public abstract class BaseViewModel<T> : BaseViewModel, IViewModel<T>
    {
        public virtual void Prepare(T parameters)
        {
        }
    }
}
