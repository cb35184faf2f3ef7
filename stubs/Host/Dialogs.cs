// Stand-in for the platform's part of MAUI's page dialogs (Page.DisplayAlert, DisplayActionSheet,
// DisplayPromptAsync). MAUI hands them to the window's alert manager, and only a page that has its
// platform view (IsPlatformEnabled) hands them over at once. Here the window gets the host's alert
// manager (MAUI takes one from the services the same way) and its pages count as having their
// platform view from when they join it. A dialog shown is recorded in Requests and stays open until
// the run presses one of its buttons (AnswerDialog); a prompt's entry keeps at most its MaxLength
// characters, as the platform's entry does.
using System.Reflection;
using Microsoft.Maui.Controls.Internals;

namespace FENVOVEL.Host;

public partial class AppHost
{
    private readonly List<(string Text, string[] Buttons, Action<string, string> Press)> _dialogs = new();

    /// <summary>The native dialog on top of the screen as text ("kind: title: message [buttons]"), or null.</summary>
    public string Dialog => MainLoop.Invoke(() => _dialogs.LastOrDefault().Text);

    /// <summary>
    /// Presses the button with the text on the native dialog on top of the screen; for a prompt,
    /// after typing <paramref name="typed"/> into its entry (else its text stays as shown).
    /// </summary>
    public void AnswerDialog(string button, string typed = null)
    {
        MainLoop.Invoke(() =>
        {
            var dialog = _dialogs.LastOrDefault();
            if (dialog.Text == null || !dialog.Buttons.Contains(button))
            {
                throw new InvalidOperationException($"No dialog shows '{button}': {dialog.Text}");
            }
            _dialogs.Remove(dialog);
            dialog.Press(button, typed);
        });
        Settle();
    }

    /// <summary>Gives the window an alert manager that shows the native dialogs on this host.</summary>
    private void InstallDialogs()
    {
        var alertManager = typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic)!;
        var manager = (HostAlertManager)typeof(DispatchProxy).GetMethod(nameof(DispatchProxy.Create), 2, System.Type.EmptyTypes)!
            .MakeGenericMethod(alertManager.PropertyType, typeof(HostAlertManager)).Invoke(null, null)!;
        manager.Host = this;
        alertManager.SetValue(Window, manager);
        foreach (var page in Window.GetVisualTreeDescendants().OfType<Page>())
        {
            page.IsPlatformEnabled = true;
        }
        Window.DescendantAdded += (_, e) => { if (e.Element is Page page) page.IsPlatformEnabled = true; };
    }

    private void ShowDialog(string text, string[] buttons, Action<string, string> press)
    {
        _dialogs.Add((text, buttons, press));
        Record(text);
    }

    internal void ShowAlert(AlertArguments alert)
    {
        var buttons = new[] { alert.Accept, alert.Cancel }.Where(x => x != null).ToArray();
        ShowDialog($"Alert: {alert.Title}: {alert.Message?.Trim()} [{string.Join("|", buttons)}]", buttons,
            (button, _) => alert.SetResult(button == alert.Accept));
    }

    internal void ShowActionSheet(ActionSheetArguments sheet)
    {
        var buttons = new[] { sheet.Destruction }.Concat(sheet.Buttons ?? []).Append(sheet.Cancel).Where(x => x != null).ToArray();
        ShowDialog($"ActionSheet: {sheet.Title} [{string.Join("|", buttons)}]", buttons, (button, _) => sheet.SetResult(button));
    }

    internal void ShowPrompt(PromptArguments prompt)
    {
        var entry = string.IsNullOrEmpty(prompt.InitialValue) ? prompt.Placeholder : prompt.InitialValue;
        ShowDialog($"Prompt: {prompt.Title}: {prompt.Message?.Trim()} <{entry}> [{prompt.Accept}|{prompt.Cancel}]", [prompt.Accept, prompt.Cancel],
            (button, typed) =>
            {
                var text = typed ?? prompt.InitialValue ?? "";
                prompt.SetResult(button != prompt.Accept ? null : prompt.MaxLength >= 0 && text.Length > prompt.MaxLength ? text[..prompt.MaxLength] : text);
            });
    }

    /// <summary>MAUI's IAlertManager (internal) of the window: the dialogs are shown on the host; nothing to subscribe.</summary>
    public class HostAlertManager : DispatchProxy
    {
        internal AppHost Host { get; set; }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            switch (targetMethod?.Name)
            {
                case "RequestAlert":
                    Host.ShowAlert((AlertArguments)args[1]);
                    break;
                case "RequestActionSheet":
                    Host.ShowActionSheet((ActionSheetArguments)args[1]);
                    break;
                case "RequestPrompt":
                    Host.ShowPrompt((PromptArguments)args[1]);
                    break;
            }
            return null;
        }
    }
}
