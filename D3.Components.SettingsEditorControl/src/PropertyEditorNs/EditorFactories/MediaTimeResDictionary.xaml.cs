using System.Windows;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.EditorFactories
{
    /// <summary>
    /// The editor template of MediaTime properties, which MediaTimeTemplateSelector hands out.
    /// </summary>
    public partial class MediaTimeResDictionary : ResourceDictionary
    {
        public MediaTimeResDictionary()
        {
            InitializeComponent();
        }
    }
}
