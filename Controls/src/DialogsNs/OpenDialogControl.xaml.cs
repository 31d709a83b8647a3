/*
 * Code-behind for a path picker made of a text box and a browse button. The button opens a
 * WinForms folder browser when IsFolderMode is true, and a single-file open dialog otherwise. Path
 * is written only when the user confirms, so cancelling keeps the old value. Typed text is pushed
 * to the binding source explicitly on Return, Escape or loss of focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Forms;
using Microsoft.Win32;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using UserControl = System.Windows.Controls.UserControl;
using TextBox = System.Windows.Controls.TextBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace Controls.DialogsNs
{
    public partial class OpenDialogControl : UserControl
    {
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register("Path", typeof (string), typeof (OpenDialogControl),
                new PropertyMetadata(null));

        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        public static readonly DependencyProperty IsFolderModeProperty =
            DependencyProperty.Register("IsFolderMode", typeof (bool), typeof (OpenDialogControl),
                new PropertyMetadata(false));

        public bool IsFolderMode
        {
            get { return (bool)GetValue(IsFolderModeProperty); }
            set { SetValue(IsFolderModeProperty, value); }
        }

        public OpenDialogControl()
        {
            InitializeComponent();
        }

        private void OpenDialogButton_OnClick(object sender, RoutedEventArgs e)
        {
            bool? result = null;
            if (IsFolderMode)
            {
                var dialog = new FolderBrowserDialog();
                var winform = dialog.ShowDialog();
                if (winform == DialogResult.OK)
                {
                    Path = dialog.SelectedPath;
                }
            }
            else
            {
                var dialog = new OpenFileDialog() {Multiselect = false};
                result = dialog.ShowDialog();
                // ShowDialog returns false or null when the user cancels, and only true updates
                // Path.
                if (result.HasValue && result.Value)
                {
                    Path = dialog.FileName;
                }
            }
        }

        private void value_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                UpdateSource(sender);
            }
        }

        private void value_OnLostFocus(object sender, RoutedEventArgs e)
        {
            UpdateSource(sender);
        }

        /// <summary>
        /// Skips the push when tbPath already shows the current Path, which avoids a redundant
        /// source write. The sender must be a TextBox, and one without a Text binding is left
        /// alone.
        /// </summary>
        private void UpdateSource(object sender)
        {
            if (tbPath.Text == Path)
            {
                return;
            }
            BindingExpression binding = BindingOperations.GetBindingExpression((TextBox) sender, TextBox.TextProperty);
            if (binding != null) binding.UpdateSource();
        }
    }
}
