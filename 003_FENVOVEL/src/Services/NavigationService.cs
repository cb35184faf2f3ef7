/*
 * Maps view models to Xamarin.Forms pages and places those pages in the app's navigation
 * structure: pushed, shown modally, set as the root, placed in a flyout pane or added as a tab.
 * The public NavigateAsync overloads switch to the main thread and pass a view model factory to
 * the protected NavigateAsync. That method creates the view model through the DI container, finds
 * its page by override or naming convention, may wrap it in a navigation page, starts
 * initialization without awaiting it, and lets NavigateToPage attach it. Lazy tabs add a
 * placeholder whose deferred loader runs on the tab's first selection. The close methods read the
 * live stacks through Application.Current instead of keeping their own references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BraroNix.Extensions;
using BraroNix.Logging;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Elements;
using FENVOVEL.Models.Enums;
using FENVOVEL.Pages;
using FENVOVEL.Resources.Styles;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using FENVOVEL.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using static BraroNix.Logging.Logging;

namespace FENVOVEL.Services
{
    /// <summary>
    /// Keeps no page references of its own; every operation reads the current state from
    /// Application.Current.
    /// </summary>
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Used only by CreateNavigationPage, to translate the back button text.
        /// </summary>
        private readonly ITranslationService _translationService;
 
        /// <summary>
        /// Root page of a lazy tab until that tab is first selected; it carries only a background
        /// colour and the deferred loader that replaces it.
        /// </summary>
        protected class LazyTabbedPlaceholderPage : Page
        {
            private Func<Task> _loadTabbedPageAsync;
            public Func<Task> LoadTabbedPageAsync
            {
                get => _loadTabbedPageAsync;
                set
                {
                    // Assigning an equal delegate again skips the change notification.
                    if (Equals(LoadTabbedPageAsync, value)) return;
                    _loadTabbedPageAsync = value;
                    OnPropertyChanged();
                }
            }

            public LazyTabbedPlaceholderPage()
            {
                // The theme is read once, at construction, so a later theme switch does not
                // recolour an existing placeholder.
                var theme = Application.Current.RequestedTheme == OSAppTheme.Dark ? App.DarkTheme : App.LightTheme;
                BackgroundColor = theme.BackgroundColor;
            }
        }

        /// <summary>
        /// Maps view model types to page types and is checked before the naming convention in
        /// GetPageFromViewModel; a subclass can replace it, or set it to null to use the convention
        /// alone.
        /// </summary>
        protected virtual IDictionary<Type, Type> ViewModelMatchingOverride { get; set; }

        /// <summary>
        /// Null when the current page's binding context is not an IViewModel.
        /// </summary>
        public virtual IViewModel CurrentViewModel => GetCurrentPage()?.BindingContext as IViewModel;

        public NavigationService(ITranslationService translationService)
        {
            _translationService = translationService;

            // Without this entry the convention would look for a DouaneAdvicePage in the Pages
            // namespace.
            ViewModelMatchingOverride = new Dictionary<Type, Type>
            {
                { typeof(DouaneAdviceViewModel), typeof(TravelAdvicePage) }
            };
        }

        /// <summary>
        /// The factory is only passed on, not run here, so a LazyTabSet can put off creating the
        /// view model until its tab is shown.
        /// </summary>
        public virtual async Task NavigateAsync<TViewModel>(NavigationType navigationType = NavigationType.Push,
            bool wrapInNavigationPage = false,
            bool animated = true, string tabTitle = null, string tabIcon = null) where TViewModel : IViewModel
        {
            // The Func<Task> overload of InvokeOnMainThreadAsync awaits the inner navigation, so
            // callers resume only after it finishes.
            await MainThread.InvokeOnMainThreadAsync(() => NavigateAsync(navigationType, wrapInNavigationPage, animated, tabTitle, tabIcon,
                () => (IViewModel) GetAndInitializeViewModelFromType<TViewModel>()));

        }

        /// <summary>
        /// The parameters are captured in the factory closure and given to Prepare(parameters) when
        /// the view model is created.
        /// </summary>
        public async Task NavigateAsync<TViewModel, TViewModelParameters>(TViewModelParameters parameters,
            NavigationType navigationType = NavigationType.Push,
            bool wrapInNavigationPage = false,
            bool animated = true, string tabTitle = null, string tabIcon = null) where TViewModel : IViewModel<TViewModelParameters>
        {
            await MainThread.InvokeOnMainThreadAsync(() => NavigateAsync(navigationType, wrapInNavigationPage, animated, tabTitle, tabIcon,
                () => (IViewModel) GetAndInitializeViewModelFromType<TViewModel, TViewModelParameters>(parameters)));
        }

        /// <summary>
        /// Pops the top modal when it is some page other than the current one, or when it is a
        /// navigation page holding only its root, where a plain pop would have nothing to remove.
        /// Otherwise, including when no modal is open, the current page is popped from its own
        /// navigation stack.
        /// </summary>
        public virtual async Task CloseAsync(bool animated = true)
        {
            var currentPage = GetCurrentPage();

            if (Application.Current?.MainPage?.Navigation?.ModalStack?.LastOrDefault() is { } modalLast
                && (modalLast != currentPage || (modalLast is NavigationPage { Navigation: { NavigationStack: { Count: 1 } } })))
            {
                await modalLast.Navigation.PopModalAsync(animated);
            }
            else
            {
                await currentPage.Navigation.PopAsync(animated);
            }
        }

        /// <summary>
        /// Does nothing when no modal page is open.
        /// </summary>
        public virtual async Task CloseModalAsync(bool animated = true)
        {
            if (Application.Current?.MainPage?.Navigation?.ModalStack?.Count > 0)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(animated);
            }
        }

        /// <summary>
        /// Each pop is awaited before the next check, so modals close one at a time until the stack
        /// is empty.
        /// </summary>
        public virtual async Task CloseAllModalAsync(bool animated = true)
        {
            while (Application.Current?.MainPage?.Navigation?.ModalStack?.Count > 0)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(animated);
            }
        }

        public virtual async Task PopToRootAsync(bool animated = true)
        {
            // Acts on the navigation stack that owns the current page, which may be inside a tab
            // or a modal.
            await GetCurrentPage().Navigation.PopToRootAsync(animated);
        }

        /// <summary>
        /// Removes pages from the bottom of the stack until the current page is the root. Example:
        /// with stack A, B, C and C current, A and then B are removed, leaving C.
        /// </summary>
        public virtual void ClearBackStack()
        {
            var currentPage = GetCurrentPage();
            while (currentPage.Navigation.NavigationStack.First() != currentPage)
            {
                currentPage.Navigation.RemovePage(currentPage.Navigation.NavigationStack.First());
            }
        }

        public virtual bool IsPresentedModally<TViewModel>()
        {
            // Tests only the topmost modal page's binding context; false when no modal is open.
            return Application.Current?.MainPage?.Navigation?.ModalStack?.LastOrDefault()?.BindingContext
                   is TViewModel;
        }

        /// <summary>
        /// Does nothing when the current page's binding context is not an IViewModel.
        /// </summary>
        public void OnResumePage()
        {
            (GetCurrentPage().BindingContext as IViewModel)?.OnViewResumed();
        }

        /// <summary>
        /// placeholderContainer is non-null only when a lazy tab's loader calls back in; the real
        /// page then goes into that tab's existing navigation page.
        /// </summary>
        protected virtual async Task NavigateAsync(NavigationType navigationType, bool wrapInNavigationPage,
            bool animated, string tabTitle, string tabIcon, Func<IViewModel> viewModelCreation,
            NavigationPage placeholderContainer = null)
        {
            try
            {
                // A lazy request on an empty tabbed page is built at once as a normal tab, so the
                // first tab shows a real page rather than a placeholder.
                if (navigationType == NavigationType.LazyTabSet && GetTabbedPage().Children.IsNullOrEmpty())
                {
                    navigationType = NavigationType.TabSet;
                }

                // Just creating ImageSource just creates a new object
                // but does not load the source yet. We can at loading parts of the app,
                // until they are accessed by a function that renders a Forms control.
                // Ref: # https://stackoverflow.com/a/52061767
                var tabIconImageSource = !string.IsNullOrEmpty(tabIcon) ? ImageSource.FromFile(tabIcon) : null;

                if (navigationType == NavigationType.LazyTabSet)
                {
                    var tabbedPage = GetTabbedPage();
                    // Removing the handler before adding it keeps a single subscription however
                    // many lazy tabs are added.
                    tabbedPage.CurrentPageChanged -= TabbedPage_CurrentPageChanged;
                    tabbedPage.CurrentPageChanged += TabbedPage_CurrentPageChanged;

                    var placeholderPage = new LazyTabbedPlaceholderPage();
                    var navigationPage = CreateNavigationPage(placeholderPage);
                    navigationPage.Title = tabTitle;
                    navigationPage.IconImageSource = tabIconImageSource;
                    // The loader passes this same navigationPage back in, so the real page ends up
                    // in the tab the user selected.
                    placeholderPage.LoadTabbedPageAsync = async () =>
                    {
                        await NavigateAsync(NavigationType.TabSet, wrapInNavigationPage,
                            animated, tabTitle, tabIcon, viewModelCreation, navigationPage);
                    };
                    tabbedPage.Children.Add(navigationPage);
                    // Returns before the factory runs, so neither the view model nor its page
                    // exists yet.
                    return;
                }

                // Runs the factory, which creates the view model through the container and calls
                // Prepare on it.
                var viewModel = viewModelCreation.Invoke();

                var pageToNavigateTo = GetPageFromViewModel(viewModel);
                var formsElementToSetPage = pageToNavigateTo;

                // A lazy tab already has its navigation page, so a second wrapper is not created.
                if (wrapInNavigationPage && placeholderContainer == null)
                {
                    formsElementToSetPage = CreateNavigationPage(pageToNavigateTo);

                    // Only flyout and detail wrappers take the view model title; for tabs, the
                    // title is set in the TabSet block below.
                    if (navigationType == NavigationType.MasterSet || navigationType == NavigationType.DetailSet)
                    {
                        formsElementToSetPage.Title = viewModel.Title;
                    }
                }

                // FormSheet presentation applies only on iOS; other platforms ignore this setting.
                if (navigationType == NavigationType.PushModal)
                {
                    Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetModalPresentationStyle(
                        formsElementToSetPage.On<Xamarin.Forms.PlatformConfiguration.iOS>(),
                        Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet);
                }

                if (navigationType == NavigationType.TabSet)
                {
                    // For a lazy tab, the tab child is the placeholder's container, so the title
                    // and icon go there. The title is tabTitle when given, otherwise the view
                    // model title.
                    var pageToAssignTitleAndIconTo = placeholderContainer ?? formsElementToSetPage;
                    pageToAssignTitleAndIconTo.Title = !string.IsNullOrEmpty(tabTitle) ? tabTitle : viewModel.Title;
                    pageToAssignTitleAndIconTo.IconImageSource = tabIconImageSource;
                }

                // Initialization is started but not awaited, so the page is shown while the view
                // model is still loading.
                viewModel.InitializeAsync().RunInBackground(false);

                await NavigateToPage(navigationType, formsElementToSetPage, placeholderContainer, animated);
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so callers still see the failure.
                Log(LogLevel.Error, $"Exception in NavigateAsync: {ex?.Message}");
                throw;
            }
        }

        protected virtual async Task NavigateToPage(NavigationType navigationType, Page pageToNavigateTo,
            NavigationPage placeholderContainer, bool animated)
        {
            // Navigation types with no case here, such as LazyTabSet, do nothing.
            switch (navigationType)
            {
                case NavigationType.RootView:
                    Application.Current.MainPage = pageToNavigateTo;
                    break;

                case NavigationType.Push:
                    await GetCurrentPage().Navigation.PushAsync(pageToNavigateTo, animated);
                    break;

                case NavigationType.PushModal:
                    await GetCurrentPage().Navigation.PushModalAsync(pageToNavigateTo, animated);
                    break;

                case NavigationType.MasterPush:
                    // This push does not pass the animated flag.
                    await GetFlyoutPage().Flyout.Navigation.PushAsync(pageToNavigateTo);
                    break;

                case NavigationType.MasterSet:
                    GetFlyoutPage().Flyout = pageToNavigateTo;
                    break;

                case NavigationType.DetailSet:
                    GetFlyoutPage().Detail = pageToNavigateTo;
                    break;

                case NavigationType.TabSet:
                    if (placeholderContainer != null)
                    {
                        // Example: the container stack [placeholder] becomes [page, placeholder],
                        // and the unanimated PopToRootAsync then leaves [page], making the real
                        // page the tab's root.
                        placeholderContainer.Navigation.InsertPageBefore(pageToNavigateTo,
                            placeholderContainer.RootPage);
                        await placeholderContainer.PopToRootAsync(false);
                    }
                    else
                    {
                        GetTabbedPage().Children.Add(pageToNavigateTo);
                    }
                    break;
            }
        }

        protected virtual Page GetCurrentPage()
        {
            // Delegates to an extension method on Application that decides which page counts as
            // current.
            return Application.Current.GetCurrentPage();
        }

        protected virtual FlyoutPage GetFlyoutPage()
        {
            // Accepts a flyout page as the main page, or as the selected tab of a tabbed main
            // page; anything else is logged and throws.
            var flyoutpage = Application.Current.MainPage as FlyoutPage ??
                             (Application.Current.MainPage as TabbedPage)?.CurrentPage as FlyoutPage;

            if (flyoutpage != null)
                return flyoutpage;

            var ex = new InvalidOperationException("FlyoutPage could not be found");

            Log(LogLevel.Error, ex.Message);
            throw ex;
        }

        protected virtual TabbedPage GetTabbedPage()
        {
            // Checks four layouts in order: a tabbed main page, one inside a navigation page, one
            // as a flyout detail, and one inside a navigation page in the detail. The first match
            // is used.
            var tabbedPage = Application.Current.MainPage as TabbedPage ??
                             (Application.Current.MainPage as NavigationPage)?.CurrentPage as TabbedPage ??
                             (Application.Current.MainPage as FlyoutPage)?.Detail as TabbedPage ??
                             ((Application.Current.MainPage as FlyoutPage)?.Detail as NavigationPage)?.CurrentPage as
                             TabbedPage;

            if (tabbedPage != null)
                return tabbedPage;

            var ex = new InvalidOperationException("TabbedPage could not be found");

            Log(LogLevel.Error, ex.Message);
            throw ex;
        }

        protected virtual NavigationPage CreateNavigationPage(Page page)
        {
            // Every wrapper gets the translated back button text, whether it wraps a pushed page,
            // a tab or a flyout pane.
            return new CustomNavigationPage(page)
            {
                BackButtonText = _translationService.Translate("Receipts_Return_Accessibility"),
            };
        }

        /// <summary>
        /// ActivatorUtilities fills the view model's constructor parameters from App.Services.
        /// Prepare() runs before the instance is returned, so callers always receive a prepared
        /// view model.
        /// </summary>
        protected virtual TViewModel GetAndInitializeViewModelFromType<TViewModel>() where TViewModel : IViewModel
        {
            try
            {
                var viewModel =
                    (TViewModel) ActivatorUtilities.CreateInstance(App.Services, typeof(TViewModel));

                viewModel.Prepare();

                return viewModel;
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, $"Failed to prepare ViewModel: {e.Message}");
                throw;
            }
        }

        /// <summary>
        /// The parameterless Prepare() runs first, inside the inner call, and Prepare(parameters)
        /// runs after it.
        /// </summary>
        protected virtual TViewModel GetAndInitializeViewModelFromType<TViewModel, TViewModelParameters>(
            TViewModelParameters parameters) where TViewModel : IViewModel<TViewModelParameters>
        {
            try
            {
                var viewModel = GetAndInitializeViewModelFromType<TViewModel>();
                viewModel.Prepare(parameters);
                return viewModel;
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, $"Failed to prepare ViewModel: {e.Message}");
                throw;
            }
        }

        /// <summary>
        /// Looks up the page type from the override dictionary first and from the naming convention
        /// second, then creates the page and binds it to the view model.
        /// </summary>
        protected virtual Page GetPageFromViewModel(IViewModel viewModel)
        {
            Type viewModelType = viewModel.GetType();
            Type viewType;

            if (ViewModelMatchingOverride != null && ViewModelMatchingOverride.ContainsKey(viewModelType))
            {
                viewType = ViewModelMatchingOverride[viewModelType];
            }
            else
            {
                // The assembly name is added to the type name so that Type.GetType searches the
                // view model's own assembly.
                var viewModelAssemblyName = viewModelType.GetTypeInfo().Assembly.FullName;

                // The class name is rewritten first, then the namespace. Example:
                // "FENVOVEL.ViewModels.ReceiptViewModel" becomes "FENVOVEL.ViewModels.ReceiptPage"
                // and then "FENVOVEL.Pages.ReceiptPage". The page is looked up in the view model's
                // own assembly.
                var viewName = ReplaceLastOccurrence(viewModelType.FullName, "ViewModel", "Page");
                viewName = ReplaceLastOccurrence(viewName, "ViewModels", "Pages");

                var viewFullName =
                    $"{viewName}, {viewModelAssemblyName}";

                // Returns null instead of throwing when the name does not resolve, which the check
                // below reports.
                viewType = Type.GetType(viewFullName);
            }

            if (viewType == null)
            {
                var propExeption = new Exception($"Cannot locate page type for {viewModelType}");

                Log(LogLevel.Error, propExeption.Message);
                throw propExeption;
            }

            // Page itself and any subclass are accepted.
            if (!viewType.IsSubclassOf(typeof(Page)) && viewType != typeof(Page))
            {
                var propExeption = new Exception($"Found view for {viewModelType} is not of type Page");

                Log(LogLevel.Error, propExeption.Message);
                throw propExeption;
            }

            Page page;
            try
            {
                // The page type needs a public parameterless constructor; the inner exception
                // message is logged because constructor failures usually arrive wrapped.
                page = (Page) Activator.CreateInstance(viewType);
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, $"Failed to create Page. Exception: {e.Message}. Inner Exception: {e.InnerException?.Message}");
                throw;
            }

            // The binding context and PageName are set before OnViewCreated, so the view model
            // sees a fully bound page there. PageName is the page type's short name.
            page.BindingContext = viewModel;
            page.Title = viewModel.Title;
            viewModel.PageName = viewType.Name;
            viewModel.OnViewCreated();

            return page;
        }

        private void TabbedPage_CurrentPageChanged(object sender, EventArgs e)
        {
            // Queued onto the main thread because the loader changes the navigation stack.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (sender is TabbedPage tabbedPage && tabbedPage.CurrentPage is NavigationPage navigationPage &&
                    navigationPage.RootPage is LazyTabbedPlaceholderPage placeholderPage)
                {
                    // Builds the real page and swaps it in place of the placeholder in the
                    // selected tab.
                    await placeholderPage.LoadTabbedPageAsync.Invoke();
                    
                    // Only process the event once, otherwise child pages cannot
                    // become the current page of the tabbed page
                    if (tabbedPage.Children.IsNullOrEmpty() ||
                        !tabbedPage.Children.Any(x => x is NavigationPage np && np.RootPage is LazyTabbedPlaceholderPage))
                    {
                        tabbedPage.CurrentPageChanged -= TabbedPage_CurrentPageChanged;
                    }
                }
            });
        }

        /// <summary>
        /// The greedy first group takes as much of the string as it can, so only the last match is
        /// replaced. Example: "A.ViewModels.XViewModel" with "ViewModel" becomes
        /// "A.ViewModels.XPage". toReplace is used as a regex pattern, and the string is returned
        /// unchanged when there is no match.
        /// </summary>
        private string ReplaceLastOccurrence(string str, string toReplace, string replacement)
        {
            return System.Text.RegularExpressions.Regex.Replace(str, $@"^(.*){toReplace}(.*?)$", $"$1{replacement}$2");
        }
    }
}
