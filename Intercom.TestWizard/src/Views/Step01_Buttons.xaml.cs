/*
 * Code-behind for the buttons step view; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;
using Intercom.ClientEmulator.Model;

namespace Intercom.TestWizard.Views {

    /// <summary>
    /// Interaction logic for Step01_Buttons.xaml
    /// </summary>
    public partial class Step01_Buttons : UserControl {

        public Step01_Buttons() {

            InitializeComponent();
        }
    }
}
