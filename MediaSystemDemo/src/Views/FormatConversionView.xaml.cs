/*
 * Code-behind for a user control whose constructor only loads the markup-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MediaSystemDemo.Views
{
    /// <summary>
    /// FormatConversionView.xaml 的交互逻辑
    /// </summary>
    public partial class FormatConversionView : UserControl
    {
        public FormatConversionView()
        {
            InitializeComponent();
        }
    }
}
