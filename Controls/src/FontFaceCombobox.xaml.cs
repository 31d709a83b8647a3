/*
 * Backs the FontFaceCombobox markup: the constructor loads the XAML part through
 * InitializeComponent, and the class adds a string SelectedFontFace dependency property whose
 * default is "Arial".
 */
using System.Windows;
using System.Windows.Controls;

namespace Controls
{
    /// <summary>
    /// Interaction logic for FontFaceCombobox.xaml
    /// </summary>
    public partial class FontFaceCombobox : UserControl
    {
        /// <summary>
        /// This is a plain PropertyMetadata with no change callback, so setting the value runs no
        /// code in this class.
        /// </summary>
        public static readonly DependencyProperty SelectedFontFaceProperty =
            DependencyProperty.Register(
                "SelectedFontFace",
                typeof(string),
                typeof(FontFaceCombobox),
                new PropertyMetadata("Arial"));

        public string SelectedFontFace
        {
            get { return (string)GetValue(SelectedFontFaceProperty); }
            set { SetValue(SelectedFontFaceProperty, value); }
        }

        public FontFaceCombobox()
        {
            InitializeComponent();
        }
    }
}
