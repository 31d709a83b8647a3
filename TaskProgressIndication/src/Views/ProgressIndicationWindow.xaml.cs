/*
 * Code-behind for the progress dialog, which opens modally over a given owner through a helper. It
 * also lets the cancel button beside each task cancel the task that button is bound to.
 */
using Prism.Navigation;
using Solrovan.Practices.Prism.Extender.View;
using Prism.Regions;
using System.Windows;
using System.Windows.Controls;
using TaskProgress;

namespace TaskProgressIndication.Views
{
    public partial class ProgressIndicationWindow : System.Windows.Window, IDialogWindow
    {
        public ProgressIndicationWindow()
        {
          this.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
          this.InitializeComponent();
        }

        public void ShowDialog(object owner)
        {
            DialogWindowHelper.ShowDialog(this, owner);
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
          // The width ends where it began, and the two assignments only raise size changes once
          // the window has loaded.
          this.Width += 1.0;
          this.Width -= 1.0;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            if (btn != null)
            {
                // The button takes the task entry it displays as its DataContext. A click does
                // nothing if that entry is not an ITaskProgress or has no Cancellable.
                ITaskProgress task = btn.DataContext as ITaskProgress;
                if (task != null && task.Cancellable != null)
                {
                    task.Cancellable.Cancel();
                }
            }
        }
    }
}
