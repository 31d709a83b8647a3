using System.Windows.Controls;

namespace TestModule.Views
{
    /// <summary>
    /// Interaction logic for TextBoxTesting.xaml
    /// </summary>
    public partial class TextBoxTesting : UserControl
    {
        public TextBoxTesting()
        {
            // Loads the XAML definition of this control, which has no child elements, so the view
            // starts out empty.
            InitializeComponent();
        }
    }
}
