/*
 * Base view model that pages derive from. Its constructor resolves the shared services from
 * App.Services, and its properties raise PropertyChanged for binding. The view calls the lifecycle
 * methods in order: Prepare creates the offline-bar command, OnViewCreated tracks the page in
 * analytics, OnViewAppearing subscribes to connectivity and display events and may start a
 * background refresh, and OnViewDisappearing unsubscribes. Changes in connectivity go to the
 * virtual ConnectedAsync and DisconnectedAsync hooks. The class also holds message-bar and popup
 * state, which subclasses show through ShowMessageBar and ShowPopup.
 */
using BraroNix.Extensions;
using BraroNix.Forms.Command;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using BraroNix.Accessibilty;
using FENVOVEL.Constants;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Resources.Styles;
using FENVOVEL.Services.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using static CommunityToolkit.Maui.Views.PopupExtensions;

namespace FENVOVEL.ViewModels
{
    /// <summary>
    /// Abstract, so each page supplies its own subclass and overrides the virtual lifecycle and
    /// connectivity hooks it needs.
    /// </summary>
    public abstract class BaseViewModel : IViewModel, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Holds the last connectivity state seen. The constructor, OnViewAppearing and the
        /// ConnectivityChanged handler update it, so hooks fire only on a real transition.
        /// </summary>
        private bool isConnected;
        private bool disableBasePageDefaultBarsAndElements;
        private string title;
        private string pageName;
        private string analyticsPageName;
        private bool isBusy;
        private Type viewType;
        private MessageBar messageBar;
        private Popup popup;
        private Controls.PopupControl popupControl;
        private bool isLoading;
        private string loadingMessage;
        private ICommand offlineBarTappedCommand;

        private IAnalyticsService analyticsService;
        private IBusinessService businessService;
        private IDataService dataService;
        private INativeService nativeService;
        private INavigationService navigationService;
        private ISettingsService settingsService;
        private ITranslationService translationService;
        private IDialogService dialogService;
        /// <summary>
        /// Stays null until the first OnViewAppearing. While it is null, no background refresh is
        /// triggered.
        /// </summary>
        private DateTime? lastAppearedUtc;

        /// <summary>
        /// Empty by default. TrackViewCreatedEvent copies it into a new dictionary on each call, so
        /// the analytics service gets a snapshot rather than this live instance.
        /// </summary>
        private IDictionary<string, string> analyticsPageParameterDictionary = new Dictionary<string, string>();

        #endregion

        #region Constructors

        /// <summary>
        /// Services are resolved through App.Services. GetRequiredService throws when a service is
        /// not registered, so the container must be built before any view model is created. The
        /// setters raise PropertyChanged here, but nothing can be subscribed yet.
        /// </summary>
        protected BaseViewModel()
        {
            AnalyticsService = App.Services.GetRequiredService<IAnalyticsService>();
            BusinessService = App.Services.GetRequiredService<IBusinessService>();
            DataService = App.Services.GetRequiredService<IDataService>();
            NativeService = App.Services.GetRequiredService<INativeService>();
            NavigationService = App.Services.GetRequiredService<INavigationService>();
            SettingsService = App.Services.GetRequiredService<ISettingsService>();
            TranslationService = App.Services.GetRequiredService<ITranslationService>();
            DialogService = App.Services.GetRequiredService<IDialogService>();

            // Only NetworkAccess.Internet counts as connected. Values such as ConstrainedInternet
            // or Local leave IsConnected false.
            IsConnected = Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        #endregion

        #region -- Public Events --

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region -- Public Properties --

        public bool IsConnected
        {
            get => isConnected;
            private set
            {
                // Returning on an equal value keeps bindings from getting redundant notifications.
                // Most setters in this class use the same guard.
                if (isConnected == value)
                {
                    return;
                }

                isConnected = value;

                // IsDisconnected is computed from isConnected and has no setter, so its change
                // must be raised here alongside IsConnected.
                OnPropertyChanged(nameof(IsDisconnected));
                OnPropertyChanged(nameof(IsConnected));
            }
        }

        public bool IsDisconnected => !IsConnected;

        public bool DisableBasePageDefaultBarsAndElements
        {
            get => disableBasePageDefaultBarsAndElements;
            protected set
            {
                if (disableBasePageDefaultBarsAndElements == value)
                {
                    return;
                }

                disableBasePageDefaultBarsAndElements = value;
                OnPropertyChanged(nameof(DisableBasePageDefaultBarsAndElements));
            }
        }

        public string Title
        {
            get => title;
            protected set
            {
                // The comparison is ordinal, so a change in case alone, such as "home" to "Home",
                // still raises the notification.
                if (string.Equals(title,value, StringComparison.Ordinal))
                {
                    return;
                }

                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string PageName
        {
            get => pageName;
            set
            {
                if (string.Equals(pageName,value, StringComparison.Ordinal))
                {
                    return;
                }

                pageName = value;
                OnPropertyChanged(nameof(PageName));
            }
        }

        public string AnalyticsPageName
        {
            get => analyticsPageName;
            set
            {
                if (string.Equals(analyticsPageName,value, StringComparison.Ordinal))
                {
                    return;
                }

                analyticsPageName = value;
                OnPropertyChanged(nameof(AnalyticsPageName));
            }
        }

        /// <summary>
        /// Virtual, so a subclass can add side effects when the busy state toggles.
        /// </summary>
        public virtual bool IsBusy
        {
            get => isBusy;
            set
            {
                if (isBusy == value)
                {
                    return;
                }

                isBusy = value;

                OnPropertyChanged(nameof(IsBusy));
            }
        }

        public Type ViewType
        {
            get => viewType;
            set
            {
                if (viewType == value)
                {
                    return;
                }

                viewType = value;
                OnPropertyChanged(nameof(ViewType));
            }
        }

        public MessageBar MessageBar
        {
            get => messageBar;
            private set
            {
                if (Equals(messageBar, value))
                {
                    return;
                }

                messageBar = value;
                OnPropertyChanged(nameof(MessageBar));
            }
        }

        public Popup Popup
        {
            get => popup;
            set
            {
                if (Equals(popup,value))
                {
                    return;
                }

                popup = value;
                OnPropertyChanged(nameof(Popup));
            }
        }

        public bool IsLoading
        {
            get => isLoading;
            set
            {
                if (isLoading == value)
                {
                    return;
                }

                isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public string LoadingMessage
        {
            get => loadingMessage;
            set
            {
                if (string.Equals(loadingMessage,value, StringComparison.Ordinal))
                {
                    return;
                }

                loadingMessage = value;
                OnPropertyChanged(nameof(LoadingMessage));
            }
        }

        /// <summary>
        /// Evaluated on every read from the current requested theme. Any theme other than Dark,
        /// including Unspecified, gives LightTheme. Nothing in this class raises PropertyChanged
        /// for MyTheme.
        /// </summary>
        public BaseTheme MyTheme {
            get {
                if (Application.Current.RequestedTheme == AppTheme.Dark)
                {
                    return App.DarkTheme;
                }
                else
                {
                    return App.LightTheme;
                }
            }
        }

        public ICommand OfflineBarTappedCommand
        {
            get => offlineBarTappedCommand;
            protected set
            {
                if (Equals(offlineBarTappedCommand, value))
                {
                    return;
                }

                offlineBarTappedCommand = value;
                OnPropertyChanged(nameof(OfflineBarTappedCommand));
            }
        }

        #endregion

        #region -- Public Property - Services --

        /// <summary>
        /// Like the other service properties, this has a private setter, and the constructor is its
        /// only caller.
        /// </summary>
        public IAnalyticsService AnalyticsService
        {
            get => analyticsService;
            private set
            {
                if (Equals(analyticsService, value))
                {
                    return;
                }

                analyticsService = value;
                OnPropertyChanged(nameof(AnalyticsService));
            }
        }

        public IBusinessService BusinessService
        {
            get => businessService;
            private set
            {
                if (Equals(businessService,value))
                {
                    return;
                }

                businessService = value;
                OnPropertyChanged(nameof(BusinessService));
            }
        }

        public IDataService DataService
        {
            get => dataService;
            private set
            {
                if (Equals(dataService,value))
                {
                    return;
                }

                dataService = value;
                OnPropertyChanged(nameof(DataService));
            }
        }

        public INativeService NativeService
        {
            get => nativeService;
            private set
            {
                if (Equals(nativeService,value))
                {
                    return;
                }

                nativeService = value;
                OnPropertyChanged(nameof(NativeService));
            }
        }

        public INavigationService NavigationService
        {
            get => navigationService;
            private set
            {
                if (Equals(navigationService,value))
                {
                    return;
                }

                navigationService = value;
                OnPropertyChanged(nameof(NavigationService));
            }
        }

        public ISettingsService SettingsService
        {
            get => settingsService;
            private set
            {
                if (Equals(settingsService,value))
                {
                    return;
                }

                settingsService = value;
                OnPropertyChanged(nameof(SettingsService));
            }
        }

        public ITranslationService TranslationService
        {
            get => translationService;
            private set
            {
                if (Equals(translationService,value))
                {
                    return;
                }

                translationService = value;
                OnPropertyChanged(nameof(TranslationService));
            }
        }

        public IDialogService DialogService
        {
            get => dialogService;
            private set
            {
                if (Equals(dialogService,value))
                {
                    return;
                }

                dialogService = value;
                OnPropertyChanged(nameof(DialogService));
            }
        }

        /// <summary>
        /// Compared through the getter before assigning. Nullable equality treats two nulls as
        /// equal, and null never equals a value.
        /// </summary>
        protected DateTime? LastAppearedUtc
        {
            get => lastAppearedUtc;
            set
            {
                if (LastAppearedUtc == value)
                {
                    return;
                }

                lastAppearedUtc = value;
                OnPropertyChanged(nameof(LastAppearedUtc));
            }
        }

        /// <summary>
        /// Virtual, so a subclass can return its own parameters for page tracking. The base returns
        /// the empty instance field.
        /// </summary>
        protected virtual IDictionary<string, string> AnalyticsPageParameterDictionary {
            get {
                return analyticsPageParameterDictionary;
            }
        }

        #endregion

        #region -- Public Methods --

        /// <summary>
        /// OfflineBarTappedCommand stays null until Prepare runs, so the view must call Prepare
        /// before binding to the offline bar. The alert title and message come from translation
        /// keys.
        /// </summary>
        public virtual void Prepare()
        {
            OfflineBarTappedCommand = new AsyncCommand(async () =>
            {
                await DialogService.AlertAsync(Translate("Offline_Bar_Notification_Message"), Translate("Offline_Bar_Notification_Title"));
            });
        }

        public virtual Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        public virtual void OnViewCreated()
        {
            // Analytics are tracked once, on creation, rather than on each appearance.
            TrackViewCreatedEvent();
        }

        public virtual void OnViewAppearing()
        {
            // Handlers are attached on each appearance and removed on disappearing, so only
            // visible pages react to connectivity and display changes.
            RegisterEvents();

            int delay = AppSettingsConstants.BackgroundRefreshDelayInMinutes;
            // For a delay of D minutes, a page last shown D+1 minutes ago refreshes. One shown
            // exactly D minutes ago does not, because the test is strictly greater. On the first
            // appearance HasValue is false, so no refresh happens.
            bool shouldRefresh = LastAppearedUtc.HasValue && (DateTime.UtcNow - LastAppearedUtc.Value).TotalMinutes > delay;

            // The timestamp resets on every appearance, whether or not a refresh starts, so the
            // window counts from the latest appearance.
            LastAppearedUtc = DateTime.UtcNow;

            if (shouldRefresh)
            {
                // The refresh task goes to RunInBackground instead of being awaited, so this
                // synchronous method does not wait for it.
                RefreshAsync().RunInBackground(false);
            }

            // Connectivity is checked again because events were unsubscribed while the page was
            // hidden, and a change could have been missed.
            bool isConnected = Connectivity.NetworkAccess == NetworkAccess.Internet;

            if (isConnected != IsConnected)
            {
                IsConnected  = isConnected;

                // When a refresh has just started, the connect and disconnect hooks are skipped
                // for this appearance. The new IsConnected value has already been published.
                if (shouldRefresh)
                {
                    return;
                }

                if (IsConnected)
                {
                    // The task returned by the hook is discarded here, unlike in
                    // ConnectivityChanged, where it goes to RunInBackground.
                    ConnectedAsync();
                }
                else
                {
                    DisconnectedAsync();
                }
            }
        }

        public virtual void OnViewDisappearing()
        {
            // This mirrors RegisterEvents, so a hidden page stops receiving static Connectivity
            // and DeviceDisplay events.
            DeregisterEvents();
        }

        public virtual void OnViewResumed() { }

        #endregion

        #region -- Protected Methods --

        /// <summary>
        /// Invokes after connectivity state is changed from disconnected to connected.
        /// </summary>
        protected virtual Task ConnectedAsync()
        {
            // The notification service is resolved at call time from App.Services rather than held
            // in a field. Its registration task runs through RunInBackground, and the hook returns
            // at once.
            App.Services.GetRequiredService<INotificationService>().EnsureRegistrationAndTopics().RunInBackground(false);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Invokes after connectivity state is changed from connected to disconnected.
        /// </summary>
        protected virtual Task DisconnectedAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Invokes when view appears and last appeared date is older than set minutes in 'BackgroundRefreshDelayInMinutes'.
        /// </summary>
        protected virtual Task RefreshAsync()
        {
            return Task.CompletedTask;
        }

        protected void ShowMessageBar(WarningLevel type, string text)
        {
            // When VoiceOver is on, the level and text are spoken as one string. For Error and
            // "Save failed", that is the translated WarningLevel_Error, a comma, then "Save
            // failed".
            if (SystemInfo.IsVoiceOver)
            {
                Accessibility.TriggerVoiceOver(GetTextForWarningLevel(type) + "," + text);
            }

            // A new instance is created on every call, so the Equals guard in the setter compares
            // against a different object.
            MessageBar = new MessageBar()
            {
                Type = type,
                Text = text,
                Show = true,
            };
        }

        protected string Translate(string id)
        {
            // Every translation key in this class goes through this helper, which delegates to
            // TranslationService.
            return TranslationService.Translate(id);
        }

        /// <summary>
        /// Attached to DeviceDisplay.MainDisplayInfoChanged in RegisterEvents. The delegate
        /// dispatches virtually, so a subclass override receives the event.
        /// </summary>
        protected virtual void OnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e) { }

        protected virtual void TrackViewCreatedEvent()
        {
            // Without an analytics page name, the page is only logged and never sent to analytics.
            if (string.IsNullOrEmpty(AnalyticsPageName))
            {
                Logging.Log(LogLevel.Info,$"{GetType()} does not track 'appearing' as no AnalyticsPageName has been set.");
                return;
            }

            // The page name is AnalyticsPageName and Title joined by a space, for example "Home
            // Welcome". A null Title gives "Home " with a trailing space.
            AnalyticsService.TrackPage($"{AnalyticsPageName} {Title}", new Dictionary<string, string>(AnalyticsPageParameterDictionary));
        }

        protected virtual void TrackEvent(string action, string name = "Button", float? value = null, IDictionary<string, string> parameters = null)
        {
            // Events are keyed by PageName, not AnalyticsPageName, so the two properties can
            // differ for one page.
            AnalyticsService.TrackEvent(PageName, action, name, value, parameters);
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name when the argument is omitted. The
        /// null-conditional invoke does nothing when no one is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Popup permits to show a custom layout with a specificic behaviour which can be customize.
        /// </summary>
        /// <param name="popup">Is the object which contains the LayoutClass with behaviour. Put a null value to rehide it</param>
        /// <returns>void</returns>
        public void ShowPopup(Popup popup)
        {
            // Popup is set first so CanDismissPopup returns true while the control is shown. The
            // new control replaces the reference kept in popupControl.
            this.Popup = popup;
            // The page has no popup control bound to Popup: the control is shown over the app.
            popupControl = new Controls.PopupControl(popup);
            Application.Current.MainPage.ShowPopup(popupControl);
        }

        /// <summary>
        /// Used for ShowPopup.
        /// </summary>
        public bool CanDismissPopup()
        {
            // Only the bound Popup property is checked, not popupControl. A Popup assigned through
            // the public setter therefore also counts as dismissable.
            return Popup != null;
        }

        /// <summary>
        /// Used for ShowPopup.
        /// </summary>
        public void DismissPopup()
        {
            if (!CanDismissPopup())
            {
                return;
            }
            // The null-conditional is needed because Popup can be set directly, without ShowPopup
            // creating a control.
            popupControl?.Close();
            popupControl = null;
            // Popup is cleared last, so CanDismissPopup then returns false and a second
            // DismissPopup call does nothing.
            Popup = null;
        }

        #endregion

        #region -- Private Methods --

        private void RegisterEvents()
        {
            // Removing the handlers first keeps each one attached at most once, even if
            // OnViewAppearing runs twice without an OnViewDisappearing in between.
            DeregisterEvents();

            Connectivity.ConnectivityChanged += ConnectivityChanged;
            DeviceDisplay.MainDisplayInfoChanged += OnMainDisplayInfoChanged;
        }

        private void DeregisterEvents()
        {
            Connectivity.ConnectivityChanged -= ConnectivityChanged;
            DeviceDisplay.MainDisplayInfoChanged -= OnMainDisplayInfoChanged;
        }

        private void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Going from Local to None leaves both values false and is ignored. Going from
            // Internet to ConstrainedInternet counts as a disconnect.
            bool wasConnected = IsConnected;
            bool isConnected = e.NetworkAccess == NetworkAccess.Internet;

            if (wasConnected == isConnected)
            {
                return;
            }

            // The new state is published before the hook runs, so overrides of ConnectedAsync or
            // DisconnectedAsync read the updated IsConnected.
            IsConnected = e.NetworkAccess == NetworkAccess.Internet;

            if (isConnected)
            {
                // The hook's task goes to RunInBackground because an event handler cannot await.
                ConnectedAsync().RunInBackground(false);
            }
            else
            {
                DisconnectedAsync().RunInBackground(false);
            }
        }

        private string GetTextForWarningLevel(WarningLevel warningLevel)
        {
            // Each known level maps to a translation key used in the VoiceOver announcement.
            switch (warningLevel)
            {
                case WarningLevel.Error:
                    return Translate("WarningLevel_Error");
                case WarningLevel.Info:
                    return Translate("WarningLevel_Info");
                case WarningLevel.Success:
                    return Translate("WarningLevel_Success");
                case WarningLevel.Warning:
                    return Translate("WarningLevel_Warning");
                default:
                    // An unlisted enum value gives an empty prefix, so the announcement then
                    // begins with the comma.
                    return string.Empty;
            }
        }

        #endregion
    }
}
