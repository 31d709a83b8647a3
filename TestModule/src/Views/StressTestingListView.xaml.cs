using System.Windows.Controls;

namespace TestModule.Views
{
    /// <summary>
    /// Interaction logic for StressTestingListView.xaml
    /// </summary>
    public partial class StressTestingListView : UserControl
    {
        public StressTestingListView()
        {
            // InitializeComponent must run first, since it builds the grid declared in the XAML
            // and the named field grid stays null until then.
            InitializeComponent();
        }
    }
}
