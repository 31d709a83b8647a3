using System.Windows.Controls;
using System.Windows.Threading;

namespace Intercom.TestWizard.Views {
    /// <summary>
    /// Interaction logic for Step04_View.xaml
    /// </summary>
    public partial class Step04_View : UserControl {

        /// <summary>
        /// Only loads the XAML. This view holds no logic of its own.
        /// </summary>
        public Step04_View() {

            InitializeComponent();
        }
    }
}
