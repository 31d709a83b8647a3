/*
 * Shows a block of error text, set once from the constructor, in a window's text box and closes
 * the window when its button is clicked.
 */
using System.Windows;

namespace NjmEditorModule.ImportExport.Logic.Support
{
    /// <summary>
    /// Interaction logic for ErrorsMessageBoxWindow.xaml
    /// </summary>
    public partial class ErrorsMessageBoxWindow : Window
    {
        public ErrorsMessageBoxWindow(string errors_text)
        {
            InitializeComponent();

            ErrorsTextBox.Text = errors_text;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
