/*
 * Builds a tree of query filters over T. Each node holds a FilterBase<T> and a display label, and
 * group nodes combine the nodes below them. A context-menu command, built from T's described
 * public properties, lets the user pick a field; this sets the label and replaces the node's
 * filter with one suited to the property's type. Both replacing the filter and editing it in place
 * end in UpdateParentState. GetExpression walks a node and its children recursively: it lets the
 * subclass hook answer first, and otherwise joins the child expressions with And or Or.
 */
using Solrovan.Practices.Prism.Extender.ICSharpCodeTreeView;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using MdbHistoryBrowser.Helpers;
using MdbHistoryBrowser.Models;
using MdbHistoryBrowser.Properties;
using MdbHistoryBrowser.ViewModels.Filters;
using LinqKit;
using NetHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MdbHistoryBrowser.Views;
using System.Data.Entity;
using Solrovan.Sys;
using System.Runtime.Serialization;
using System.Reflection;
using IdDesc = System.Collections.Generic.KeyValuePair<int, string>;
using System.ComponentModel;
using CombinerFilterEnum = TORBEVIA.ExpressionFilter.CombinerFilterEnum;

namespace MdbHistoryBrowser.ViewModels
{
    /// <summary>
    /// IsReference = true makes the serializer keep object identity, so a node reachable twice is
    /// written once and read back as one shared instance.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example", IsReference = true)]
    public abstract class FilterTreeNodeBase<T> : SharpTreeNodeWithState
    {
        /// <summary>
        /// Cached so FieldCommandHandler can compare a menu item's Type parameter by reference.
        /// </summary>
        private Type _timeSpanType = typeof(TimeSpan);

        private Type _combinerFilterType = typeof(CombinerFilter<T>);

        /// <summary>
        /// A null filter or a null or empty label throws before the node can be used. The backing
        /// field is assigned directly instead of through the setter, so the PropertyChanged handler
        /// is attached here by hand.
        /// </summary>
        protected FilterTreeNodeBase(FilterBase<T> filterAction, string fieldView, bool enabledContextMenuCommand = true)
        {
            if ((_filterAction = filterAction) == null)
            {
                throw new ArgumentNullException("Filter Action can not be a null");
            }
            _filterAction.PropertyChanged += FilterActionPCH;
            if (string.IsNullOrEmpty(_fieldView = fieldView))
            {
                throw new ArgumentException("Field View can not be a null or empty");
            }
            _enabledContextMenuCommand = enabledContextMenuCommand;
            IsExpanded = true;
        }

        #region FieldView

        /// <summary>
        /// Вставить в UpdateParentState если имя изменилось
        /// </summary>
        private const string _fieldViewProp = "FieldView";

        [DataMember(Name = "FieldView")]
        private string _fieldView;

        /// <summary>
        /// Вставить в UpdateParentState если имя изменилось
        /// </summary>
        public string FieldView
        {
            get
            {
                return _fieldView;
            }
            set
            {
                if (_fieldView != value)
                {
                    _fieldView = value;
                    RaisePropertyChanged(_fieldViewProp);
                }
            }
        }

        protected MenuItemSelf<Type> _rootFieldNode;

        /// <summary>
        /// Built from typeof(T) on first read and then cached for later reads.
        /// </summary>
        public virtual MenuItemSelf<Type> RootFieldNode
        {
            get
            {
                if (_rootFieldNode == null)
                {
                    _rootFieldNode = GetRootMenuItems(typeof(T));
                }
                return _rootFieldNode;
            }
        }

        /// <summary>
        /// The root item has no header and only holds children. With addGroup set, a Group entry
        /// that carries typeof(CombinerFilter&lt;T&gt;) comes first, followed by a separator, and
        /// then one item per described public instance property.
        /// </summary>
        protected MenuItemSelf<Type> GetRootMenuItems(Type t, bool addGroup = true)
        {
            var result = new MenuItemSelf<System.Type>(null);
            if (addGroup)
            {
                result.AddChildItem(new MenuItemSelf<System.Type>(Properties.Resources.Group, FieldCommand, typeof(CombinerFilter<T>)));
                result.AddSeparator();
            }
            var list = new List<PropertyMenuItemSelf<System.Type>>();
            var properties = t.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo p in properties)
            {
                var order = 0;
                var desc = string.Empty;
                // DescriptionExtendedAttribute supplies both order and description; a
                // DescriptionAttribute on the same property then overrides only the description,
                // and the order stays as it was.
                var extended_attrib = p.GetCustomAttributes(typeof(DescriptionExtendedAttribute), false).SingleOrDefault() as DescriptionExtendedAttribute;
                if (extended_attrib != null)
                {
                    order = extended_attrib.Order;
                    desc = extended_attrib.Description;
                }
                var attrib = p.GetCustomAttributes(typeof(DescriptionAttribute), false).SingleOrDefault() as DescriptionAttribute;
                if (attrib != null)
                {
                    desc = attrib.Description;
                }
                // A property with no description from either attribute is logged as a warning and
                // left out of the menu.
                if (string.IsNullOrEmpty(desc))
                {
                    DebugLog.DoDbgLog("MdbHistoryBrowser", "GetRootMenuItems", string.Format("{0}: Description of property can not be a null or empty", "MdbHistoryBrowser"), EVT_LOG_TYPE.DL_WARN);
                    continue;
                }
                var menuItem=new PropertyMenuItemSelf<System.Type>(p.Name, desc, order, FieldCommand, p.PropertyType);
                list.Add(menuItem);
            }
            // Sorting is by Order, then by Header. For example, items with order/header 2/B, 1/C
            // and 1/A come out as A, C, B.
            foreach (var property in list.OrderBy(o => o.Order).ThenBy(o => o.Header))
            {
                result.AddChildItem(property);
            }
            return result;
        }

        #endregion

        #region FilterAction

        internal const string FilterActionProp = "FilterAction";

        private FilterBase<T> _filterAction;

        [DataMember(Name = "FilterAction")]
        public FilterBase<T> FilterAction
        {
            get
            {
                return _filterAction;
            }
            // Moving the subscription means only the current filter notifies this node. The setter
            // does not call UpdateParentState; FieldCommandHandler does that after it assigns a
            // new filter.
            set
            {
                if (_filterAction == value)
                    return;

                if (_filterAction != null)
                    _filterAction.PropertyChanged -= FilterActionPCH;
                
                _filterAction = value;

                if (_filterAction != null)
                    _filterAction.PropertyChanged += FilterActionPCH;

                RaisePropertyChanged(FilterActionProp);
            }
        }

        /// <summary>
        /// Any property change on the current filter is passed on through UpdateParentState.
        /// </summary>
        private void FilterActionPCH(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateParentState();
        }

        #endregion

        #region EnabledContextMenuCommand

        [DataMember]
        private bool _enabledContextMenuCommand;

        /// <summary>
        /// Определяет выдавать ли контекстное меню при нажатии правой кнопки мыши по элементу
        /// </summary>
        public bool EnabledContextMenuCommand
        {
            get
            {
                return _enabledContextMenuCommand;
            }
            // The command's can-execute reads this flag, so the command has to be told to re-query
            // whenever the flag changes.
            set
            {
                if (_enabledContextMenuCommand != value)
                {
                    _enabledContextMenuCommand = value;
                    FieldCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #endregion

        #region FieldCommand

        protected DelegateCommand<MenuItemSelf<System.Type>> _fieldCommand;
        public virtual DelegateCommand<MenuItemSelf<System.Type>> FieldCommand
        {
            get
            {
                if (_fieldCommand == null)
                {
                    // Created lazily and then reused. Execute forwards the clicked menu item to
                    // FieldCommandHandler.
                    _fieldCommand = new DelegateCommand<MenuItemSelf<Type>>(
                        (a) =>
                        {
                            FieldCommandHandler(a);

                        },
                         p =>
                         {
                             return EnabledContextMenuCommand;
                         });
                }
                return _fieldCommand;
            }
        }

        /// <summary>
        /// The clicked item's header becomes the label even when no new filter is built.
        /// </summary>
        protected void FieldCommandHandler(MenuItemSelf<Type> a)
        {
            FieldView = a.Header;
            var parameter = a.Parameter;
            if (parameter == null)
            {
                return;
            }
            // Type.GetTypeCode returns Object for types without a primitive code, such as
            // TimeSpan, CombinerFilter<T> and nullable types.
            TypeCode code = Type.GetTypeCode(parameter);
            var propItem = a as PropertyMenuItemSelf<Type>;
            // Only property items carry a property name. Any other item but the Group entry only
            // changes the header.
            if (propItem == null && parameter != _combinerFilterType)
            {
                return;
            }
            var propertyName = propItem != null ? propItem.PropertyName : null;
            // A string property gets a text filter, Int32 gets an int filter, and DateTime gets a
            // date filter bound to this node. Any type without a case here, including nullable
            // ones, leaves the current FilterAction in place, yet UpdateParentState still runs.
            switch (code)
            {
                case TypeCode.String:
                    FilterAction = new TextFilterBase<T>(propertyName, true, null);
                    break;
                case TypeCode.Int32:
                    FilterAction = new IntFilter<T>(propertyName, null);
                    break;
                case TypeCode.DateTime:
                    FilterAction = new DateFilter<T>(propertyName, this);
                    break;
                default:
                    if (parameter == _timeSpanType)
                    {
                        FilterAction = new TimeToDateFilter<T>(propertyName, this);
                    }
                    else if (parameter == _combinerFilterType)
                    {
                        // The Group item reaches this branch with a null property name.
                        FilterAction = new CombinerFilter<T>();
                    }
                    break;
            }
            UpdateParentState();
        }

        #endregion

        #region GetExpression
        /// <summary>
        /// Создает выражение по данным из дочерних элементов
        /// </summary>
        public Expression<Func<T, bool>> GetExpression()
        {
            return GetExpression(this);
        }

        /// <summary>
        /// Recursive. A null filter or a null QueryExpression gives null, which parent combiners
        /// skip.
        /// </summary>
        protected Expression<Func<T, bool>> GetExpression(FilterTreeNodeBase<T> currentNode)
        {
            var currFilterAction = currentNode.FilterAction;
            if (currFilterAction == null)
            {
                return null;
            }
            var currExpression = currFilterAction.QueryExpression;
            if (currExpression == null)
            {
                return null;
            }
            // A non-null result from the subclass hook wins outright, before any child combining
            // takes place.
            var extended = GetExpressionExtended(currFilterAction, currExpression);
            if (extended != null)
            {
                return extended;
            }
            if (!(currFilterAction is CombinerFilter<T>))
            {
                return currExpression;
            }
            // A combiner with no children gives null, even though its own QueryExpression is not
            // null.
            var nodeCount = currentNode.Children.Count;
            if (nodeCount == 0)
            {
                return null;
            }
            CombinerFilter<T> combinerFilter = (CombinerFilter<T>)currFilterAction;
            // The combine mode is read once before the loop and used for every child.
            CombinerFilterEnum combinerFilterType = combinerFilter.SelectedItem.Value;
            for (int i = 0; i < nodeCount; i++)
            {
                // Every child must be a FilterTreeNodeBase<T>, or this cast throws.
                FilterTreeNodeBase<T> childrenNode = (FilterTreeNodeBase<T>)currentNode.Children[i];
                if (childrenNode.FilterAction != null)
                {
                    var expRes = GetExpression(childrenNode);
                    if (expRes != null)
                    {
                        // The first child's expression replaces the seed. If the first child gives
                        // null, the combiner's own QueryExpression stays as the seed and later
                        // children are joined to it. With Or and children A, B, C, the result is
                        // ((A Or B) Or C).
                        if (i == 0)
                        {
                            currExpression = expRes;
                            continue;
                        }
                        // Any combine value other than And or Or leaves that child out.
                        switch (combinerFilterType)
                        {
                            case CombinerFilterEnum.And:
                                currExpression = currExpression.And(expRes);
                                continue;
                            case CombinerFilterEnum.Or:
                                currExpression = currExpression.Or(expRes);
                                continue;
                        }
                    }
                }
            }
            // Expand inlines the invocation nodes that LinqKit's And/Or create, so a LINQ provider
            // such as Entity Framework can translate the tree. The count includes children whose
            // result was null.
            if (nodeCount > 1)
            {
                currExpression = currExpression.Expand();
            }

            return currExpression;
        }

        /// <summary>
        /// Returning null falls back to the default handling: the node's own expression, or its
        /// children combined.
        /// </summary>
        protected abstract Expression<Func<T, bool>> GetExpressionExtended(FilterBase<T> currentFilterBase, Expression<Func<T, bool>> currentExpression);

        #endregion
    }
}
