/*
 * Menu item models for WPF context menus, held as a tree whose children lists may contain null
 * entries as separators. Two check behaviours share one base. Unchecked-style items act as a radio
 * group: checking one non-optional item clears its checked non-optional siblings. Tri-state items
 * push a checked state down to their children and set each parent to checked, unchecked or
 * indeterminate from its children. Every item carries a command and a typed parameter, and
 * subclasses add an enum value, or a sort order and a property name.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace TORBEVIA.ExpressionFilter.WPF
{
    [DataContract(Namespace = "http://vendor.example", Name = "MenuItemSelfBase{0}")]
    public abstract class MenuItemSelfBase<T> : NotificationObject
    {
        #region NotifcationProperties

        public const string IsCheckedProperty = "IsChecked";

        #endregion

        #region Fields

        [DataMember(Name = IsCheckedProperty)]
        protected bool? _isChecked;

        #endregion

        #region Properies

        public abstract bool? IsChecked { get; set; }

        #endregion

        #region Collections and elements

        /// <summary>
        /// Null entries stand for separators, so every walk over this list must skip them.
        /// </summary>
        [DataMember]
        protected ObservableCollection<MenuItemSelfBase<T>> _childrens = new ObservableCollection<MenuItemSelfBase<T>>();

        #endregion

        #region Constructor

        /// <summary>
        /// The header is required and is set first. IsChecked is assigned through the derived
        /// override before IsOptional, Command and Parameter are set, so that override runs with
        /// IsOptional false and no parent.
        /// </summary>
        protected MenuItemSelfBase(string header, DelegateCommandBase command, T parameter, 
            bool isCheckable = true, bool? isChecked = false, bool isOptional = false)
        {
            if(String.IsNullOrEmpty(Header = header))
            {
                throw new ArgumentNullException("Header can not be a null or empty");
            }

            IsCheckable = isCheckable;
            IsChecked = isChecked;
            IsOptional = isOptional;
            Command = command;
            Parameter = parameter;
        }

        #endregion

        #region Datacontracts

        [DataMember]
        public string Header
        {
            get; protected set;
        }

        [DataMember]
        public bool IsOptional
        { 
            get; set; }

        [DataMember]
        public bool IsCheckable
        { 
            get; protected set; }

        public MenuItemSelfBase<T> Parent
        { 
            get; set; }

        public ObservableCollection<MenuItemSelfBase<T>> Childrens { get { return _childrens; } }

        /// <summary>
        /// A child can belong to only one parent, so a child that already has a Parent throws.
        /// Separators must go through AddSeparator, because a null child fails at the Parent check.
        /// </summary>
        public void AddChildItem(MenuItemSelfBase<T> child)
        {
            if (child.Parent != null)
            {
                throw new ArgumentException("Link on parent item must be a null");
            }
            child.Parent = this;

            if (_childrens.Contains(child))
            {
                throw new ArgumentException("Child item is already added in collection");
            }

            _childrens.Add(child);
        }

        /// <summary>
        /// Adds a null entry as a separator; the check logic skips nulls.
        /// </summary>
        public void AddSeparator()
        {
            _childrens.Add(null);
        }

        #endregion

        #region Collections properties

        [DataMember]
        public T Parameter
        {
            get; protected set;
        }

        #endregion

        #region Complex properties 

        public DelegateCommandBase Command
        {
            get; protected set;
        }

        public MenuItemSelfBase<T> CommandParameter
        {
            get; set;
        }

        #endregion

    }

    [DataContract(Namespace = "http://vendor.example", Name = "MenuItemSelfUnchekedOf{0}")]
    public class MenuItemSelfUncheked<T> : MenuItemSelfBase<T>
    {
        #region Constructor

        public MenuItemSelfUncheked(string header, DelegateCommand<MenuItemSelfUncheked<T>> command, T parameter, 
               bool isCheckable = true, bool isChecked = false, bool isOptional = false)
            : base(header, command, parameter, isCheckable, isChecked, isOptional)
        {}

        #endregion

        public override bool? IsChecked
        {
            get
            {
                return _isChecked;
            }

            // On a real change, checked siblings are cleared first and the new value is stored
            // afterwards, so at most one non-optional sibling stays checked. For example, with A
            // checked, setting B to true clears A, sets B to false, then sets B to true. An
            // optional item skips the clearing.
            set
            {
                if(_isChecked != value)
                {
                    SetIsUnChecked(true);

                    _isChecked = value;
                    RaisePropertyChanged(IsCheckedProperty);
                }
            }
        }

        

        /// <summary>
        /// With updateFromParent true, this walks the parent's children and clears each checked one
        /// with updateFromParent false, so cleared siblings don't walk again. Optional items are
        /// never cleared here, whether they are the caller or a sibling. The parent and every
        /// non-null sibling must be MenuItemSelfUncheked&lt;T&gt;, or the casts throw.
        /// </summary>
        private void SetIsUnChecked(bool updateFromParent)
        {
            if(IsOptional)
            {
                return;
            }

            if(updateFromParent)
            {
                MenuItemSelfUncheked<T> parentNode = (MenuItemSelfUncheked<T>)Parent;

                if(parentNode != null)
                {
                    foreach (MenuItemSelfUncheked<T> child in parentNode.Childrens)
                    {
                        if(child != null)
                        {
                            if (child.IsChecked ?? false)
                            {
                                child.SetIsUnChecked(false);
                            }
                        }
                    }
                }
            }
            _isChecked = false;
            RaisePropertyChanged(IsCheckedProperty);
        }

        /// <summary>
        /// Casts the base Command back to its typed form; this class's constructor takes only that
        /// command type.
        /// </summary>
        public DelegateCommand<MenuItemSelfUncheked<T>> CommandT
        {
            get
            {
                return (DelegateCommand<MenuItemSelfUncheked<T>>) Command;
            }
        }
    }

    [DataContract(Namespace = "http://vendor.example", Name = "EnumMenuItemSelfOf{0}{1}")]
    public class EnumMenuItemSelf<T, U> : MenuItemSelfUncheked<T> where U : struct
    {
        [DataMember]
        public readonly U EnumValue;

        public EnumMenuItemSelf(string header, U enumValue, DelegateCommand<MenuItemSelfUncheked<T>> command, T parameter,
              bool isCheckable = true, bool isChecked = false, bool isOptional = false) : base(header, command, parameter, isCheckable,
                  isChecked, isOptional)
        {
            EnumValue = enumValue;
        }
    }

    [DataContract(Namespace = "http://vendor.example", Name = "MenuItemSelf{0}")]
    public class MenuItemSelf<T> : MenuItemSelfBase<T>
    {
        #region Constructor

        public MenuItemSelf(string header, DelegateCommand<MenuItemSelf<T>> command, T parameter,
               bool isCheckable = true, bool? isChecked = false, bool isOptional = false)
            : base(header, command, parameter, isCheckable, isChecked, isOptional)
        { }

        #endregion

        public override bool? IsChecked
        {
            get
            {
                return _isChecked;
            }

            // A value set from outside propagates both down to the children and up to the parent.
            set
            {
                SetIsChecked(value, true, true);
            }
        }

        #region Some logic

        /// <summary>
        /// TrySetIsChecked returns false for an unchanged value, which ends the recursion once a
        /// re-evaluated parent keeps its state. A null (indeterminate) value is not pushed down to
        /// the children.
        /// </summary>
        protected virtual void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (!TrySetIsChecked(value))
            {
                return;
            }

            if (updateChildren)
            {
                if (IsChecked.HasValue)
                {
                    foreach (MenuItemSelf<T> child in Childrens)
                    {
                        // Children are told not to update the parent, which stops every child from
                        // triggering a separate parent re-evaluation. Separator nulls are skipped.
                        if (child != null)
                        {
                            child.SetIsChecked(_isChecked, true, false);
                        }
                    }
                }
            }

            // The parent recomputes its own state from all of its children and carries on upward.
            // Parent must be a MenuItemSelf<T>, or the cast throws.
            if (updateParent && Parent != null)
            {
                ((MenuItemSelf<T>)Parent).VerifyCheckState();
            }

            RaisePropertyChanged(IsCheckedProperty);
        }

        protected virtual bool TrySetIsChecked(bool? value)
        {
            if (_isChecked == value)
            {
                return false;
            }

            _isChecked = value;
            return true;
        }

        /// <summary>
        /// Compares every non-separator child: if all are equal the parent takes that state, and
        /// any difference gives null. For example, true, true, false gives null, while true, true
        /// gives true. A parent with no real children also gets null. The result is applied upward
        /// only, never pushed back down.
        /// </summary>
        private void VerifyCheckState()
        {
            bool? state = null;
            bool first = true;
            
            for(int i = 0; i < Childrens.Count; i++)
            {
                if (Childrens[i] == null)
                {
                    continue;
                }

                var current = Childrens[i].IsChecked;

                if(first)
                {
                    state = current;
                    first = false;
                }
                else if (state != current)
                {
                    state = null;
                    break;
                }                
            }

            SetIsChecked(state, false, true);
        }

        #endregion

    }

    /// <summary>
    /// The filter node's menu builder reads Order to sort entries and PropertyName to name the
    /// property that a new filter targets.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example", Name = "PropertyMenuItemSelfOf{0}")]
    public class PropertyMenuItemSelf<T> : MenuItemSelfUncheked<T>
    {
        [DataMember]
        public readonly int Order; 

        [DataMember]
        public readonly string PropertyName;

        public PropertyMenuItemSelf(string propName, string header, int order, DelegateCommand<MenuItemSelfUncheked<T>> command, T parameter,
                       bool isCheckable = true, bool isChecked = false, bool isOptional = false) 
            : base(header, command, parameter, isCheckable, isChecked, isOptional)
        {
            Order = order;
            PropertyName = propName;
        }
    }
}
