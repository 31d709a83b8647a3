/*
 * Declares a layout view model with load and save layout commands, plus creating, loading and
 * releasing named views.
 */
using System.Windows.Input;

namespace Contracts
{
    public interface IDockLayoutViewModel
    {
        ICommand LoadLayoutCommand { get; }
        ICommand SaveLayoutCommand { get; }

        void LoadLayout();

        IView CreateView(string name);
        IView LoadView(string Name);
        void ReleaseView(IView view);
    }
}
