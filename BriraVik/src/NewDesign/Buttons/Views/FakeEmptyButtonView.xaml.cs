using System.Windows.Controls;

namespace BriraVik.NewDesign.Buttons.Views
{
    /// <summary>
    ///     Interaction logic for FakeEmptyButtonView.xaml
    /// </summary>
    public partial class FakeEmptyButtonView
    {
        /// <summary>
        /// Empty placeholder button; it has no own content and builds nothing unless CreateElements
        /// is called.
        /// </summary>
        public FakeEmptyButtonView()
        {
            InitializeComponent();
        }
    }
}
