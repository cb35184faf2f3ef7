/*
 * Lets the user choose the app theme from settings through a synchronous MAUI command that hands
 * the chosen ThemeType to SetTheme.
 */
using System.Windows.Input;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Enums;
using Microsoft.Maui.Controls;

namespace FENVOVEL.ViewModels.Tab_More.Settings
{
    public class ThemeAppViewModel : BaseViewModel
    {
        #region -- Private helpers --

        private ICommand changeThemeCommand;

        public ICommand ChangeThemeCommand
        {
            get => changeThemeCommand;
            set
            {
                if (Equals(changeThemeCommand, value))
                    return;

                changeThemeCommand = value;
                OnPropertyChanged();
            }
        }
        public ThemeType ThemeSelected
        {
            // Backed by the settings service. The setter stores the value and notifies only when
            // it differs from the current one.
            get => SettingsService.ThemeSelected;
            set
            {
                if (ThemeSelected == value)
                    return;

                SettingsService.ThemeSelected = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region -- Overrides --

        public override void Prepare()
        {
            base.Prepare();

            Title = Translate("Settings_Theme_Title");

            ChangeThemeCommand = new Microsoft.Maui.Controls.Command<ThemeType>(SetTheme);
        }
        #endregion

        private void SetTheme(ThemeType theme)
        {
            ThemeSelected = theme;
            // Called on every pick, even when ThemeSelected already matched and its setter
            // returned early.
            SettingsService.SetTheme(theme);
        }
    }
}
