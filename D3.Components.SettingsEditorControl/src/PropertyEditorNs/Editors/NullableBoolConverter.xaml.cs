/*
 * Supplies an editor for settings typed bool?. CanEditType matches only that exact type, so plain
 * bool is not claimed. CreateEditor ignores its arguments and returns the "EditorSelector"
 * resource from this dictionary, or null when that resource is missing.
 * NullableBoolEditorTemplateSelector returns its single EditorTemplate for every item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Contracts.Settings;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.Editors
{
    [Export(typeof(IPropertyEditorFactory))]
    public partial class NullableBoolConverter : ResourceDictionary, IPropertyEditorFactory
    {
        private readonly HashSet<String> _editorIds = new HashSet<string>() { "NullableBoolEditor" };

        private readonly HashSet<Type> _types = new HashSet<Type>()
        {
            typeof (bool?)
        };

        public NullableBoolConverter()
        {
            InitializeComponent();
        }

        #region Implementation of IPropertyEditorFactory

        public bool CanEditType(Type t)
        {
            // typeof(bool?) is Nullable<bool>, a different Type from bool, so a property of type
            // bool gives false here.
            return _types.Contains(t);
        }

        public int Priority
        {
            get { return 10; }
        }

        public object CreateEditor(string editorId, object parameter)
        {
            if (this.Contains("EditorSelector"))
                return (this["EditorSelector"]);
            return null;
        }

        public IEnumerable<string> EditorIds
        {
            get { return _editorIds; }
        }
        #endregion
    }

    public class NullableBoolEditorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EditorTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return EditorTemplate;
        }
    }
}
