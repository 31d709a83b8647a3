/*
 * Builds an editable property layout (tabs, groups and property edits) for an object by reflecting
 * over its properties through one static metadata cache. TryBuildPropertyLayout creates a root
 * ScanContext and calls the recursive builder. When the usage includes PropertyEditor, the builder
 * puts every matching property into one default tab and group. Otherwise it builds tabs and groups
 * from tab and group attributes, then sorts the result. On both paths, properties marked with
 * ExtractPropertiesAttribute are scanned recursively and their layouts are merged into the
 * parent's layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Linq;
using CommonAttributes.PropertyEditor;
using Contracts.Settings;
using TORBEVIA.Diagnostics;
using Settings;


namespace TORBEVIA.Core.Settings
{
	/// <summary>
	/// Base layout builder
	/// </summary>
	public class PropertyLayoutHelperBase : IPropertyLayoutHelper
	{
		/// <summary>
		/// Base constructor
		/// </summary>
		public PropertyLayoutHelperBase()
		{
			_usage = UsageContextEnum.Both;
		}

		/// <summary>
		/// Usage context dependent constructor
		/// </summary>
		/// <param name="usage">target usage context</param>
        /// <param name="factories">custom types value factories</param>
		public PropertyLayoutHelperBase(UsageContextEnum usage, Func<Type, Func<object>> factories)
		{
			_usage = usage;
            _factories = factories;
		}


		private readonly UsageContextEnum _usage;
        /// <summary>
        /// Maps a property's type, or its element type for collections, to a value factory; it
        /// stays null after the parameterless constructor.
        /// </summary>
        private readonly Func<Type, Func<object>> _factories;

		#region Static counterparts

		/// <summary>
		/// Static, so every helper instance and the static tab and group builders share one cache.
		/// </summary>
		static public readonly NetHelpers.MetadataCache MetaCache = new NetHelpers.MetadataCache();

		#endregion


		#region TryBuildPropertyLayout(object obj): IPropertyLayout

		/// <summary>
		/// Scan context that control recursion of analysis
		/// </summary>
		public class ScanContext
		{
			public ScanContext(string parent_name)
			{
				ParentName = parent_name;
				ExtractedTypes = new System.Collections.Generic.HashSet<Tuple<Type, string>>();
			}

			/// <summary>
			/// The nested context reuses the same HashSet instance, so every context in one
			/// top-level scan shares a single record of visited (type, postfix) pairs; ParentName
			/// keeps its default "".
			/// </summary>
			public ScanContext(ScanContext other, string postfix)
			{
				ExtractedTypes = other.ExtractedTypes;
				Postfix = postfix;
			}

			public bool CanScan(Type type, string postfix)
			{
				// HashSet.Add both tests and records: scanning type Foo with postfix "" succeeds
				// once and then returns false, while Foo with "_2" is still allowed.
				return ExtractedTypes.Add(new Tuple<Type, string>(type, postfix));
			}

			public System.Collections.Generic.HashSet<Tuple<Type, string>> ExtractedTypes { get; private set; }
			public string ParentName = "";
			public string Postfix = "";
		}


		private IPropertyLayout tryBuildPropertyLayout(object obj, ScanContext scan_context, ScanSameTypeBehaviors same_type_scan = ScanSameTypeBehaviors.Disable)
		{
            if (obj == null) { return null; }

			var type = obj.GetType();

			if (!scan_context.CanScan(type, scan_context.Postfix))
			{
				//Type already scanned in this context: it is skipped
				if (same_type_scan != ScanSameTypeBehaviors.DoOnce)
				{
					// With DoOnce a repeated type is dropped silently; with any other behavior a
					// debug assertion is also raised.
					Debug.Fail("Object of such type already sanned. Field duplication detected.");
				}
				return null;
			}

			var cache = MetaCache;

			IEnumerable<PropertyInfo> props = cache.TryGetProperties(type);

			if (_usage.HasFlag(UsageContextEnum.PropertyEditor))
			{
				List<IPropertyEdit> lst = new List<IPropertyEdit>();
				foreach (PropertyInfo prop in props)
				{
					PropertyItemAttribute itemAttr = cache.GetAttributeIncludeInterfaces<PropertyItemAttribute>(prop);

					if (itemAttr != null)
					{
						var attr_usage = itemAttr.UsageContext;
						//Properties, that have same usage with editor, or no usage at all
						var usage_check = attr_usage == UsageContextEnum.AnyUsage || (attr_usage & this._usage) != UsageContextEnum.AnyUsage;

						if (!usage_check) { continue; }

						// Each edit wraps the live source object and its PropertyInfo, carrying
						// the attribute's order and factory parameter.
						var prop_edit = new RealPropertyEdit(obj, prop, itemAttr.Order, itemAttr.FactoryParameter);

						var prop_type = prop_edit.PropertyType;
						if (!prop_type.isSimpleType())
						{
							var factory_type = prop_type;
							if (typeof(IEnumerable).IsAssignableFrom(prop_type))
							{
							    // For collections the factory is chosen by element type: an int[]
							    // uses int, a List<Foo> uses Foo. Other types use their IEnumerable<T>
							    // element type, or the property type itself when there is none.
							    factory_type = prop_type.IsArray ? prop_type.GetElementType()
							        : prop_type.GenericTypeArguments.Length > 0 ? prop_type.GenericTypeArguments[0]
							        : (prop_type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0] ?? prop_type);
							}

							// Only the usage-context constructor sets _factories; with the
							// parameterless constructor no factory is assigned.
							if (_factories != null) { prop_edit.PropertyFactory = _factories(factory_type); }
						}

						lst.Add(prop_edit);
					}
				}

				// Every editor property goes into one tab and one group, both with UID "Default"
				// and order 0.
				var layout = new PropertyLayoutImpl(new List<IPropertyTab> { new PropertyTabImpl(
					"Default", 
					new List<IPropertyGroup> { new PropertyGroupImpl("Default", lst, "Default", 0)}, "Default", 0)});


				// This second pass runs after the layout is built, so extracted properties are
				// joined in after the object's own properties.
				foreach (PropertyInfo prop in props)
				{
					var attr = cache.GetAttributeIncludeInterfaces<ExtractPropertiesAttribute>(prop);

					if (attr != null)
					{
						var attr_usage = attr.UsageContext;
						//Properties, that have same usage with editor, or no usage at all
						var usage_check = attr_usage == UsageContextEnum.AnyUsage || (attr_usage & this._usage) != UsageContextEnum.AnyUsage;

						if (usage_check)
						{
							// The child context's postfix is UID_Postfix followed by UID_Prefix,
							// and it shares the visited set; a null property value yields a null
							// layout and is skipped.
							var ext_layout = tryBuildPropertyLayout(prop.GetValue(obj), new ScanContext(scan_context, attr.UID_Postfix + attr.UID_Prefix), attr.ScanSameType);
							if (ext_layout != null) 
							{
								// The explicit cast in foreach requires every nested property to
								// be a RealPropertyEdit; any other implementation would throw
								// InvalidCastException.
								foreach (RealPropertyEdit place in ext_layout.GetAllProperties())
								{
									if (!string.IsNullOrEmpty(attr.PostfixProperties))
								    {
								    	place.Name += attr.PostfixProperties;
								    }
                                    
                                    // Example: prefix "A_", UID "Speed", postfix "_1" gives
                                    // "A_Speed_1"; nested levels were already renamed by their own
                                    // call, so deeper UIDs are wrapped once per level.
                                    place.UID = attr.UID_Prefix + place.UID + attr.UID_Postfix;
								}
								
								PropertyLayoutImpl.JoinLayouts(layout, ext_layout);
							}
						}
					}
				}

				return layout;
			}
			else
			{
				// Attribute-driven path: tabs come from the type's attributes, then extracted
				// layouts are merged, then the whole layout is sorted.
				var lst_tabs = CreateTabs(obj, scan_context, type, props);
				var layout = CreateLayout(obj, scan_context, props, lst_tabs);
				
				PropertyLayoutImpl.SortLayout(layout);

				return layout;
			}




		}

		public IPropertyLayout TryBuildPropertyLayout(object obj)
		{
            if (obj == null) { return null; }

			var type = obj.GetType();
			// The root context is named after the full type name and uses the default Disable
			// behavior for repeated types.
			return tryBuildPropertyLayout(obj, new ScanContext(type.FullName));
		}
		#endregion

		/// <summary>
		/// Keys tab attributes by TabUID; when a UID is duplicated, the last attribute wins.
		/// </summary>
		private static Dictionary<string, TabAttribute> DicTabsLocalized(Type t_main)
		{
			var attrs = MetaCache.GetAttributesIncludeInterfaces<TabAttribute>(t_main, false);

			var dic_tabs_localized = new Dictionary<string, TabAttribute>();
			foreach (var attr in attrs)
			{
				dic_tabs_localized[attr.TabUID] = attr;
			}
			return dic_tabs_localized;
		}

		private static List<IPropertyTab> CreateTabs(object obj, ScanContext scan_context, Type t_main, IEnumerable<PropertyInfo> props)
		{
			// Group declarations on the type link each GroupUID to its parent tab and give the
			// group's order and display name.
			var groups = MetaCache.GetAttributesIncludeInterfaces<GroupForTabAttribute>(t_main, false);
			var tabs = groups.Select(gft => new { gft.GroupUID, gft.ParentTabUID, OrderGroup = gft.Order });
            
			// Only properties with PropertyItemAttribute take part; unlike the editor path, their
			// usage context is not checked here.
			var prop_infos = props
					.Select(c => new { itemAttr = MetaCache.GetAttributeIncludeInterfaces<PropertyItemAttribute>(c), pi = c })
					.Where(c => c.itemAttr != null);
			var props_groups =
				prop_infos.Select(c => new { property = new RealPropertyEdit(obj, c.pi, c.itemAttr.Order, c.itemAttr.FactoryParameter),
						gps = MetaCache.GetAttributesIncludeInterfaces<GroupForItemAttribute>(c.pi) }
					);

			var dic_tabs_localized = DicTabsLocalized(t_main);

			// Each property is paired with each of its group attributes and joined to the type's
			// group declarations by GroupUID. A property with no group, or with an undeclared
			// group, is dropped, and a property in two groups appears twice. Every ParentTabUID
			// must have a TabAttribute, or the dictionary lookup throws KeyNotFoundException.
			var query =
				from prop in props_groups.SelectMany(
				   prop => prop.gps, (prop, p_gr) => new { prop, p_gr }
				 )
				join grt in tabs on prop.p_gr.GroupUID equals grt.GroupUID
				select new { uidParentTab = grt.ParentTabUID, uidGroup = grt.GroupUID, realProperty = prop.prop.property, grt.OrderGroup, OrderTab = dic_tabs_localized[grt.ParentTabUID].Order };
                
			// For a duplicated GroupUID the last display name wins, while the group's order comes
			// from the first row of the grouping.
			var dicGroupNames = new Dictionary<string, string>();
			foreach (var gr in groups)
			{
				dicGroupNames[gr.GroupUID] = gr.DisplayName;
			}

			var lst_tabs = new List<IPropertyTab>();
			foreach (var loc_tab in query.GroupBy(c => c.uidParentTab))
			{
				var tab = new PropertyTabImpl(loc_tab.Key, new List<IPropertyGroup>(), dic_tabs_localized[loc_tab.Key].DisplayName, dic_tabs_localized[loc_tab.Key].Order);

				foreach (var loc_group in loc_tab.GroupBy(c => c.uidGroup))
				{
					var group = new PropertyGroupImpl(loc_group.Key, new List<IPropertyEdit>(), dicGroupNames[loc_group.Key], loc_group.First().OrderGroup);

					foreach (var real_prop in loc_group)
					{
						// A fresh edit is built for each placement, so a property listed in two
						// groups gets a separate object with its own Parent.
						var real_prop_conv = new RealPropertyEdit(real_prop.realProperty.SrcObject, real_prop.realProperty.PropInfo, real_prop.realProperty.Order, real_prop.realProperty.FactoryParameter)
						{ Parent = group };
						group.Properties.Add(real_prop_conv);
					}

					group.Parent = tab;
					tab.Groups.Add(group);
				}

				lst_tabs.Add(tab);
			}
			return lst_tabs;
		}



		private IPropertyLayout CreateLayout(object obj, ScanContext scan_context, IEnumerable<PropertyInfo> props, List<IPropertyTab> lst_tabs)
		{
			var layout = new PropertyLayoutImpl(lst_tabs);

			var props_extractable = props
					.Select(c => new { pi = c, attr = MetaCache.GetAttributeIncludeInterfaces<ExtractPropertiesAttribute>(c) })
					.Where(cet => cet.attr != null && cet.attr.UsageContext.HasFlag(UsageContextEnum.Stimulations));

			var layouts = props_extractable
					.Select(c => new { layout = tryBuildPropertyLayout(c.pi.GetValue(obj), new ScanContext(scan_context, c.attr.PostfixProperties)), postfix = c.attr.PostfixProperties })
					.ToList();

			foreach (var item in layouts.Where(c => c != null))
			{
				var part = item.layout;

				if (part != null)
				{
					foreach (var tab in part.Tabs)
					{
						// Merging goes by UID. If the tab exists, its groups are merged; a
						// matching group receives the properties, and otherwise the group is
						// adopted whole. An unmatched tab is adopted whole with its Parent reset.
						var tab_l = layout.Tabs.FirstOrDefault(c => c.UID == tab.UID);
						if (tab_l != null)
						{
							foreach (var p_group in tab.Groups)
							{
								var group_l = tab_l.Groups.FirstOrDefault(c => c.UID == p_group.UID);
								if (group_l != null)
								{
									foreach (var prop in p_group.Properties)
									{
										prop.Parent = group_l;
										group_l.Properties.Add(prop);
										// Names get the postfix only when properties are moved
										// into an existing group; properties in groups or tabs
										// adopted whole keep their names.
										if (!string.IsNullOrEmpty(item.postfix))
										{
											var prop_def = prop as RealPropertyEdit;
											if (prop_def != null) { prop_def.Name += item.postfix; }
										}
									}
								}
								else
								{
									p_group.Parent = tab_l;
									tab_l.Groups.Add(p_group);
								}
							}
						}
						else
						{
							tab.Parent = layout;
							layout.Tabs.Add(tab);
						}
					}
				}
			}

			return layout;
		}
	}
}
