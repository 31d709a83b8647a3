/*
 * Code-behind for the license agreement view; its constructor only loads the XAML-defined layout
 * via InitializeComponent.
 */
using System.Windows.Controls;

namespace TORBEVIA.NjmPlayerCompleteWPF.Views
{
    /// <summary>
    /// Interaction logic for StepLicenseAgreementView.xaml
    /// </summary>
    public partial class StepLicenseAgreementView : UserControl
    {
        public StepLicenseAgreementView()
        {
            InitializeComponent();
        }
    }
}
