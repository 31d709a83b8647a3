/*
 * Supplies another editor for string settings under the id "OpenFileDialogEditor", claiming the
 * same string type and the same priority of 100 as the font editor. CreateEditor ignores its
 * arguments and returns the "EditorSelector" resource in this dictionary, or null.
 * OpenFileDialogEditorTemplateSelector gives back its EditorTemplate for every item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Contracts.Settings;
using Microsoft.Win32;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.Editors
{
    [Export(typeof(IPropertyEditorFactory))]
    public partial class OpenFileDialogEditor : ResourceDictionary, IPropertyEditorFactory
    {
        private readonly HashSet<String> _editorIds = new HashSet<string>() { "OpenFileDialogEditor" };

        private readonly HashSet<Type> _types = new HashSet<Type>()
        {
            typeof (string),
        };

        public OpenFileDialogEditor()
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
            get { return 100; }
        }

        public object CreateEditor(string editorId, object parameter)
        {
            // The editorId and the parameter are not consulted; every call yields whatever the
            // dictionary returns for this key.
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

    public class OpenFileDialogEditorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EditorTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return EditorTemplate;
        }
    }
}
