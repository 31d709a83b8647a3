/*
 * A node in a filter tree that pairs a filter view model with the caption of the field it filters,
 * and turns its subtree into one LINQ predicate. A context menu built by reflection over T's
 * public properties drives the node. Choosing an entry runs FieldCommand, which sets the caption
 * and replaces FilterAction with a view model suited to the property's type, or with a combiner
 * for the Group entry. GetExpression then walks the node and its child nodes recursively, joining
 * child predicates with And or Or as each combiner selects. Subclasses can replace a node's
 * predicate through GetExpressionExtended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using TORBEVIA.ExpressionFilter.Properties;
using TORBEVIA.ExpressionFilter.WPF.ViewModels;
using LinqKit;
using Microsoft.Practices.Prism.Commands;
using NetHelpers;
using Controls.ViewModels;

namespace TORBEVIA.ExpressionFilter.WPF
{
    public class FilterNodeItem<T> : NodeItem
    {
        #region Temp types
        /// <summary>
        /// Kept for the comparisons in FieldCommandHandler, because TimeSpan and the Group type
        /// have no TypeCode of their own.
        /// </summary>
        Type _timeSpanType = typeof(TimeSpan);
        Type _combinerFilterType = typeof(CombinerFilter<T>);
        #endregion

        #region Serialized poperties        

        const string _fieldViewProp = "FieldView";
        internal const string FilterActionProp = "FilterAction";

        [DataMember(Name = _fieldViewProp)]
        string _fieldView;

        [DataMember(Name = FilterActionProp)]
        FilterBaseViewModel<T> _filterAction;

        #endregion

        #region Constructor

        /// <summary>
        /// Both arguments are required: a null filter or a null or empty caption throws
        /// ArgumentNullException. The fields are assigned inside the test, so they are already set
        /// when it throws.
        /// </summary>
        public FilterNodeItem(FilterBaseViewModel<T> filterAction, string fieldView, bool enabledContextMenuCommand = true)
        {
            if((_filterAction = filterAction) == null || String.IsNullOrEmpty(_fieldView = fieldView))
            {
                throw new ArgumentNullException();
            }

            _enabledContextMenuCommand = enabledContextMenuCommand;
        }

        #endregion

        #region Properties

        public string FieldView 
        {
            get
            {
                return _fieldView;
            }
            set
            {
                SetProperty(ref _fieldView, value, _fieldViewProp);
            }
        }

        public FilterBaseViewModel<T> FilterAction
        {
            get
            { 
                return _filterAction;
            }
            set
            {
                SetProperty(ref _filterAction, value, FilterActionProp);
            }
        }

        protected MenuItemSelfUncheked<Type> _rootFieldNode;
        /// <summary>
        /// Built once per node on first read, from typeof(T), and reused afterwards.
        /// </summary>
        public MenuItemSelfUncheked<Type> RootFieldNode
        {
            get
            {
                if(_rootFieldNode == null)
                {
                    _rootFieldNode = GetRootMenuItems(typeof(T), true);
                }
                return _rootFieldNode;
            }
        }

        /// <summary>
        /// The root entry is only a container, with no command and a null parameter, so
        /// FieldCommandHandler stops early for it. Its non-empty header exists because the menu
        /// item constructor rejects empty ones.
        /// </summary>
        protected virtual MenuItemSelfUncheked<Type> GetRootMenuItems(Type t, bool addGroup = true)
        {
            MenuItemSelfUncheked<Type> result = new MenuItemSelfUncheked<Type>("resultTypeMenuItem", null, null);
            if (addGroup)
            {
                // The Group entry carries typeof(CombinerFilter<T>) as its parameter, and that
                // parameter is how FieldCommandHandler recognises it without a property name.
                result.AddChildItem(new MenuItemSelfUncheked<Type>(Resources.Group, FieldCommand, typeof(CombinerFilter<T>)));
                result.AddSeparator();
            }

            List<PropertyMenuItemSelf<Type>> listResult = new List<PropertyMenuItemSelf<Type>>();            
            foreach(var prop in t.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                DisplayAttribute attr = (DisplayAttribute)prop.GetCustomAttributes(typeof(DisplayAttribute), false).FirstOrDefault();
                // Only properties whose DisplayAttribute enables AutoGenerateFilter are offered.
                // The display name becomes the header, so it must be non-empty or the item
                // constructor throws.
                if(attr != null && attr.AutoGenerateFilter)
                {
                    string name = attr.GetName();
                    int? order = attr.GetOrder();                                       

                    var propMenuItemSelf = new PropertyMenuItemSelf<Type>(prop.Name, name, order ?? 0, FieldCommand, prop.PropertyType);
                    listResult.Add(propMenuItemSelf);
                }
            }

            // Entries are sorted by Order, with a missing order counting as 0, and then by header.
            // For example, Name=2, Age unset and City=2 give Age, City, Name.
            foreach(var node in listResult.OrderBy(o => o.Order).ThenBy(o => o.Header))
            {
                result.AddChildItem(node);
            }            
            
            return result;
        }

        bool _enabledContextMenuCommand;
        public bool EnabledContextMenuCommand
        {
            get 
            {
                return _enabledContextMenuCommand;
            }
            set
            {
                // Raising CanExecuteChanged makes every entry bound to FieldCommand re-query
                // CanExecute. CanExecute returns this flag, so the whole menu is enabled or
                // disabled at once.
                if(SetProperty(ref _enabledContextMenuCommand, value))
                {
                    FieldCommand.RaiseCanExecuteChanged();
                }
            }
        }

        protected DelegateCommand<MenuItemSelfUncheked<Type>> _fieldCommand;
        public DelegateCommand<MenuItemSelfUncheked<Type>> FieldCommand
        {
            get
            {
                if(_fieldCommand == null)
                {
                    // Created lazily once and shared by every menu entry, including the entries
                    // built by GetRootMenuItems.
                    _fieldCommand = new DelegateCommand<MenuItemSelfUncheked<Type>>((a) =>
                    {
                        FieldCommandHandler(a);
                    }, (p) =>
                    {
                        return EnabledContextMenuCommand;
                    });
                }
                return _fieldCommand;
            }
        }

        protected virtual void FieldCommandHandler(MenuItemSelfUncheked<Type> a)
        {
            // The caption changes before any check, so even entries that create no filter still
            // rename the node.
            FieldView = a.Header;
            Type t;
            // A null parameter marks the root container entry, and nothing else changes.
            if ((t = a.Parameter) == null)
            {
                return;
            }

            // Type.GetTypeCode gives Object for TimeSpan, for nullable types such as DateTime? and
            // for the Group type, so these reach the default branch. An int-based enum property
            // reports Int32 and takes the integer branch.
            var tCode = Type.GetTypeCode(t);

            PropertyMenuItemSelf<Type> menuItemProperty;
            // Only property items and the Group entry get filters. Any other item stops here.
            if ((menuItemProperty = a as PropertyMenuItemSelf<Type>) == null && t != _combinerFilterType)
            {
                return;
            }

            // The Group entry has no property, so a combiner gets a null name.
            string propName = menuItemProperty != null ? menuItemProperty.PropertyName : null;

             switch (tCode)
            {
                case TypeCode.String:
                    {
                        TextFilterBase<T> filter = new TextFilterBase<T>(propName);
                        FilterAction = new TextFilterViewModel<T>(filter);
                        break;
                    }

                case TypeCode.Int32:
                    {
                        IntFilter<T> filter = new IntFilter<T>(propName);
                        FilterAction = new IntFilterViewModel<T>(filter);
                        break;
                    }

                case TypeCode.DateTime:
                    {
                        DateFilter<T> filter = new DateFilter<T>(propName);
                        FilterAction = new DateFilterViewModel<T>(filter);
                        break;
                    }

                // Any other property type, for example bool, long or int?, leaves the existing
                // FilterAction in place.
                default:
                    {
                        if(t == _timeSpanType)
                        {
                            TimeToDateFilter<T> filter = new TimeToDateFilter<T>(propName);
                            FilterAction = new TimeToDateFilterViewModel<T>(filter);                            
                        }
                        else if(t == _combinerFilterType)
                        {
                            FilterAction = new CombinerFilterViewModel<T>();
                        }
                        break;
                    }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the node has no filter or its filter has no QueryExpression yet, so
        /// callers must handle a missing predicate. A non-combiner filter returns its own
        /// predicate; recursion happens only below combiner nodes.
        /// </summary>
        public Expression<Func<T, bool>> GetExpression(FilterNodeItem<T> currentNode)
        {
            var filterBaseViewModel = currentNode.FilterAction;
            if (filterBaseViewModel == null) { return null; }
            var modelT = filterBaseViewModel.ModelT;
            if (modelT == null) { return null; }
            
            Expression<Func<T, bool>> result;
            if ((result = modelT.QueryExpression) == null) { return null; }
            // A non-null result from the subclass hook is returned as is. It replaces both the
            // node's own predicate and any walk over its children.
            Expression<Func<T, bool>> extendedResult; if ((extendedResult = GetExpressionExtended(modelT, result)) != null) { return extendedResult; }            

            if(!(modelT is CombinerFilter<T>)) { return result; }

            // A combiner without children produces no predicate.
            int count = currentNode.Items.Count;
            if(count == 0) { return null; }
            var combinerFilterT = (CombinerFilter<T>) modelT;
            var combinerFilter = combinerFilterT.SelectedItem.Value;
            for(int i = 0; i < count; i++)
            {
                // Every child must be a FilterNodeItem<T>; any other NodeItem makes this cast
                // throw.
                var child = (FilterNodeItem<T>)currentNode.Items[i];

                var nextNode = GetExpression(child);
                if(nextNode != null)
                {
                    // The first child's predicate seeds the result and later predicates are joined
                    // to it, so three children under Or give A.Or(B).Or(C). An operator other than
                    // And or Or leaves the later children out.
                    if(i == 0) { result = nextNode; }
                    else
                    {
                        switch (combinerFilter)
                        {
                            case CombinerFilterEnum.And:
                                {
                                    result = result.And(nextNode);
                                    break;
                                }

                            case CombinerFilterEnum.Or:
                                {
                                    result = result.Or(nextNode);
                                    break;
                                }

                            default:
                                {
                                    break;
                                }
                        }
                    }                    
                }
            }
            // LinqKit's And and Or join predicates through invocation expressions, and Expand
            // inlines them so that query providers unable to translate Invoke still accept the
            // result. With a single child nothing was joined, so no expansion is needed.
            if (count > 1) { result = result.Expand(); }
            return result;
        }

        /// <summary>
        /// A hook for subclasses. The default returns null, which keeps the standard predicate and
        /// child walk.
        /// </summary>
        protected virtual Expression<Func<T, bool>> GetExpressionExtended(FilterBase<T> currentFilterBase, Expression<Func<T, bool>> currentExpression)
        {
            return null;
        }

        #endregion
    }
}
