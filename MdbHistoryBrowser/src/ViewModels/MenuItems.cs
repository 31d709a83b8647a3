/*
 * Observable, serializable menu items whose checked state works like a radio group among siblings.
 * Changing an item's check state first clears every checked sibling under the same parent; an
 * optional item skips this and toggles on its own. Children are kept in a list in which null
 * stands for a separator. The subclasses add a property name with an order, or an enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Solrovan.Practices.Prism.Extender;
namespace MdbHistoryBrowser.ViewModels
{
	[DataContract(Namespace="http://filters.example",Name="MenuItemSelfOf{0}")]
	public class MenuItemSelf<T> : ObservableObject
	{
		const string _isCheckedProperty = "IsChecked";

		[DataMember(Name=_isCheckedProperty)]
		bool _isChecked;

		[DataMember]
		public readonly T Parameter;

		[DataMember]
		List<MenuItemSelf<T>> _childrens = new List<MenuItemSelf<T>>();
		
		public MenuItemSelf(string header = null)
		{
			this.Header = header;
		}

		public MenuItemSelf(string header, DelegateCommand<MenuItemSelf<T>> command, T parameter, 
		                    bool isCheckable = true, bool isChecked = false, bool isOptional = false)
		{
			if (string.IsNullOrEmpty(this.Header = header))
				throw new ArgumentNullException("Header can not be a null or empty");
			
			this.IsCheckable = isCheckable;
			// IsChecked is set while Parent is still null and before IsOptional is assigned, so
			// construction never changes other items.
			this.IsChecked = isChecked;
			this.IsOptional = isOptional;
			
			if((this.Command = command) == null)
				throw new ArgumentNullException("Command can not be a null");

			// When T is a non-nullable value type this comparison is always false, so only null
			// references or empty nullables are rejected.
			if((this.Parameter = parameter) == null)
				throw new ArgumentNullException("Parameter can not be a null");
		}
		
		[DataMember]
		public string Header { get; private set; }
		
		[DataMember]
		public bool IsOptional { get; set; }

		[DataMember]
		public bool IsCheckable { get; private set; }

		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				if (_isChecked != value)
				{
					// Example: with sibling A checked, setting B to true clears A, then clears B,
					// then sets B and notifies.
					this.SetIsUnChecked(true);
					_isChecked = value;
					RaisePropertyChanged(_isCheckedProperty);
				}
			}
		}
		
		public MenuItemSelf<T> Parent { get; private set; }
		public IEnumerable<MenuItemSelf<T>> Childrens { get { return _childrens; } }
		
		public void AddSeparator()
		{
			this._childrens.Add(null);
		}

		public void AddChildItem(MenuItemSelf<T> child)
		{
			// An item can have only one parent. Parent is not a data member, so deserialized
			// children have no Parent, and checking them clears no siblings.
			if (child.Parent != null)
				throw new ArgumentException("Link on parent item must be a null");
			
			child.Parent = this;
			
			if(this._childrens.Contains(child))
				throw new ArgumentException("Child item is already added in collection");
			
			// Adding a checked child does not uncheck siblings that are already checked.
			this._childrens.Add(child);
		}
		
		/// <summary>
		/// With updateFromParent set, each checked sibling, this item included, is cleared without
		/// walking further; optional siblings return at once and stay checked.
		/// </summary>
		void SetIsUnChecked(bool updateFromParent)
		{
			if(this.IsOptional) return;
			
			if(updateFromParent)
			{
				MenuItemSelf<T> parent;
				
				if((parent = Parent) != null)
					foreach (var item in parent.Childrens)
					{
						if(item != null && item.IsChecked)
							item.SetIsUnChecked(false);
					}
			}
			
			this._isChecked = false;
			RaisePropertyChanged(_isCheckedProperty);
		}
		
		public DelegateCommand<MenuItemSelf<T>> Command { get; private set; }
		
		public MenuItemSelf<T> CommandParameter { get; set; }
	}

	[DataContract(Namespace="http://filters.example",Name="PropertyMenuItemSelfOf{0}")]
	public class PropertyMenuItemSelf<T> : MenuItemSelf<T>
	{
		public PropertyMenuItemSelf(string propName, string header, int order, 
		                            DelegateCommand<MenuItemSelf<T>> command, T parameter, 
		                            bool isCheckable = true, bool isChecked = false, bool isOptional = false) 
			: base (header, command, parameter, isCheckable, isChecked, isOptional)
		{
			this.Order = order;
			this.PropertyName = propName;
		}
		
		[DataMember]
		public readonly int Order;
		
		[DataMember]
		public readonly string PropertyName;
	}

	/// <summary>
	/// Carries a value of struct type U next to the parameter, and it is serialized with the item.
	/// </summary>
	[DataContract(Namespace="http://filters.example",Name="EnumMenuItemSelfOf{0}{1}")]
	public class EnumMenuItemSelf<T, U> : MenuItemSelf<T>
		where U : struct
	{
		public EnumMenuItemSelf(string header, U enumValue, 
		                        DelegateCommand<MenuItemSelf<T>> command, T parameter,
		                        bool isCheckable = true, bool isChecked = false, bool isOptional = false)
			 : base(header, command, parameter, isCheckable, isChecked, isOptional)
		{
			this.EnumValue = enumValue;
		}
		
		[DataMember]
		public readonly U EnumValue;
	}
}
