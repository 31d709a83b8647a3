/*
 * Code-behind for the selector dialog. It loads its XAML, refuses modal display and opens clicked
 * hyperlinks outside the window.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Solrovan.Practices.Prism.Extender.View;

namespace ValueRemoteSource.Client.View
{
    /// <summary>
    /// Логика взаимодействия для SelectorWindow.xaml
    /// </summary>
    public partial class SelectorWindow : IDialogWindow
    {
        public SelectorWindow()
        {
            InitializeComponent();
        }

        public void ShowDialog(Object owner)
        {
            throw new NotSupportedException();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The link's absolute URI is handed to the operating system to open with its default
            // handler. Marking the event handled stops the dialog from navigating itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
