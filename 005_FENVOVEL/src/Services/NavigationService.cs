/*
 * Resolves a view model by type, finds the page that shows it, binds the two, and places that page
 * in the app's page structure according to a NavigationType. The public NavigateAsync overloads
 * hop to the main thread and hand a view-model factory to the protected NavigateAsync. That method
 * builds and wraps the page, and NavigateToPage attaches it to the main page, a flyout, a tabbed
 * page or the current navigation stack. Lazy tabs first get a placeholder container, and the
 * CurrentPageChanged handler swaps in the real page the first time that tab is selected. Every
 * lookup starts from Application.Current.MainPage or GetCurrentPage, so results follow whatever
 * structure is live at call time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BraroNix.Extensions;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using FENVOVEL.Elements;
using FENVOVEL.Models.Enums;
using FENVOVEL.Pages;
using FENVOVEL.Resources.Styles;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using FENVOVEL.ViewModels;
using Page = Microsoft.Maui.Controls.Page;
using Application = Microsoft.Maui.Controls.Application;
using NavigationPage = Microsoft.Maui.Controls.NavigationPage;
using TabbedPage = Microsoft.Maui.Controls.TabbedPage;
using FlyoutPage = Microsoft.Maui.Controls.FlyoutPage;

namespace FENVOVEL.Services
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Maps a view model type to the page type that shows it. GetPageFromViewModel checks this
        /// map before the naming convention, and subclasses can replace the whole map.
        /// </summary>
        protected virtual IDictionary<Type, Type> ViewModelMatchingOverride { get; set; }

        private readonly ITranslationService _translationService;
        private readonly IA11yService _iA11YService;

        public NavigationService(ITranslationService translationService, IA11yService iA11YService)
        {
            _translationService = translationService;
            _iA11YService = iA11YService;

            // The naming convention would look for a DouaneAdvicePage here, so this pair is mapped
            // explicitly.
            ViewModelMatchingOverride = new Dictionary<Type, Type>
            {
                { typeof(DouaneAdviceViewModel), typeof(TravelAdvicePage) }
            };
        }

        /// <summary>
        /// Null when there is no current page or when its BindingContext is not an IViewModel.
        /// </summary>
        public virtual IViewModel CurrentViewModel => (GetCurrentPage() as Page)?.BindingContext as IViewModel;

        public virtual async Task NavigateAsync<TViewModel>(NavigationType navigationType = NavigationType.Push,
            bool wrapInNavigationPage = false, bool animated = true, string tabTitle = null, string tabIcon = null)
            where TViewModel : IViewModel
        {
            // The view model is built through a delegate so that creation happens inside the
            // protected NavigateAsync, on the main thread. For a lazy tab it happens only when
            // that tab is first selected.
            await MainThread.InvokeOnMainThreadAsync(() => NavigateAsync(navigationType, wrapInNavigationPage, animated, tabTitle, tabIcon, () => this.GetAndInitializeViewModelFromType<TViewModel>()));
        }

        public async Task NavigateAsync<TViewModel, TViewModelParameters>(TViewModelParameters parameters,
            NavigationType navigationType = NavigationType.Push,
            bool wrapInNavigationPage = false, bool animated = true, string tabTitle = null, string tabIcon = null)
            where TViewModel : IViewModel<TViewModelParameters>
        {
            // The parameters are captured by the closure and reach Prepare(parameters) only when
            // the delegate runs.
            await MainThread.InvokeOnMainThreadAsync(() => NavigateAsync(navigationType, wrapInNavigationPage, animated, tabTitle, tabIcon, () => this.GetAndInitializeViewModelFromType<TViewModel, TViewModelParameters>(parameters)));
        }

        public virtual async Task CloseAsync(bool animated = true)
        {
            var currentPage = GetCurrentPage();
            // This is the top of the modal stack, or null when no modal is shown.
            var presentedPage = Application.Current.MainPage?.Navigation?.ModalStack?.LastOrDefault();

            // ignores Navigation stack if there's another page on top of it
            if (presentedPage != default(Microsoft.Maui.Controls.Page) 
                && presentedPage != currentPage 
                && presentedPage is NavigationPage presentedNavigationPage
                && presentedNavigationPage.Navigation?.NavigationStack?.Count == 1)
            {
                await presentedPage.Navigation.PopModalAsync(animated);
            }
            else
            {
                // Otherwise the pop happens in whatever navigation the current page belongs to.
                await currentPage.Navigation.PopAsync(animated);
            }
        }

        public virtual async Task CloseModalAsync(bool animated = true)
        {
            // Without modals there is nothing to pop, so the call does nothing.
            if (Application.Current.MainPage?.Navigation?.ModalStack?.Count > 0)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(animated);
            }
        }

        public virtual async Task CloseAllModalAsync(bool animated = true)
        {
            // The count is read again after each awaited pop, so the loop ends once the modal
            // stack is empty and pops run one after another.
            while (Application.Current.MainPage?.Navigation?.ModalStack?.Count > 0)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(animated);
            }
        }

        public virtual async Task PopToRootAsync(bool animated = true)
        {
            await GetCurrentPage().Navigation.PopToRootAsync(animated);
        }

        public virtual void ClearBackStack()
        {
            var page = GetCurrentPage();
            // Pages are removed from the bottom until the current page is first. The current page
            // becomes the root, and pages above it are left alone.
            while (page.Navigation.NavigationStack.First() != page)
            {
                page.Navigation.RemovePage(page.Navigation.NavigationStack.First());
            }
        }

        public virtual bool IsPresentedModally<TViewModel>()
        {
            // Only the topmost modal is checked, and the result is false when there are no modals.
            return Application.Current.MainPage?.Navigation?.ModalStack?.LastOrDefault()?.BindingContext is TViewModel;
        }

        public void OnResumePage()
        {
            var currentPage = GetCurrentPage();
            var viewModel = currentPage.BindingContext as IViewModel;
            // Does nothing when the current page's BindingContext is not an IViewModel.
            viewModel?.OnViewResumed();
        }

        protected virtual async Task NavigateAsync(NavigationType navigationType, bool wrapInNavigationPage,
            bool animated, string tabTitle, string tabIcon, Func<IViewModel> viewModelCreation, NavigationPage placeholderContainer = null)
        {
            // Every failure here is logged and then rethrown to the caller.
            try
            {
                // The first tab becomes current at once, so it gets a real page, not a placeholder.
                if (navigationType == NavigationType.LazyTabSet && GetTabbedPage().Children.IsNullOrEmpty())
                {
                    navigationType = NavigationType.TabSet;
                }

                // The same image source is used for the placeholder and for the real tab built
                // later.
                var tabIconImageSource = !string.IsNullOrEmpty(tabIcon) ? ImageSource.FromFile(tabIcon) : null;

                // In this branch no view model or page is created yet; only a placeholder tab is
                // added.
                if (navigationType == NavigationType.LazyTabSet)
                {
                    var tabbedPage = GetTabbedPage();
                    // Removing the handler before adding it keeps a single subscription, even
                    // after many lazy tabs have been added.
                    tabbedPage.CurrentPageChanged -= TabbedPage_CurrentPageChanged;
                    tabbedPage.CurrentPageChanged += TabbedPage_CurrentPageChanged;

                    var lazyTabbedPlaceholderPage = new LazyTabbedPlaceholderPage();
                    var lazyTabbedPlaceholderContainer = CreateNavigationPage(lazyTabbedPlaceholderPage);
                    lazyTabbedPlaceholderContainer.Title = tabTitle;
                    lazyTabbedPlaceholderContainer.IconImageSource = tabIconImageSource;
                    // The loader calls back into this method as TabSet and passes the placeholder
                    // container, so the real page lands inside the existing tab instead of a new
                    // one.
                    lazyTabbedPlaceholderPage.LoadTabbedPageAsync = async () =>
                    {
                        await NavigateAsync(NavigationType.TabSet, wrapInNavigationPage, animated, tabTitle,
                            tabIcon, viewModelCreation, lazyTabbedPlaceholderContainer);
                    };

                    tabbedPage.Children.Add(lazyTabbedPlaceholderContainer);
                    return;
                }

                // The factory runs here, so Prepare and any construction errors happen at this
                // point.
                var viewModel = viewModelCreation();
                var pageForViewModel = GetPageFromViewModel(viewModel);

                var pageToNavigateTo = pageForViewModel;

                // A placeholder container is already a NavigationPage, so wrapping is skipped to
                // avoid nesting one inside another.
                if (wrapInNavigationPage && placeholderContainer == null)
                {
                    pageToNavigateTo = CreateNavigationPage(pageForViewModel);
                    // Only the flyout slots copy the view model title onto the wrapper. In other
                    // cases the title is set on the inner page by GetPageFromViewModel.
                    if (navigationType == NavigationType.MasterSet || navigationType == NavigationType.DetailSet)
                    {
                        pageToNavigateTo.Title = viewModel.Title;
                    }
                }

                if (navigationType == NavigationType.PushModal)
                {
                    // This is an iOS platform setting, so the modal is shown as a form sheet
                    // there.
                    pageToNavigateTo.On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.FormSheet);
                }

                if (navigationType == NavigationType.TabSet)
                {
                    var container = placeholderContainer ?? pageToNavigateTo;
                    // The tab label goes on the container. An explicit tabTitle wins; with a null
                    // tabTitle and a view model Title of "Receipts", the tab reads "Receipts".
                    container.Title = !string.IsNullOrEmpty(tabTitle) ? tabTitle : viewModel.Title;
                    container.IconImageSource = tabIconImageSource;
                }

                // InitializeAsync is started through RunInBackground and is not awaited here, so
                // placing the page below does not wait on it at this point.
                viewModel.InitializeAsync().RunInBackground();
                await NavigateToPage(navigationType, pageToNavigateTo,  placeholderContainer, animated);
            }
            catch (Exception ex)
            {
                Logging.Log(LogLevel.Error, $"Exception in NavigateAsync: {ex?.Message}");
                throw;
            }
        }

        protected virtual async Task NavigateToPage(NavigationType navigationType, Page pageToNavigateTo, NavigationPage placeholderContainer, bool animated)
        {
            // A navigation type without a case below attaches nothing.
            switch (navigationType)
            {
                case NavigationType.RootView:
                    // Replaces the whole root, including any stacks it held.
                    Application.Current.MainPage = pageToNavigateTo;
                    break;
                case NavigationType.Push:
                    await GetCurrentPage().Navigation.PushAsync(pageToNavigateTo, animated);
                    break;
                case NavigationType.PushModal:
                    await GetCurrentPage().Navigation.PushModalAsync(pageToNavigateTo, animated);
                    break;
                case NavigationType.MasterPush:
                    // This push ignores the animated flag.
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
                        // Stack [placeholder] becomes [real, placeholder]. The unanimated
                        // PopToRoot then removes the placeholder, so the real page is the root and
                        // the tab entry stays in place.
                        placeholderContainer.Navigation.InsertPageBefore(pageToNavigateTo, placeholderContainer.RootPage);
                        await placeholderContainer.PopToRootAsync(false);
                    }
                    else
                        GetTabbedPage().Children.Add(pageToNavigateTo);
                    break;
            }

            // Only pushes are announced to VoiceOver, not root, flyout or tab changes.
            if (navigationType is NavigationType.Push or NavigationType.PushModal)
            {
                if (SystemInfo.IsVoiceOver)
                {
                    _iA11YService.NotifyForNewPage();
                }
            }
        }

        protected virtual Page GetCurrentPage()
        {
            return Application.Current.GetCurrentPage();
        }

        protected class LazyTabbedPlaceholderPage : Page
        {
            public LazyTabbedPlaceholderPage()
            {
                // The theme background is applied so a tab that has not loaded yet shows only the
                // app background.
                var theme = Application.Current.RequestedTheme == AppTheme.Dark ? App.DarkTheme : App.LightTheme;
                BackgroundColor = theme.BackgroundColor;
            }

            /// <summary>
            /// Set by NavigateAsync; it builds and inserts the real page for this tab.
            /// </summary>
            public Func<Task> LoadTabbedPageAsync { get; set; }
        }

        protected virtual FlyoutPage GetFlyoutPage()
        {
            // Accepts a flyout as the main page, or as the selected tab of a tabbed main page; any
            // other layout throws.
            var flyoutPage = (Application.Current.MainPage as FlyoutPage) ?? (Application.Current.MainPage as TabbedPage)?.CurrentPage as FlyoutPage;
            
            if (flyoutPage == null)
            {
                var exception = new InvalidOperationException("FlyoutPage could not be found");
                Logging.Log(LogLevel.Error, exception.Message);
                throw exception;
            }

            return flyoutPage;
        }

        protected virtual TabbedPage GetTabbedPage()
        {
            // Four layouts are tried in order: a tabbed root, a tabbed page on top of a navigation
            // root, a tabbed flyout detail, and a tabbed page on top of a navigation-wrapped
            // detail.
            var tabbedPage = Application.Current.MainPage as TabbedPage
                ?? (Application.Current.MainPage as NavigationPage)?.CurrentPage as TabbedPage
                ?? (Application.Current.MainPage as FlyoutPage)?.Detail as TabbedPage
                ?? ((Application.Current.MainPage as FlyoutPage)?.Detail as NavigationPage)?.CurrentPage as TabbedPage;

            if (tabbedPage == null)
            {
                var exception = new InvalidOperationException("TabbedPage could not be found");
                Logging.Log(LogLevel.Error, exception.Message);
                throw exception;
            }

            return tabbedPage;
        }

        protected virtual NavigationPage CreateNavigationPage(Page page)
        {
            // Every wrapper this service creates is a CustomNavigationPage with translated
            // back-button text.
            var navPage = new CustomNavigationPage(page)
            {
                BackButtonText = _translationService.Translate("Receipts_Return_Accessibility"),
            };
            return navPage;
        }

        protected virtual TViewModel GetAndInitializeViewModelFromType<TViewModel>() where TViewModel : IViewModel
        {
            // ActivatorUtilities fills constructor parameters from App.Services, so the view model
            // type itself does not have to be registered.
            var viewModel = ActivatorUtilities.CreateInstance<TViewModel>(App.Services);
            viewModel.Prepare();
            return viewModel;
        }

        protected virtual TViewModel GetAndInitializeViewModelFromType<TViewModel, TViewModelParameters>(
            TViewModelParameters parameters)
            where TViewModel : IViewModel<TViewModelParameters>
        {
            try
            {
                // The parameterless Prepare runs first, then Prepare(parameters) on the same
                // instance.
                var viewModel = GetAndInitializeViewModelFromType<TViewModel>();
                viewModel.Prepare(parameters);
                return viewModel;
            }
            catch (Exception ex)
            {
                Logging.Log(LogLevel.Error, "Failed to prepare ViewModel: " + ex.Message);
                throw;
            }
        }

        protected virtual Page GetPageFromViewModel(IViewModel viewModel)
        {
            var viewModelType = viewModel.GetType();

            Type pageType;

            if (ViewModelMatchingOverride != null && ViewModelMatchingOverride.ContainsKey(viewModelType))
            {
                pageType = ViewModelMatchingOverride[viewModelType];
            }
            else
            {
                // By convention, the last "ViewModel" in the full name becomes "Page", then the
                // last "ViewModels" becomes "Pages". For example,
                // FENVOVEL.ViewModels.SettingsViewModel becomes FENVOVEL.ViewModels.SettingsPage,
                // then FENVOVEL.Pages.SettingsPage.
                var viewModelAssembly = viewModelType.GetTypeInfo().Assembly.FullName;
                var pageTypeName = ReplaceLastOccurrence(viewModelType.FullName, "ViewModel", "Page");

                pageTypeName = ReplaceLastOccurrence(pageTypeName, "ViewModels", "Pages");
                // The lookup searches only the view model's assembly, and Type.GetType returns
                // null when the name is not found there.
                pageType = Type.GetType($"{pageTypeName}, {viewModelAssembly}");
            }

            if (pageType == null)
            {
                var exception = new Exception($"Cannot locate page type for {viewModelType}");
                Logging.Log(LogLevel.Error, exception.Message);
                throw exception;
            }

            // Accepts Page itself or any type derived from it.
            if (!pageType.IsSubclassOf(typeof(Page)) && pageType != typeof(Page))
            {
                var exception = new Exception($"Found view for {viewModelType} is not of type Page");
                Logging.Log(LogLevel.Error, exception.Message);
                throw exception;
            }

            Page page;

            try
            {
                // The page type needs a parameterless constructor. A constructor that throws
                // surfaces wrapped, which is why the inner message is logged too.
                page = (Page)Activator.CreateInstance(pageType);
            }
            catch (Exception ex)
            {
                Logging.Log(LogLevel.Error, $"Failed to create Page. Exception: {ex?.Message}. Inner Exception: {ex?.InnerException?.Message}");
                throw;
            }

            // Binding happens before OnViewCreated, so the view model sees its page already wired
            // up.
            page.BindingContext = viewModel;

            page.Title = viewModel.Title;

            // PageName is the short type name, for example SettingsPage.
            viewModel.PageName = pageType.Name;
            viewModel.OnViewCreated();

            return page;
        }

        private void TabbedPage_CurrentPageChanged(object sender, EventArgs e)
        {
            var tabbedPage = sender as TabbedPage;
            var tabbedPageNavigationPage = tabbedPage?.CurrentPage as NavigationPage;
            // Acts only while the selected tab's root is still a placeholder. After the swap the
            // root is the real page, so later selections do nothing.
            if (tabbedPageNavigationPage?.RootPage is LazyTabbedPlaceholderPage lazyTabbedPlaceholderPage)
            {
                // The continuation runs whether loading succeeded or failed. It detaches the
                // handler once no placeholder tabs remain.
                lazyTabbedPlaceholderPage.LoadTabbedPageAsync().ContinueWith(tr =>
                {
                    if (tabbedPage != null && (tabbedPage.Children.IsNullOrEmpty() || !tabbedPage.Children.Any(x => x is NavigationPage { RootPage: LazyTabbedPlaceholderPage })))
                    {
                        tabbedPage.CurrentPageChanged -= TabbedPage_CurrentPageChanged;
                    }
                });
            }
        }

        private string ReplaceLastOccurrence(string str, string toReplace, string replacement)
        {
            // The greedy first group takes everything up to the last match. If toReplace is
            // absent, the pattern fails and the string is returned unchanged.
            return Regex.Replace(str, $@"^(.*){toReplace}(.*?)$", $"$1{replacement}$2");
        }
    }
}
