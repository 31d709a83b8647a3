using System.Windows.Controls;

namespace TORBEVIA.NjmPlayerCompleteWPF.Views
{
    /// <summary>
    /// Interaction logic for StepsWizardView.xaml
    /// </summary>
    public partial class StepsWizardView : UserControl
    {
        public StepsWizardView()
        {
            // Builds the wizard host from its XAML; the class holds no logic.
            InitializeComponent();
        }
    }
}
