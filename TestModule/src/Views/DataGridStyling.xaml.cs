using System.Windows;
using System.Windows.Controls;

namespace TestModule.Views
{
    /// <summary>
    /// Логика взаимодействия для DataGridStyling.xaml
    /// </summary>
    public partial class DataGridStyling : UserControl
    {
        /// <summary>
        /// Only loads the XAML; DataContext is not set here.
        /// </summary>
        public DataGridStyling()
        {
            InitializeComponent();
        }
    }
}
