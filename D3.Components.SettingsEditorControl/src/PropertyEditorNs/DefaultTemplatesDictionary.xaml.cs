using System.Windows;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs
{
    /// <summary>
    /// The editor templates of the standard types, which the default, date and enum editor factories hand out.
    /// </summary>
    public partial class DefaultTemplatesDictionary : ResourceDictionary
    {
        public DefaultTemplatesDictionary()
        {
            InitializeComponent();
        }
    }
}
