using System.Windows;

namespace Controls.Themes
{
    /// <summary>
    /// Логика взаимодействия для DefaultThemeDictionary.xaml
    /// </summary>
    public partial class DefaultThemeDictionary : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent loads the resources declared in the paired XAML into this
        /// dictionary.
        /// </summary>
        public DefaultThemeDictionary()
        {
            InitializeComponent();
        }
    }
}
