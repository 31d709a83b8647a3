using System.Windows.Controls;

namespace Intercom.TestWizard.Views {

    /// <summary>
    /// Interaction logic for IntercomDevicesView.xaml
    /// </summary>
    public partial class IntercomDevicesView : UserControl {
        /// <summary>
        /// Only loads the XAML. This view holds no logic of its own.
        /// </summary>
        public IntercomDevicesView() {
            InitializeComponent();
        }
    }
}
