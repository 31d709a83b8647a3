using System.Windows.Controls;

namespace TORBEVIA.NjmPlayerCompleteWPF.Views
{
    /// <summary>
    /// Interaction logic for StepWelcomeView.xaml
    /// </summary>
    public partial class StepWelcomeView : UserControl
    {
        public StepWelcomeView()
        {
            // Builds the welcome screen from its XAML; the class holds no logic.
            InitializeComponent();
        }
    }
}
