namespace TORBEVIA.NjmPlayerCompleteWPF.Model
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// The wizard's command: runs its action with the command parameter; always executable.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            this._execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            this._execute(parameter);
        }
    }
}
