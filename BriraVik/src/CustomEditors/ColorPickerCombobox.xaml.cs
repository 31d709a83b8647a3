/*
 * Code-behind for a combobox colour picker that loads its XAML layout and exposes SelectedColor, a
 * Brush dependency property with a null default for bindings to read and write.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TORBEVIA.Components.SettingsEditorControl.Helpers;

namespace BriraVik.CustomEditors
{
    /// <summary>
    /// Interaction logic for ColorpickerCombobox.xaml
    /// </summary>
    public partial class ColorpickerCombobox
    {
        public ColorpickerCombobox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// There is no change callback, so setting the value only stores it for bindings and the
        /// template.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty
             = DependencyProperty.Register("SelectedColor", typeof(Brush), typeof(ColorpickerCombobox), new UIPropertyMetadata(null));
        public Brush SelectedColor
        {
            get { return (Brush)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
    }

}
