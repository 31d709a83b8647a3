// Stand-in for the later Prism.Core (Prism.dll, not served): TaskProgressIndication names the
// namespaces Prism, Prism.Commands and Prism.Navigation; each holds its principal type here.
using System;
using System.Windows.Input;

namespace Prism
{
    /// <summary>An object that knows whether it is the active one.</summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }
        event EventHandler IsActiveChanged;
    }
}

namespace Prism.Commands
{
    /// <summary>A command without a parameter over an action and an optional can-execute test.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            if (executeMethod == null) throw new ArgumentNullException(nameof(executeMethod));
            if (canExecuteMethod == null) throw new ArgumentNullException(nameof(canExecuteMethod));
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute() => _canExecuteMethod();

        public void Execute() => _executeMethod();

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool ICommand.CanExecute(object parameter) => CanExecute();

        void ICommand.Execute(object parameter) => Execute();
    }
}

namespace Prism.Navigation
{
    /// <summary>An object that releases what it holds when its view is destroyed.</summary>
    public interface IDestructible
    {
        void Destroy();
    }
}
