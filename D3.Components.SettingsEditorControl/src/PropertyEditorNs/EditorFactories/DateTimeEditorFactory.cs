/*
 * Supplies the editor for properties whose type is exactly DateTime. The factory reports that it
 * can edit that type, and CreateEditor hands back a selector that always picks the date-time
 * template from the shared template dictionary.
 */
namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.EditorFactories
{
	#region using

	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Windows.Controls;

	using Contracts.Settings;

	#endregion

	/// <summary>
	/// Фабрика редакторов типа System.DateTime.
	/// </summary>
	[Export(typeof(IPropertyEditorFactory))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class DateTimeEditorFactory : IPropertyEditorFactory
	{
		//==================================================================================================================================================
		#region Fields

		private readonly Type _comparableType = typeof(DateTime);
		private readonly DataTemplateSelector _templateSelector = new DateTimeTemplateSelector();
		readonly HashSet<string> _editorIds = new HashSet<string> {"DateTimeEditorFactory"};

		#endregion
		//==================================================================================================================================================

		#region Implementation of IPropertyEditorFactory

		public bool CanEditType(Type t)
		{
			// The comparison is exact, so a DateTime? property is not matched here and falls to
			// other factories, such as the default one with its text box.
			return t == _comparableType;
		}

		public int Priority
		{
			// When several factories accept a type and no editor id is set, the lowest priority
			// wins, so 1 beats the default factory's 20 for a DateTime property.
			get { return 1; }
		}

		public object CreateEditor(string editorId, object param)
		{
			return _templateSelector;
		}

		public IEnumerable<String> EditorIds { get { return _editorIds; } }

		#endregion
	}

	internal class DateTimeTemplateSelector : DataTemplateSelector
	{
		public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
		{
			return (CommonPropertyItemEditor.DefaultDicTemplates["DtDateTimeXCeed"] as System.Windows.DataTemplate);
		}
	}
}
