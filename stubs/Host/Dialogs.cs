// Stand-in for the phone's native dialogs: what MAUI's platform alert manager does for
// Page.DisplayAlert. The alert is recorded and stays open until the run answers it with one of its
// buttons (AnswerAlert). Pages are platform-enabled as they appear, as a platform handler would do,
// so that MAUI hands the alert over at once.
using System.Reflection;
using Microsoft.Maui.Controls.Internals;

namespace FENVOVEL.Host;

public partial class AppHost
{
    private readonly List<AlertArguments> _alerts = new();

    /// <summary>The native alert on top of the screen as text ("title | message | [accept] [cancel]"), or null.</summary>
    public string Alert => MainLoop.Invoke(() => _alerts.Count == 0 ? null : AlertText(_alerts[^1]));

    /// <summary>Taps the button with the text on the native alert on top of the screen.</summary>
    public void AnswerAlert(string button)
    {
        MainLoop.Invoke(() =>
        {
            var alert = _alerts.LastOrDefault() ?? throw new InvalidOperationException("No alert is shown");
            if (button != alert.Accept && button != alert.Cancel)
            {
                throw new InvalidOperationException($"The alert shows no '{button}': {AlertText(alert)}");
            }
            _alerts.Remove(alert);
            alert.SetResult(button == alert.Accept);
        });
        Settle();
    }

    private static string AlertText(AlertArguments alert) =>
        $"{alert.Title} | {alert.Message} |{(alert.Accept == null ? "" : $" [{alert.Accept}]")} [{alert.Cancel}]";

    /// <summary>Gives the window an alert manager that shows native alerts on this host.</summary>
    private void InstallDialogs()
    {
        var managerType = typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic)!;
        var manager = (AlertManagerProxy)DispatchProxy.Create(managerType.PropertyType, typeof(AlertManagerProxy));
        manager.Host = this;
        managerType.SetValue(Window, manager);
        App.PageAppearing += (_, page) => page.IsPlatformEnabled = true;
    }

    private void ShowAlert(AlertArguments alert)
    {
        _alerts.Add(alert);
        Record($"Alert: {AlertText(alert)}");
    }

    /// <summary>MAUI's IAlertManager (internal) of the window: alerts are shown, the rest is not used by the app.</summary>
    public class AlertManagerProxy : DispatchProxy
    {
        internal AppHost Host { get; set; }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name == "RequestAlert")
            {
                Host.ShowAlert((AlertArguments)args[1]);
            }
            return null;
        }
    }
}
