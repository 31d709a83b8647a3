// Stand-in for Prism 4's Microsoft.Practices.Prism.Commands (DelegateCommand, DelegateCommand<T>;
// Prism is not served): an ICommand over delegates whose CanExecute is re-queried on
// RaiseCanExecuteChanged.
using System;
using System.Threading;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// Common part of both commands. CanExecuteChanged is raised on the thread the command was
    /// made on when that thread had a synchronization context (the UI thread), else directly.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private readonly int _threadId = Thread.CurrentThread.ManagedThreadId;

        protected DelegateCommandBase(Action<object> execute, Func<object, bool> canExecute)
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            _execute = execute;
            _canExecute = canExecute ?? (_ => true);
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>Tells the bound controls to ask CanExecute again.</summary>
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null)
                return;
            if (_context != null && Thread.CurrentThread.ManagedThreadId != _threadId)
                _context.Post(_ => handler(this, EventArgs.Empty), null);
            else
                handler(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter) => _canExecute(parameter);

        void ICommand.Execute(object parameter) => _execute(parameter);

        protected bool CanExecuteCore(object parameter) => _canExecute(parameter);

        protected void ExecuteCore(object parameter) => _execute(parameter);
    }

    /// <summary>A command without a parameter.</summary>
    public class DelegateCommand : DelegateCommandBase
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(executeMethod == null ? null : new Action<object>(_ => executeMethod()),
                   canExecuteMethod == null ? null : new Func<object, bool>(_ => canExecuteMethod()))
        {
            if (canExecuteMethod == null) throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public bool CanExecute() => CanExecuteCore(null);

        public void Execute() => ExecuteCore(null);
    }

    /// <summary>A command whose parameter is cast to <typeparamref name="T"/> (null gives default(T)).</summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(executeMethod == null ? null : new Action<object>(p => executeMethod(Cast(p))),
                   canExecuteMethod == null ? null : new Func<object, bool>(p => canExecuteMethod(Cast(p))))
        {
            if (canExecuteMethod == null) throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public bool CanExecute(T parameter) => CanExecuteCore(parameter);

        public void Execute(T parameter) => ExecuteCore(parameter);

        private static T Cast(object parameter) => parameter == null ? default(T) : (T)parameter;
    }
}
