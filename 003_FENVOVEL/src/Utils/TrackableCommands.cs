using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace FENVOVEL.Utils
{
    /// <summary>
    /// Command decorators that run analytics tracking after the wrapped command.
    /// </summary>
    public static class TrackableCommands
    {
        /// <summary>
        /// Extension function to decorate a commands with analytics tracking logic (action).
        /// Intended for setting a command in a ViewModel and making it trackable easily (without the need to change anything in the View)
        /// </summary>
        public static ICommand TrackableCommand(this ICommand command, Action trackEvent, Func<object, bool> canExecute = null)
        {
            // The original command's CanExecute is not carried over. Only the passed predicate
            // counts, and without one the command is always enabled.
            return new Xamarin.Forms.Command(sender =>
            {
                command.Execute(sender);
                // Tracking runs only after Execute returns, so if the command throws, no event is
                // recorded.
                trackEvent.Invoke();
            }, canExecute ?? (sender => true));
        }

        public delegate void TrackCommandEvent(string action, string name = null, float? value = null, IDictionary<string, string> parameters = null);

        /// <summary>
        /// Extension function to decorate a commands with analytics tracking logic (event).
        /// Intended for setting a command in a ViewModel and making it trackable easily (without the need to change anything in the View)
        /// 
        /// In order to use, please grab the method TrackEvent(string action, string name = null, float? value = null, IDictionary<string, string> parameters = null) in the 
        /// AnalyticsProviderExtensions class. Then create a delegate and initialize it into the parameters of the decorator
        /// 
        /// Example:
        /// 
        /// var exampleLogic = new Command(() => 
        ///    {
        ///         // runs logic
        ///    })
        /// 
        /// (1) TrackableCommands.TrackCommandEvent trackCommandEvent = (action, name, value, parameters) => { _analyticsService.TrackEvent(action, name: name, value: value, parameters: parameters); };
        /// ExampleCommand = exampleLogic.TrackableCommand(trackCommandEvent, "Action", "Name");
        /// 
        /// </summary>
        public static ICommand TrackableCommand(this ICommand command, TrackCommandEvent trackCommandEvent, string action, string name = null, float? value = null, IDictionary<string, string> parameters = null, Func<object, bool> canExecute = null)
        { 
            // Same rules as the action overload: tracking fires after execution, and CanExecute
            // comes from the argument and defaults to true.
            return new Xamarin.Forms.Command(sender =>
            {
                command.Execute(sender);
                trackCommandEvent.Invoke(action, name, value, parameters);
            }, canExecute ?? (sender => true));
        }
    }
}
