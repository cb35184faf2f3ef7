/*
 * First page of a welcome popup sequence: its next command closes this popup and shows the second
 * page, and under VoiceOver opening it announces a new page and focuses the title.
 */
using CommunityToolkit.Maui.Views;
using FENVOVEL.Services.Interfaces;
using SystemInfo = BraroNix.SystemInfo.SystemInfo;

namespace FENVOVEL.Pages.Popups;

public partial class WelcomePopupPageOne
{
    readonly IA11yService _a11YService;

    public WelcomePopupPageOne()
    {
        InitializeComponent();

        NextCommand = new Command(async () => { await NextAsync(); });
        // The popup binds to itself, so XAML can reach NextCommand.
        BindingContext = this;

        _a11YService = App.Services.GetRequiredService<IA11yService>();
    }

    public Command NextCommand { get; private set; }

    async Task NextAsync()
    {
        await CloseAsync();
        Application.Current!.MainPage!.ShowPopup(new WelcomePopupPageTwo());
    }

    void PopupLayout_Opened(object sender, EventArgs e)
    {
        try
        {
            if (SystemInfo.IsVoiceOver)
            {
                _a11YService.NotifyForNewPage();
                _a11YService.SetFocus(popUpTitle.Handler?.PlatformView!);
            }
        }
        catch
        {
        }
    }
}
