/*
 * Supplies an editor for string settings. The factory claims only the string type, at priority
 * 100, and CreateEditor ignores its arguments and returns the "EditorSelector" resource kept in
 * this dictionary, or null if it is absent. FontFaceEditorTemplateSelector returns its
 * EditorTemplate for every item, so the template shown is whatever is assigned to that property.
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
    public partial class FontFaceEditor : ResourceDictionary, IPropertyEditorFactory
    {
        private readonly HashSet<String> _editorIds = new HashSet<string>() { "FontFaceEditor" };

        private readonly HashSet<Type> _types = new HashSet<Type>()
        {
            typeof (string),
        };

        public FontFaceEditor()
        {
            InitializeComponent();
        }

        #region Implementation of IPropertyEditorFactory

        public bool CanEditType(Type t)
        {
            return _types.Contains(t);
        }

        public int Priority
        {
            // Constant 100, against the 10 that the numeric editor returns.
            get { return 100; }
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

    public class FontFaceEditorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EditorTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return EditorTemplate;
        }
    }
}
