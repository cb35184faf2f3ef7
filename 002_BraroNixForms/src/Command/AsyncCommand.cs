/*
 * Two ICommand wrappers around a task-returning delegate. Execute starts the delegate and awaits
 * it without returning the task, while ExecuteAsync hands the task to code that wants to await it.
 * Both report CanExecute as true.
 */
using System.Windows.Input;

namespace BraroNix.Forms.Command
{
    /// <summary>
    /// A command that runs an asynchronous delegate.
    /// </summary>
    public class AsyncCommand : ICommand
    {
        private readonly Func<Task> _execute;

        public AsyncCommand(Func<Task> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public Task ExecuteAsync() => _execute();

        public async void Execute(object parameter) => await ExecuteAsync();
    }

    /// <summary>
    /// A command that runs an asynchronous delegate with the command parameter.
    /// </summary>
    public class AsyncCommand<T> : ICommand
    {
        private readonly Func<T, Task> _execute;

        public AsyncCommand(Func<T, Task> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public Task ExecuteAsync(T parameter) => _execute(parameter);

        /// <summary>
        /// A parameter of another type, or null, is passed on as default(T), for example 0 for
        /// AsyncCommand&lt;int&gt;.
        /// </summary>
        public async void Execute(object parameter) => await ExecuteAsync(parameter is T value ? value : default);
    }
}
