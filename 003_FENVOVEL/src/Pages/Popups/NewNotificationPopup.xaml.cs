/*
 * Shows a Syncfusion popup that closes through a bound command and records in settings that it has
 * been shown. When VoiceOver is active, opening it uses reflection to reach the popup's native
 * content grid, then has the accessibility service announce a new page and focus the title label.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using BraroNix.SystemInfo;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Services.Interfaces;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;

namespace FENVOVEL.Pages.Popups
{
    public partial class NewNotificationPopup : SfPopupLayout
    {
        private ICommand _closeCommand;
        private readonly IA11yService _a11YService;
        private readonly ISettingsService _settingsService;

        public NewNotificationPopup()
        {
            InitializeComponent();
            CloseCommand = new Command(Close);
            // The popup is its own binding source, so the XAML can bind to CloseCommand.
            BindingContext = this;

            _settingsService = App.Services.GetRequiredService<ISettingsService>();
            _a11YService = App.Services.GetService<IA11yService>();
        }

        public ICommand CloseCommand
        {
            get => _closeCommand;
            private set
            {
                if (Equals(_closeCommand, value))
                {
                    return;
                }

                _closeCommand = value;
                OnPropertyChanged(nameof(CloseCommand));
            }
        }

        private void Close()
        {
            IsOpen = false;
            // The shown flag is set only on close, not when the popup opens.
            _settingsService.HasNotificationPopupBeenShown = true;
        }

        private void SfPopupLayout_Opened(object sender, System.EventArgs e)
        {
            try
            {
                if (SystemInfo.IsVoiceOver)
                {
                    // If either reflected member name is not found, FirstOrDefault yields null and
                    // the resulting exception is caught below, so no focus change happens.
                    var nativeObject = GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name.Equals("NativeObject"))
                        .GetValue(this);
                    var contentGrid = nativeObject
                        .GetType()
                        .GetRuntimeFields()
                        .FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate")).GetValue(nativeObject) as Grid;

                    var popUpTitle = contentGrid.FindByName<Label>("popUpTitle");
                    // The new page is announced before focus moves to the title.
                    _a11YService.NotifyForNewPage();
                    _a11YService.SetFocus(popUpTitle);
                }
            }
            catch
            {
                // Ignore
            }
        }
    }
}
