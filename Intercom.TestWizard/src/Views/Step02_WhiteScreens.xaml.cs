using System.Windows.Controls;

namespace Intercom.TestWizard.Views {
    /// <summary>
    /// Interaction logic for Step02_WhiteScreens.xaml
    /// </summary>
    public partial class Step02_WhiteScreens : UserControl {
        /// <summary>
        /// Only loads the XAML. This view holds no logic of its own.
        /// </summary>
        public Step02_WhiteScreens() {
            InitializeComponent();
        }
    }
}
