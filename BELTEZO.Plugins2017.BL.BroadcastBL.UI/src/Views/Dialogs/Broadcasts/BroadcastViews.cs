using WpfUtils.Windows.BaseViews;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.UI.Views.Dialogs.Broadcasts
{
    /// <summary>The programme list with its add, delete and save buttons (BroadcastBrowserViewModel).</summary>
    public partial class BroadcastBrowserView : BaseView
    {
        public BroadcastBrowserView() { InitializeComponent(); }
    }

    /// <summary>The programmes to pick from (BroadcastSelectorViewModel).</summary>
    public partial class BroadcastSelectorView : BaseView
    {
        public BroadcastSelectorView() { InitializeComponent(); }
    }
}

namespace BELTEZO.Plugins2017.BL.BroadcastBL.UI.Views
{
    /// <summary>The broadcast plug-in's page: the programme list (MainPluginViewModel).</summary>
    public class MainPluginView : System.Windows.Controls.UserControl
    {
        public MainPluginView() { Content = new Dialogs.Broadcasts.BroadcastBrowserView(); }
    }
}
