
namespace ImagePane.Plugin
{
    /// <summary>
    /// The picture list of the image pane: the pictures of the media item and the buttons that add and
    /// remove them (ImagePaneViewModel is its data context).
    /// </summary>
    public partial class ImagePaneUserControl : System.Windows.Controls.UserControl
    {
        public ImagePaneUserControl()
        {
            InitializeComponent();
            AddButton.Content = Properties.Resources.AddImages;
            RemoveButton.Content = Properties.Resources.RemoveImages;
        }
    }
}
