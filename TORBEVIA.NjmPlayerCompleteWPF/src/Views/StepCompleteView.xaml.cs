using System.Windows.Controls;

namespace TORBEVIA.NjmPlayerCompleteWPF.Views
{
    /// <summary>
    /// Interaction logic for StepCompleteView.xaml
    /// </summary>
    public partial class StepCompleteView : UserControl
    {
        public StepCompleteView()
        {
            // Builds the completion screen from its XAML; the class holds no logic.
            InitializeComponent();
        }
    }
}
