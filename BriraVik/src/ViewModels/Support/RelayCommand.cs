/*
 * Wraps a delegate as a WPF ICommand, with an optional predicate that decides whether the command
 * can run.
 */
using System;
using System.Windows.Input;

namespace BriraVik.ViewModels.Support
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // A null action is refused at construction, so Execute never calls a null delegate.
            if (execute == null)
                throw new ArgumentNullException("RelayCommand: execute == null");

            _execute = execute;
            _canExecute = canExecute;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // Without a predicate, the command can always execute.
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to CommandManager.RequerySuggested, so WPF re-queries
            // CanExecute on its own requery events; the command itself never raises this event.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
