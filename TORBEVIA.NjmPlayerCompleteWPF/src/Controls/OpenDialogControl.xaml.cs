/*
 * Provides a path picker: a text box bound to the Path dependency property, plus a button that
 * opens either a folder browser or a single-file open dialog, depending on IsFolderMode. A
 * successful dialog writes the chosen path into Path, and cancelling leaves it untouched. Typed
 * text reaches the binding source only when the user presses Return or Escape or focus leaves the
 * box, and only if the text differs from Path.
 */
namespace TORBEVIA.NjmPlayerCompleteWPF.Controls
{
    using System.Windows;
    using Microsoft.Win32;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Логика взаимодействия для OpenDialogControl.xaml
    /// </summary>
    public partial class OpenDialogControl
    {
        /// <summary>
        /// Registered with no metadata, so the default is null until a binding or the dialog sets
        /// it.
        /// </summary>
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register(
                "Path",
                typeof(string),
                typeof(OpenDialogControl));

        public string Path
        {
            get { return (string)this.GetValue(OpenDialogControl.PathProperty); }
            set { this.SetValue(OpenDialogControl.PathProperty, value); }
        }
        public static readonly  DependencyProperty IsFolderModeProperty =
            DependencyProperty.Register(
                "IsFolderMode",
                typeof(bool),
                typeof(OpenDialogControl));

        public bool IsFolderMode
        {
            get { return (bool)this.GetValue(OpenDialogControl.IsFolderModeProperty); }
            set { this.SetValue(OpenDialogControl.IsFolderModeProperty, value); }
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="OpenDialogControl"/>.
        /// </summary>
        public OpenDialogControl()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Открывает диалог выбора файлов при нажатии на кнопку
        /// </summary>
        /// <param name="sender">
        /// Элемент, вызвавший событие
        /// </param>
        /// <param name="e">
        /// Аргументы события нажатия кнопки
        /// </param>
        private void OpenDialogButton_OnClick(object sender, RoutedEventArgs e)
        {
            bool? result = null;
            // Folder mode uses the Windows Forms browser, whose result is a DialogResult rather
            // than the nullable bool that the WPF file dialog returns.
            if (this.IsFolderMode)
            {
                System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult result1 = dlg.ShowDialog();
                if (result1 == System.Windows.Forms.DialogResult.OK)
                {
                    this.Path = dlg.SelectedPath;
                }
            }
            else
            {
                OpenFileDialog dlg = new OpenFileDialog { Multiselect = false };
                result = dlg.ShowDialog();
                // ShowDialog gives null or false when the dialog closes without a choice, and only
                // true updates Path.
                if (result.HasValue && result.Value)
                {
                    this.Path = dlg.FileName;
                }
            }
        }

        private void value_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                this.UpdateSource(sender);
            }
        }
        private void value_OnLostFocus(object sender, RoutedEventArgs e)
        {
            this.UpdateSource(sender);
        }

        /// <summary>
        /// Sender must be a TextBox, otherwise the cast throws; if its Text has no binding, nothing
        /// is pushed.
        /// </summary>
        private void UpdateSource(object sender)
        {
            // Skips the push when the box already shows Path, for example when focus leaves a box
            // that was not edited.
            if (tbPath.Text == this.Path)
            {
                return;
            }
            BindingExpression bindingExpression = BindingOperations.GetBindingExpression((TextBox)sender, TextBox.TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }
        }
    }
}
