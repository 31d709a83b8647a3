/*
 * Code-behind for a user control whose constructor only loads its markup-defined content via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MediaSystemDemo.Views
{
    /// <summary>
    /// WaveRecordingView.xaml 的交互逻辑
    /// </summary>
    public partial class WaveRecordingView : UserControl
    {
        public WaveRecordingView()
        {
            InitializeComponent();
        }
    }
}
