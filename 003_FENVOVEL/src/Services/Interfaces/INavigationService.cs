/*
 * Declares view-model-first navigation, where callers name a view model type, optionally with
 * parameters, and pick a NavigationType, wrapping, animation and tab title or icon. It also closes
 * pages and modals, clears the back stack and exposes the current view model.
 */
using System.Threading.Tasks;
using FENVOVEL.Models.Enums;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Services.Interfaces
{
    public interface INavigationService
    {
        IViewModel CurrentViewModel { get; }
        /// <summary>
        /// navigationType defaults to Push and animated to true; TViewModel must implement
        /// IViewModel.
        /// </summary>
        Task NavigateAsync<TViewModel>(NavigationType navigationType = NavigationType.Push, bool wrapInNavigationPage = false,
            bool animated = true, string tabTitle = null, string tabIcon = null)
            where TViewModel : IViewModel;
        /// <summary>
        /// The constraint ties the parameters to the view model's IViewModel&lt;T&gt;, so
        /// parameters of the wrong type cannot be passed.
        /// </summary>
        Task NavigateAsync<TViewModel, TViewModelParameters>(TViewModelParameters parameters, NavigationType navigationType = NavigationType.Push,
            bool wrapInNavigationPage = false, bool animated = true, string tabTitle = null, string tabIcon = null)
            where TViewModel : IViewModel<TViewModelParameters>;

        Task CloseAsync(bool animated = true);
        Task CloseModalAsync(bool animated = true);
        Task CloseAllModalAsync(bool animated = true);
        Task PopToRootAsync(bool animated = true);
        void ClearBackStack();
        bool IsPresentedModally<TViewModel>();
        void OnResumePage();
    }
}
