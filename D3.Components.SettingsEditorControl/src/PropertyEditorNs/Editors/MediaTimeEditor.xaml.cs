using System.Windows.Controls;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.Editors
{
	/// <summary>
	/// Interaction logic for MediaTimeEditor.xaml
	/// </summary>
	public partial class MediaTimeEditor : UserControl
	{
		public MediaTimeEditor()
		{
			InitializeComponent();
		}
	}
}
