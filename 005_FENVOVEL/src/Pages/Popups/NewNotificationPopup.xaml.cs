/*
 * Shows a notification popup that binds to itself so its markup can reach the close command. When
 * it opens with VoiceOver active, it asks the accessibility service to announce a new page and
 * moves focus to the title. Closing sets the settings flag that marks the notification popup as
 * shown.
 */
using CommunityToolkit.Maui.Core;
using FENVOVEL.Utils;
using Microsoft.Maui.Controls;
using FENVOVEL.Services.Interfaces;
using static BraroNix.SystemInfo.SystemInfo;
namespace FENVOVEL.Pages.Popups;

public partial class NewNotificationPopup : CommunityToolkit.Maui.Views.Popup
{
    #region Fields

    private readonly IA11yService _a11YService;
    private readonly ISettingsService _settingsService;

    #endregion

    #region Construction

    public NewNotificationPopup()
    {
        InitializeComponent();
        CloseCommand = new Command(CloseAction);

        BindingContext = this;

        // GetRequiredService throws if either service is not registered in the app's container.
        _a11YService = App.Services.GetRequiredService<IA11yService>();
        _settingsService = App.Services.GetRequiredService<ISettingsService>();
    }

    #endregion

    #region Properties & Events

    public Command CloseCommand { get; private set; }

    #endregion

    #region Event Handlers

    private void PopupLayout_Opened(object sender, EventArgs e)
    {
        try
        {
            // IsVoiceOver comes from the static SystemInfo import; accessibility calls run only
            // when it is true.
            if (IsVoiceOver)
            {
                _a11YService.NotifyForNewPage();
                // If the title or its handler is not created yet, the null-conditional chain
                // passes null to SetFocus.
                _a11YService.SetFocus(popUpTitle?.Handler?.PlatformView);
            }
        }
        catch
        {
            // prevent potential unforeseen exceptions when page is almost closing ...
        }
    }
 
    /// <summary>
    /// Close popup
    /// </summary>
    private void CloseAction()
    {
        // The popup is closed first and the flag is set afterwards.
        Close();
        
        // don't show this popup anymore
        _settingsService.HasNotificationPopupBeenShown = true;
    }

    #endregion
}
