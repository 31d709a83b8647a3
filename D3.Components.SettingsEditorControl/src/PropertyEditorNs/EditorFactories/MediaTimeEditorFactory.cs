/*
 * Supplies the property editor for MediaTime values. The factory is exported through MEF as an
 * IPropertyEditorFactory, accepts only the exact MediaTime type at priority 0, and answers every
 * CreateEditor call with one shared MediaTimeTemplateSelector, whatever the editor id or
 * parameter. That selector returns the "DtMediaTime" DataTemplate from its own
 * MediaTimeResDictionary for every item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Contracts.Settings;
using TORBEVIA.Media;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.EditorFactories
{
	[Export(typeof(IPropertyEditorFactory))]
	class MediaTimeEditorFactory : IPropertyEditorFactory
	{
		public MediaTimeEditorFactory()
		{
			// The only advertised editor id is this class's name, "MediaTimeEditorFactory".
			_editorIds = new HashSet<string> { GetType().Name };
		}

		#region Члены IPropertyEditorFactory

		private readonly HashSet<string> _editorIds;
		private Type _mediaTimeType = typeof (MediaTime);
		private MediaTimeTemplateSelector _templateSelector = new MediaTimeTemplateSelector();

		public bool CanEditType(Type t)
		{
			return _mediaTimeType == t;
		}

		public int Priority
		{
			get { return 0; }
		}

		public object CreateEditor(string editorId, object param)
		{
			return _templateSelector;
		}

		public IEnumerable<string> EditorIds
		{
			get { return _editorIds;  }
		}

		#endregion
	}

	class MediaTimeTemplateSelector : DataTemplateSelector
	{
		#region Internal

		private MediaTimeResDictionary _resDictionary = new MediaTimeResDictionary();
		
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			return _resDictionary["DtMediaTime"] as DataTemplate;
		}

		#endregion
	}
}
