/*
 * Attaches a template selector to every editable property of a settings layout, choosing it from
 * the editor factories composed into this shared part. A layout that is already an OrderedLayout
 * is updated in place and returned. Any other layout is first copied into new tab, group and
 * PropertyEditorItem objects. For each property, TryGetEditorTemplateSelector filters the
 * factories by property type, then settles on one by match count, editor id and priority.
 */
#region using

using System.Linq;
using System.Windows.Controls;
using Contracts.Settings;
using TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.VariantTwo;
using Settings;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Collections.Generic;

#endregion

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.EditorViewModel
{
	/// <summary>
	/// Помощник для работы с визуальными редакторами свойств.
	/// </summary>
	[Export(typeof (IPropertyEditorWpfHelper))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	internal class PropertyEditorWpfHelper : IPropertyEditorWpfHelper
	{
		//==================================================================================================================================================
		#region Fields

		[ImportMany(typeof(IPropertyEditorFactory))]
		private IEnumerable<IPropertyEditorFactory> EditorFactories;

		#endregion
		//==================================================================================================================================================

		/// <summary>
		/// Создание ViewModel для редактора свойств.
		/// </summary>
		/// <param name="layout"></param>
		/// <param name="title"></param>
		/// <returns></returns>
		public IEditorViewModel GenerateViewModel(IPropertyLayout layout, string title)
		{
			var sw = new Stopwatch();
			sw.Start();

			OrderedLayout orderedLayout = layout as OrderedLayout;

			if (orderedLayout != null)
			{
				// Tabs, groups and properties are flattened into one sequence. Only
				// PropertyEditorItem entries get a selector; other property kinds keep whatever
				// they had.
				var props = orderedLayout.Tabs
				                         .SelectMany(tab => tab.Groups,
				                                     (tab, gr) => new { tab, gr })
				                         .SelectMany(c => c.gr.Properties,
				                                     (c, p) => new { c, p })
				                         .Where(c => c.c.tab != null && c.c.gr != null && c.p != null && c.p is PropertyEditorItem)
				                         .Select(c => c.p)
				                         .Cast<PropertyEditorItem>();

				foreach (var pei in props)
				{
					pei.EditorTemplateSelector = TryGetEditorTemplateSelector(pei, pei.FactoryParameter);
				}
			}
			else
			{
				// если редактор свойств построен на основе другой версии OrderedLayout, то создаем другие объекты...
				List<IPropertyTab> tabs = new List<IPropertyTab>();
				foreach (var tab in layout.Tabs)
				{
					var tb = new PropertyTabImpl(tab.UID, new List<IPropertyGroup>(), tab.Name, -1);
					foreach (var gr in tab.Groups)
					{
						var grp = new PropertyGroupImpl(gr.UID, new List<IPropertyEdit>(), gr.Name, -1) { Parent = tb };

						foreach (var p in gr.Properties)
						{
							var p2 = p as RealPropertyEdit;
							// Every property of such a layout must be a RealPropertyEdit. The
							// first one that is not aborts the whole call, and the tabs built so
							// far are discarded.
							if (p2 == null) throw new NotSupportedException("Поддерживается реализация только для типа RealPropertyEdit.");

							var fp = p2.FactoryParameter; // тут параметр для фабрик из настроек (напр. - список возможных значений), если таковой есть.

							// создаем объекты PropertyEditorItem на основе RealPropertyEdit...
							var prop = new PropertyEditorItem(p2.SrcObject, p2.PropInfo, -1, "");
							prop.Name = p.Name;
							prop.Parent = grp;
							// The selector is chosen from the source property, so its type and
							// editor id decide, not those of the new item.
							prop.EditorTemplateSelector = TryGetEditorTemplateSelector(p, fp);

							grp.Properties.Add(prop);
						}

						tb.Groups.Add(grp);
					}

					tabs.Add(tb);
				}

				orderedLayout = new OrderedLayout(tabs);
			}

			sw.Stop();

			return orderedLayout;
		}

		/// <summary>
		/// Попытка получить шаблон редактирования для конкретного свойства.
		/// </summary>
		/// <param name="pr">Редактируемое свойство.</param>
		/// <param name="factoryParam">Параметр фабрики редакторов.</param>
		/// <returns>DataTemplateSelector.</returns>
		private DataTemplateSelector TryGetEditorTemplateSelector(IPropertyEdit pr, object factoryParam)
		{
			// Without composed factories, no property gets a selector.
			if (EditorFactories != null)
			{
				var typedEditors =
					EditorFactories.Where(c =>
					                      c.CanEditType(pr.PropertyType))
					               .ToList();

				switch (typedEditors.Count)
				{
					case 0:
						return null;
					case 1:
						// A single match is used even if the property names a different editor id.
						// A factory result that is not a DataTemplateSelector becomes null.
						return typedEditors[0].CreateEditor(pr.EditorId, factoryParam) as DataTemplateSelector;

					default:
						if (String.IsNullOrEmpty(pr.EditorId))
						{
							// With no editor id, the lowest Priority wins and ties go to the first
							// factory in import order. For an enum property matched by the enum
							// factory (0) and the default factory (20), the enum one is taken.
							var first = typedEditors
								.First(c => c.Priority ==
								            typedEditors.Min(x => x.Priority));

							return first.CreateEditor(pr.EditorId, factoryParam) as DataTemplateSelector;
						}

						var conv = typedEditors.FirstOrDefault(c => c.EditorIds != null && c.EditorIds.Contains(pr.EditorId));
						if (conv != null)
						{
							return conv.CreateEditor(pr.EditorId, factoryParam) as DataTemplateSelector;
						}
						// A named editor id that no matching factory lists leaves the property
						// without a selector, even though several factories could edit it.
						break;
				}
			}
			return null;
		}

		public IEditorViewModel GenerateViewModel(Object obj, String title)
		{
			// This overload returns null for every object; only the layout overload builds a
			// model.
			return null;
		}
	}
}
