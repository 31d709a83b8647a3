/*
 * Wraps an action and an optional predicate as a WPF ICommand. With no predicate, CanExecute is
 * always true. CanExecuteChanged subscribers are attached to CommandManager.RequerySuggested, so
 * WPF re-evaluates CanExecute on its own triggers.
 */
using System;
using System.Windows.Input;

namespace MdbImportFromFileExtender.ViewModels
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute) : this(execute, null) { }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // A null action is rejected at construction, so Execute never calls a null delegate.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        { return ((_canExecute == null) || (_canExecute(parameter))); }

        public event EventHandler CanExecuteChanged
        { add { CommandManager.RequerySuggested += value; } remove { CommandManager.RequerySuggested -= value; } }

        public void Execute(object parameter)
        { _execute(parameter); }
    }
}
