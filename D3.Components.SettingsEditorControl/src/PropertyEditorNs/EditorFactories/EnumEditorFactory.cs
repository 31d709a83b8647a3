/*
 * Supplies the editor for enum properties. Any enum type is accepted, and every item gets the enum
 * template from the shared template dictionary.
 */
namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.EditorFactories
{
	#region using

	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using Contracts.Settings;

	#endregion

	/// <summary>
	/// Фабрика редакторов для типов enum.
	/// </summary>
	[Export(typeof(IPropertyEditorFactory))]
	public class EnumEditorFactory : IPropertyEditorFactory
	{
		//==================================================================================================================================================
		#region Fields

		private readonly DataTemplateSelector _templateSelector = new EnumTemplateSelector();
		readonly HashSet<string> _editorIds = new HashSet<string> {"EnumEditorFactory"};

		#endregion
		//==================================================================================================================================================

		#region Implementation of IPropertyEditorFactory

		public Boolean CanEditType(Type t)
		{
			// IsEnum is false for a nullable enum such as Color?, so such a property is not
			// handled here.
			return t.IsEnum;
		}

		public Int32 Priority
		{
			// Priority 0 is the lowest value among the factories here. So with no editor id, an
			// enum property takes this editor over the default one at 20.
			get { return 0; }
		}

		public Object CreateEditor(string editorId, object param)
		{
			return _templateSelector;
		}

		public IEnumerable<String> EditorIds { get { return _editorIds; } }

		#endregion
	}

	internal class EnumTemplateSelector : DataTemplateSelector
	{
		public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
		{
			return (CommonPropertyItemEditor.DefaultDicTemplates["DtEnum"] as System.Windows.DataTemplate);
		}
	}
}
