using Solrovan;
using TaskProgress;
using TaskProgressIndication.ViewModels;
using TaskProgressIndication.Views;

namespace TaskProgressIndication.Helpers
{
    /// <summary>
    /// Shows the jobs of a batch in the one progress window of the program, and closes it.
    /// </summary>
    public static class TaskProgressHelper
    {
        static ProgressIndicationWindow _window;
        static ProgressIndicationViewModel _viewModel;

        /// <summary>
        /// Replaces an open progress window. With a settings node, the window opens where it was
        /// last closed and stores its place there again.
        /// </summary>
        public static void ShowProgressWindow(ITaskBatch tasks, IValueContainer settings_node = null)
        {
            CloseProgressWindow();
            _window = new ProgressIndicationWindow();
            _window.myGrid.DataContext = tasks;
            if (settings_node == null)
            {
                _window.Show();
                return;
            }
            _viewModel = new ProgressIndicationViewModel(_window, settings_node);
            _viewModel.Show();
        }

        public static void CloseProgressWindow()
        {
            if (_window == null)
                return;
            if (_viewModel != null)
                _viewModel.CloseWindow(false);
            else
                _window.Close();
            _window = null;
            _viewModel = null;
        }
    }
}
