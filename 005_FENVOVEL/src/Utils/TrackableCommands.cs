/*
 * Wraps an ICommand in a new Command that runs the original and then a tracking callback. The
 * callback is either a plain Action or a TrackCommandEvent with fixed arguments.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Utils;

/// <summary>
/// Makes commands trackable
/// </summary>
public static class TrackableCommands
{
    public delegate void TrackCommandEvent(string action, string name = null, float? value = null, IDictionary<string, string> parameters = null);
    public static ICommand TrackableCommand(this ICommand command, Action trackEvent, Func<object, bool> canExecute = null)
    {
        // Tracking runs only after Execute returns, so an exception skips it. Without canExecute
        // the wrapper is always executable, and the original command's CanExecute is not
        // consulted.
        return new Command(sender =>
        {
            command.Execute(sender);
            trackEvent.Invoke();
        }, canExecute ?? (sender => true));
    }

    public static ICommand TrackableCommand(this ICommand command, TrackCommandEvent trackCommandEvent, string action, string name = null, float? value = null, IDictionary<string, string> parameters = null, Func<object, bool> canExecute = null)
    {
        return new Command(sender =>
        {
            command.Execute(sender);
            // The action, name, value and parameters are fixed when the wrapper is made and are
            // passed unchanged on every execution.
            trackCommandEvent.Invoke(action, name, value, parameters);
        }, canExecute ?? (sender => true));
    }
}
