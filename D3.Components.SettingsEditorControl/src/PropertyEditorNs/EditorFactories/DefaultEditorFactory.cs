/*
 * Provides the fallback editor, which accepts every property type with the weakest priority of the
 * factories here. Among these factories it therefore loses whenever another one also accepts the
 * type, unless its editor id is requested. Its selector shows a check box for Boolean properties
 * and a text box for everything else, taking both templates from the shared template dictionary.
 */
namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.EditorFactories
{
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Contracts.Settings;

#endregion

	/// <summary>
	/// Фабрика редакторов по умолчанию.
	/// </summary>
	[Export(typeof(IPropertyEditorFactory))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class DefaultEditorFactory : IPropertyEditorFactory
	{
		//==================================================================================================================================================
		#region Fields

		private readonly DataTemplateSelector _templateSelector = new StandartTypesTemplateSelector();
		readonly HashSet<string> _editorIds = new HashSet<string> {"DefaultEditorFactory"};

		#endregion
		//==================================================================================================================================================

		#region Implementation of IPropertyEditorFactory

		public Boolean CanEditType(Type t)
		{
			return true;
		}

		public Int32 Priority
		{
			get { return 20; }
		}

		public Object CreateEditor(String editorId, Object param)
		{
			// The same selector instance is returned for every property; the editor id and
			// parameter are ignored.
			return _templateSelector;
		}

		public IEnumerable<String> EditorIds { get { return _editorIds; } }

		#endregion
	}

	internal class StandartTypesTemplateSelector : DataTemplateSelector
	{
		//==================================================================================================================================================
		#region Fields

		private static readonly HashSet<Type> _textboxTypes = new HashSet<Type>
		{
			typeof(string),
			typeof(Decimal),
			typeof(Double),
			typeof(Single),
			typeof(Int32),
			typeof(UInt32),
			typeof(Int64),
		};

		#endregion
		//==================================================================================================================================================

		public override DataTemplate SelectTemplate(Object item, DependencyObject container)
		{
			var edit = item as IPropertyEdit;

			// Items that are not IPropertyEdit get no template at all.
			if (edit == null)
				return null;

			var type = edit.PropertyType;

			// Only the exact Boolean type gets the check box; a bool? property falls through to
			// the text box.
			if (type == typeof(Boolean))
			{
				return (CommonPropertyItemEditor.DefaultDicTemplates["DtCheckBox"] as DataTemplate);
			}
			return (CommonPropertyItemEditor.DefaultDicTemplates["DtTextBox"] as DataTemplate);
		}
	}
}
