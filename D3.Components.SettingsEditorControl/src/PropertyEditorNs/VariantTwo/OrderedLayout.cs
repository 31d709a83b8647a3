/*
 * View model for a tabbed property layout. It flattens the groups of every tab into one
 * IPeProperty sequence, applies a layout-wide read-only flag over it, tracks the selected tab and
 * builds the tab panel menu. The constructor snapshots the read-only properties before anything
 * else, then selects the first tab. It fills the menu with one MultiTabsViewMode entry per
 * TabsPanelViewMode value, followed by each tab, and sets this layout as each tab's parent.
 * CurrentTab and CurrentTabPanelItem share _currentTab, and setting either one raises
 * notifications for both.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Contracts.Settings;
using Settings;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.VariantTwo
{
	class OrderedLayout : PropertyLayoutImpl, IEditorViewModel
	{
		#region Internal

		private bool _isReadonly;
		private readonly HashSet<IPeProperty> _forcedReadOnly;
		public bool IsReadonly
		{
			get { return _isReadonly; }
			set
			{
				_isReadonly = value;
				foreach (var property in AllProperties)
				{
					// Example: setting IsReadonly to false unlocks only the properties that were
					// writable at construction, while setting it to true locks all of them.
					property.IsReadOnly = value || _forcedReadOnly.Contains(property);
				}
				OnPropertyChanged("IsReadonly");
			}
		}

		public IPropertyTab _currentTab;
		public IPropertyTab CurrentTab
		{
			get { return _currentTab; }
			set 
			{ 
				_currentTab = value;
				// The other view of _currentTab must refresh too, or bindings to
				// CurrentTabPanelItem would show the old tab.
				OnPropertyChanged("CurrentTabPanelItem");
				// A null property name tells WPF bindings that any property of this object may
				// have changed.
				OnPropertyChanged();
			}
		}

		public IEnumerable<IPeProperty> AllProperties
		{
			get
			{
				// Lazy LINQ, so it is re-evaluated on every enumeration rather than cached.
				return Tabs
					//get all tabs
					.SelectMany(tab => tab.Groups, (tab, gr) => new { tab, gr})
					//get properties for all tabs_groups
					.SelectMany(c => c.gr.Properties, (c, prop) => new {c, prop})
					//get IPePropert
					.Where(c => c.prop as IPeProperty != null)
					//get IPeProperty
					.Select(c => c.prop as IPeProperty);
			}
		}

		public OrderedLayout(ICollection<IPropertyTab> tabs)
			: base(tabs)
		{
			// Properties that are already read-only (not writable) keep that state in every mode.
			_forcedReadOnly = new HashSet<IPeProperty>(AllProperties.Where(p => p.IsReadOnly));

			CurrentTab = tabs.FirstOrDefault();

			var values = Enum.GetValues(typeof(TabsPanelViewMode)).Cast<TabsPanelViewMode>();
			// ToList produces a List, which is why the loop below can cast the field to
			// ICollection to append the tabs.
			_menuItemsCollection = values.Select(value => new MultiTabsViewMode(value)).Cast<ITabPanelMenuItem>().ToList();

			foreach (var tab in tabs)
			{
				tab.Parent = this;
				((ICollection<ITabPanelMenuItem>)_menuItemsCollection).Add(tab);
			}
		}

		#endregion

		#region IEditorViewModel Members

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName = null)
		{
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		private TabsPanelViewMode _currentTabsPanelViewMode;
		public TabsPanelViewMode CurrentTabsPanelViewMode
		{
			get { return _currentTabsPanelViewMode; }
			set
			{
				_currentTabsPanelViewMode = value;
				OnPropertyChanged("CurrentTabsPanelViewMode");
			}
		}

		private readonly IEnumerable<ITabPanelMenuItem> _menuItemsCollection;

		public string Title { get; private set; }

		public IEnumerable<ITabPanelMenuItem> MenuItemsCollection
		{
			get { return _menuItemsCollection; }
		}

		public IEnumerable<ITabPanelMenuItem> TabsCollection 
		{ 
			get
			{
				return Tabs;
			} 
		}

		public ITabPanelMenuItem CurrentTabPanelItem
		{
			get { return _currentTab; }
			set
			{
				// A value that is not an IPropertyTab clears the selection to null.
				var newTab = value as IPropertyTab;
				_currentTab = newTab;
				OnPropertyChanged("CurrentTab");
				OnPropertyChanged();
			}
		}

		#endregion
	}
} 
