/*
 * Declares the view model contract: a title, a settable page name, preparation, async
 * initialization and view lifecycle callbacks, together with property change notification.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace FENVOVEL.ViewModels
{
    public interface IViewModel : INotifyPropertyChanged
    {
        string Title { get; }
        string PageName { get; set; }
        void Prepare();
        Task InitializeAsync();
        void OnViewCreated();
        void OnViewAppearing();
        void OnViewDisappearing();
        void OnViewResumed();
    }

    /// <summary>
    /// Adds a typed Prepare overload; because of the in modifier, a view model that accepts a base
    /// parameter type also serves derived ones.
    /// </summary>
    public interface IViewModel<in T> : IViewModel
    {
        void Prepare(T parameters);
    }
}
