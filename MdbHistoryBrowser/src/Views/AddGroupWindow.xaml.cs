/*
 * Code-behind for a modal dialog. Hyperlinks in it open their absolute URI through the shell.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;

namespace MdbHistoryBrowser.Views
{
    public partial class AddGroupWindow : Window, IDialogWindow
    {
        public AddGroupWindow()
        {
            InitializeComponent();
        }

        public void ShowDialog(object owner)
        {
            DialogWindowHelper.ShowDialog(this, owner);
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // An empty absolute URI is ignored and the event is left unhandled.
            if (string.IsNullOrEmpty(e.Uri.AbsoluteUri)) return;

            // Starting the URI as a process lets the shell open it in its default handler.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
