/*
 * Drives a status screen for the app's lifecycle check. The parameterless Prepare creates the
 * close, app store and retry commands. Prepare with parameters stores the continuation and applies
 * the lifecycle response, and every resume fetches a fresh response through the lifecycle service
 * and applies it again. HandleLifecycleResponse maps the response status to a title, a message and
 * visibility flags that pick which buttons and bars the view shows. Closing runs the continuation
 * only after the modal is dismissed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Forms.Command;
using BraroNix.Lifecycle;
using FENVOVEL.Constants;
using FENVOVEL.Services.Interfaces;
using Plugin.StoreReview;
using Microsoft.Maui.ApplicationModel;
using Command = Microsoft.Maui.Controls.Command;

namespace FENVOVEL.ViewModels
{
    public class LifecycleViewModel : BaseViewModel<LifecycleViewModelParameters>
    {
        public LifecycleViewModel (ILifecycleService lifeCycleService)
        {
            _lifeCycleService = lifeCycleService;
        }

        /// <summary>
        /// Both values are read from the system info each time they are requested.
        /// </summary>
        public string AppName => BraroNix.SystemInfo.SystemInfo.AppName;

        public string AppVersionAndBuild => BraroNix.SystemInfo.SystemInfo.AppVersionString;

        public string Message
        {
            get => _message;
            private set
            {
                if (string.Equals(_message, value, StringComparison.Ordinal))
                {
                    return;
                }

                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public string LatestAppVersion
        {
            get => _latestAppVersion;
            private set
            {
                if (string.Equals(_latestAppVersion, value, StringComparison.Ordinal))
                {
                    return;
                }

                _latestAppVersion = value;
                OnPropertyChanged(nameof(LatestAppVersion));
            }
        }

        public bool ShowAppUpdateHeader
        {
            get => _showAppUpdateHeader;
            private set
            {
                if (_showAppUpdateHeader == value)
                {
                    return;
                }

                _showAppUpdateHeader = value;
                OnPropertyChanged(nameof(ShowAppUpdateHeader));
            }
        }

        public bool ShowCloseAndUpdateButtons
        {
            get => _showCloseAndUpdateButtons;
            private set
            {
                if (_showCloseAndUpdateButtons == value)
                {
                    return;
                }

                _showCloseAndUpdateButtons = value;
                OnPropertyChanged(nameof(ShowCloseAndUpdateButtons));
            }
        }

        public bool ShowOnlyCloseButton
        {
            get => _showOnlyCloseButton;
            private set
            {
                if (_showOnlyCloseButton == value)
                {
                    return;
                }

                _showOnlyCloseButton = value;
                OnPropertyChanged(nameof(ShowOnlyCloseButton));
            }
        }
        
        public bool ShowOnlyUpdateButton
        {
            get => _showOnlyUpdateButton;
            private set
            {
                if (_showOnlyUpdateButton == value)
                {
                    return;
                }

                _showOnlyUpdateButton = value;
                OnPropertyChanged(nameof(ShowOnlyUpdateButton));
            }
        }

        public bool ShowOnlyRetryButton
        {
            get => _showOnlyRetryButton;
            private set
            {
                if (_showOnlyRetryButton == value)
                {
                    return;
                }

                _showOnlyRetryButton = value;
                OnPropertyChanged(nameof(ShowOnlyRetryButton));
            }
        }

        public bool ShowButtonBar
        {
            get => _showButtonBar;
            private set
            {
                if (_showButtonBar == value)
                {
                    return;
                }

                _showButtonBar = value;
                OnPropertyChanged(nameof(ShowButtonBar));
            }
        }

        public bool ShowAppVersionBottomBar 
        {
            get => _showAppVersionBottomBar;
            private set
            {
                if (_showAppVersionBottomBar == value)
                {
                    return;
                }

                _showAppVersionBottomBar = value;
                OnPropertyChanged(nameof(ShowAppVersionBottomBar));
            }
        }
        
        public ICommand ClosePageCommand
        {
            get => _closePageCommand;
            private set
            {
                if (Equals(_closePageCommand, value))
                {
                    return;
                }

                _closePageCommand = value;
                OnPropertyChanged(nameof(ClosePageCommand));
            }
        }
        
        public ICommand OpenAppStoreCommand
        {
            get => _openAppStoreCommand;
            private set
            {
                if (Equals(_openAppStoreCommand, value))
                {
                    return;
                }

                _openAppStoreCommand = value;
                OnPropertyChanged(nameof(OpenAppStoreCommand));
            }
        }
        
        public ICommand RetryCommand
        {
            get => _retryCommand;
            private set
            {
                if (Equals(_retryCommand, value))
                {
                    return;
                }

                _retryCommand = value;
                OnPropertyChanged(nameof(RetryCommand));
            }
        }
        
        public override void Prepare()
        {
            base.Prepare();

            // These commands must exist before a response is handled, because a Pass status
            // executes ClosePageCommand inside HandleLifecycleResponse.
            ClosePageCommand = new AsyncCommand(CloseAsync);
            OpenAppStoreCommand = new Command(OpenAppStore);
            RetryCommand = new AsyncCommand(RetryAsync);
        }

        public override void Prepare(LifecycleViewModelParameters parameters)
        {
            base.Prepare(parameters);
            
            // Stored for CloseAsync; when it is null, closing does nothing at all.
            _onContinue = parameters.OnContinue;
            HandleLifecycleResponse(parameters.LifecycleResponse);
        }

        public override async void OnViewResumed()
        {
            base.OnViewResumed();

            // Every resume re-queries the lifecycle service, so a status that has changed since
            // the page opened is applied when the view resumes.
            await RetryAsync().ConfigureAwait(false);
        }
        
        void HandleLifecycleResponse(Mns2LifecycleResponse response)
        {
            // With no response, the screen shows the unknown-status text and only a retry button.
            // It returns before the status flags below are recomputed, so those flags keep their
            // previous values.
            if (response == null)
            {
                Title = Translate("LifecycleStatus_Title_Unknown");
                Message = Translate("LifecycleStatus_SubTitle_Unknown");
                ShowButtonBar = true;
                ShowOnlyRetryButton = true;
                return;
            }

            // Whitespace-only messages count as absent, so the switch falls back to the translated
            // subtitle for that status. Info has no fallback and can end with a null message.
            string resourceMessage = string.IsNullOrWhiteSpace(response.Message) ? null : response.Message;

            LatestAppVersion = response.LatestVersion;

            switch (response.Status)
            {
                case Mns2Status.Info:
                    Title = Translate("LifecycleStatus_Title_Info");
                    Message = resourceMessage;
                    break;
                case Mns2Status.Force:
                    Title = Translate("LifecycleStatus_Title_Force");
                    Message = resourceMessage ?? Translate("LifecycleStatus_SubTitle_Force");
                    break;
                case Mns2Status.Kill:
                    Title = Translate("LifecycleStatus_Title_Kill");
                    Message = resourceMessage ?? Translate("LifecycleStatus_SubTitle_Kill");
                    break;
                case Mns2Status.Erase:
                    Title = Translate("LifecycleStatus_Title_Erase");
                    Message = resourceMessage ?? Translate("LifecycleStatus_SubTitle_Erase");
                    break;
                case Mns2Status.Update:
                    Title = Translate("LifecycleStatus_Title_Update");
                    Message = resourceMessage ?? Translate("LifecycleStatus_SubTitle_Update");
                    break;
                case Mns2Status.Pass:
                    // Pass closes the page right away, which also runs the stored continuation
                    // when one was given; all its flags become false below.
                    ClosePageCommand.Execute(null);
                    break;
            }

            // A non-empty message from the response always wins over what the switch chose. For
            // example, Kill with an empty message keeps the translated Kill subtitle.
            Message = !string.IsNullOrEmpty(response.Message) ? response.Message : Message;

            // Layout per status: Update shows the header with close and update buttons, and Force
            // shows the header with only update. Info shows only close, while Kill and Erase show
            // no button bar but show the version bottom bar. Pass and any other status set all of
            // these flags false.
            ShowAppUpdateHeader = response.Status == Mns2Status.Update ||
                                  response.Status == Mns2Status.Force;
            ShowCloseAndUpdateButtons = response.Status == Mns2Status.Update;
            ShowOnlyCloseButton = response.Status == Mns2Status.Info;
            ShowOnlyUpdateButton = response.Status == Mns2Status.Force;

            // The bar is visible exactly when one of the three button layouts is active.
            // ShowOnlyRetryButton is set only by the null-response path and is not part of this
            // expression.
            ShowButtonBar = ShowCloseAndUpdateButtons || ShowOnlyCloseButton || ShowOnlyUpdateButton;
            ShowAppVersionBottomBar = response.Status == Mns2Status.Kill || 
                                      response.Status == Mns2Status.Erase;
        }

        async Task CloseAsync()
        {
            if (_onContinue != null)
            {
                // The modal is dismissed before the continuation is awaited, so the continuation
                // starts after this page is gone.
                await NavigationService.CloseModalAsync(true);
                await _onContinue();
            }
        }

        async Task RetryAsync()
        {
            DialogService.ShowLoading();
            // The loading indicator wraps just the service call. A null response is ignored here
            // and leaves the current screen unchanged, unlike Prepare, which shows the unknown
            // state for null.
            var response = await _lifeCycleService.GetLifecycleResponseAsync(false);
            DialogService.HideLoading();

            if (response != null)
            {
                HandleLifecycleResponse(response);
            }
        }

        void OpenAppStore()
        {
            if (CrossStoreReview.IsSupported)
            {
                // iOS uses the App Store id; every other platform uses the Play Store id.
                var appId = DeviceInfo.Platform == DevicePlatform.iOS
                    ? AppSettingsConstants.AppStoreId
                    : AppSettingsConstants.PlayStoreId;

                CrossStoreReview.Current.OpenStoreListing((string)appId);
            }
            else
            {
                // When the store plugin is unsupported, the tap only logs a warning naming the
                // platform.
                BraroNix.Logging.Logging.Log(BraroNix.Logging.LogLevel.Warning, $"Unable to launch app store: {DeviceInfo.Platform}");
            }
        }
        
        string _message;
        string _latestAppVersion;
        bool _showAppUpdateHeader;
        bool _showCloseAndUpdateButtons;
        bool _showOnlyCloseButton;
        bool _showOnlyUpdateButton;
        bool _showOnlyRetryButton;
        bool _showButtonBar;
        bool _showAppVersionBottomBar;
        ICommand _closePageCommand;
        ICommand _openAppStoreCommand;
        ICommand _retryCommand;
        Func<Task> _onContinue;

        readonly ILifecycleService _lifeCycleService;
    }
}
