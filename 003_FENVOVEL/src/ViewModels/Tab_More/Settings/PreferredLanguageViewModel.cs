/*
 * Lets the user pick the app language from settings. The command passes the chosen
 * PreferredLanguage to SetPreferredLanguage, which asks for confirmation. If the user confirms, it
 * applies the language through the preferred-language service, informs the native layer, and
 * raises a change for CurrentPreferredLanguage so bindings re-read it from the settings service.
 */
using System;
using System.Threading.Tasks;
using FENVOVEL.Models.Enums;
using System.Windows.Input;
using BraroNix.Forms.Command;
using FENVOVEL.Services.Interfaces;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.Messaging;

namespace FENVOVEL.ViewModels.Tab_More.Settings
{
    public class PreferredLanguageViewModel : BaseViewModel
    {
        #region -- Private helpers --

        private ICommand changePreferredLanguageCommand;
        private readonly IPreferredLanguageService _preferredLanguageService;

        public ICommand ChangePreferredLanguageCommand
        {
            get => changePreferredLanguageCommand;
            set
            {
                if (Equals(changePreferredLanguageCommand, value))
                    return;

                changePreferredLanguageCommand = value;
                OnPropertyChanged();
            }
        }

        public PreferredLanguage CurrentPreferredLanguage
        {
            // Always read from the settings service rather than a local field, so a raised change
            // shows whatever the service now holds.
            get => SettingsService.CurrentPreferredLanguage;
            set
            {
                if (CurrentPreferredLanguage == value)
                    return;
                WeakReferenceMessenger.Default.Send("Setting", "SettingsChanged");
                OnPropertyChanged();
            }
        }
        #endregion

        #region -- Constructor --

        public PreferredLanguageViewModel(IPreferredLanguageService preferredLanguageService)
        {
            _preferredLanguageService = preferredLanguageService;
        }
        #endregion

        #region -- Overrides --

        public override void Prepare()
        {
            base.Prepare();

            Title = Translate("Settings_PreferredLanguage_Title");

            ChangePreferredLanguageCommand = new AsyncCommand<PreferredLanguage>(SetPreferredLanguage);
        }
        #endregion

        #region -- Private helpers --

        private async Task SetPreferredLanguage(PreferredLanguage language)
        {
            var confirmationTitle = Translate("Settings_PreferredLanguage_Confirmation_Title");
            var confirmationDescription = Translate("Settings_PreferredLanguage_Confirmation_Message");

            // Cancelling the dialog leaves the language and the view unchanged.
            if (await DialogService.ConfirmAsync(confirmationDescription, confirmationTitle))
            {
                _preferredLanguageService.SetAppLanguage(language);
                // Runs after SetAppLanguage, so the native side is updated once the app language
                // has been changed.
                NativeService.UpdateUserPreferredLanguage();

                // No value is assigned to the property here. Raising the change makes bindings
                // pull the new value from the settings service.
                OnPropertyChanged(
                    nameof(CurrentPreferredLanguage));
            }
        }

        #endregion
    }
}
