/*
 * Code-behind for a user control that only loads its markup-defined content when constructed.
 */
using System.Windows.Controls;

namespace MediaSystemDemo.Views
{
    /// <summary>
    /// PlayBackView.xaml 的交互逻辑
    /// </summary>
    public partial class PlayBackView : UserControl
    {
        public PlayBackView()
        {
            InitializeComponent();
        }
    }
}
