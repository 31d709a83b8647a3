/*
 * Modal color picker window: OK and Cancel set DialogResult, which closes it, and SelectedColor
 * reads the embedded picker's current color.
 */
namespace RichTextModules.EditPanel.ColorPicker
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// A simple Color-Picker Dialog-Window
    /// </summary>
    public partial class ColorDialog
    {
        public ColorDialog()
        {
            InitializeComponent();
        }

        public Color SelectedColor { get { return colorPicker.SelectedColor; } }

        /// <summary>
        /// Return closes the window without setting DialogResult, so the caller's ShowDialog does
        /// not report true.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Close();
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
