/*
 * Every factory wraps its delegate into a single Func<object, Task> plus an optional predicate,
 * passed to the private constructor. Execute checks CanExecute and then awaits that task.
 * CanExecuteChanged is raised only when RaiseCanExecuteChanged is called.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.Interfaces.Common;

namespace SyreRa.UI.Entities.Commands
{
    /// <summary>
    /// Command built from an action or a task, with an optional CanExecute check. Parameters that
    /// are not of the expected type reach the typed delegate as its default value.
    /// </summary>
    public class BaseCommand : IBaseCommand
    {
        private readonly Func<object, Task> _execute;
        private readonly Func<object, bool> _canExecute;

        private BaseCommand(Func<object, Task> execute, Func<object, bool> canExecute)
        {
            // A null execute delegate throws at creation. A null canExecute is allowed and means
            // the command can always run.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public static BaseCommand FromAction(Action<object> execute, Func<object, bool> canExecute = null) =>
            new(parameter =>
            {
                execute(parameter);
                return Task.CompletedTask;
            }, canExecute);

        public static BaseCommand FromTask(Func<Task> execute, Func<bool> canExecute = null) =>
            new(_ => execute(), canExecute == null ? null : _ => canExecute());

        public static BaseCommand FromTask(Func<object, Task> execute, Func<object, bool> canExecute = null) =>
            new(execute, canExecute);

        public static BaseCommand FromTask<T>(Func<T, Task> execute, Func<T, bool> canExecute = null) =>
            new(parameter => execute(Cast<T>(parameter)), canExecute == null ? null : parameter => canExecute(Cast<T>(parameter)));

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        /// <summary>
        /// Execute is async void, so it returns to the caller at the first unfinished await while
        /// the task keeps running.
        /// </summary>
        public async void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;

            await _execute(parameter);
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, System.EventArgs.Empty);

        private static T Cast<T>(object parameter) => parameter is T value ? value : default;
    }
}
