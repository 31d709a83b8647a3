/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup, plus one
 * template dictionary shared by every instance.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Markup;
using TORBEVIA.Components.SettingsEditorControl.Annotations;
namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs
{
    /// <summary>
    /// Логика взаимодействия для CommonPropertyItemEditor.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantArgumentName")]
    public partial class CommonPropertyItemEditor : UserControl
    {
        /// <summary>
        /// Static, so it is created once per application domain and all instances of the editor
        /// share the same dictionary.
        /// </summary>
        internal static readonly DefaultTemplatesDictionary DefaultDicTemplates = new DefaultTemplatesDictionary();
        public CommonPropertyItemEditor()
        {
            InitializeComponent();
        }
    }
}
