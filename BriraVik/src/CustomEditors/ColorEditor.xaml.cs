/*
 * A property editor factory exported through MEF as IPropertyEditorFactory and built from its XAML
 * as a resource dictionary. It accepts the Color and uint types and hands out the resource keyed
 * "EditorSelector".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Contracts.Settings;

namespace BriraVik.CustomEditors
{
    /// <summary>
    /// Логика взаимодействия для ColorEditor.xaml
    /// </summary>
    [Export(typeof(IPropertyEditorFactory))]
    public partial class ColorEditor : ResourceDictionary, IPropertyEditorFactory
    {
        private readonly HashSet<string> _editorIds = new HashSet<string> {"BriraVikColorEditorFactory" };
        /// <summary>
        /// The match is on the exact type: CanEditType returns false for any other type, including
        /// Nullable&lt;Color&gt;.
        /// </summary>
        private readonly HashSet<Type> _types = new HashSet<Type>() {typeof(Color), typeof(uint) };
        public ColorEditor()
        {
            InitializeComponent();
        }

        public bool CanEditType(Type t)
        {
            return _types.Contains(t);
        }

        public int Priority => 100;

        /// <summary>
        /// Both editorId and parameter are ignored; the method returns null when the XAML defines
        /// no "EditorSelector" resource.
        /// </summary>
        public object CreateEditor(string editorId, object parameter)
        {
            if(Contains("EditorSelector"))
                return this["EditorSelector"];

            return null;
        }

        public IEnumerable<string> EditorIds => _editorIds;
    }
}
