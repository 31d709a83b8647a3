/*
 * Builds the field-picker menu for a filter-tree node over PH_HISTORY rows, turns the picked menu
 * item into a concrete filter, and translates that filter into a LINQ predicate over the history
 * entity set. The menu has the base root items, a "Properties" branch with one entry per
 * FilteredProperties value, and an "Attributes" branch with one string entry per provider
 * attribute name plus one integer entry. Picking an entry runs FieldCommand, which sets FieldView,
 * clears Children and assigns FilterAction; types it does not handle go on to FieldCommandHandler.
 * GetExpressionExtended then reads the filter's Mark and wraps the inner predicate in a sub-query
 * over rows that share the current row's GroupID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using Solrovan;
using Solrovan.Helpers;
using MdbHistoryBrowser.Models;
using MdbHistoryBrowser.ViewModels.Filters;
using Microsoft.Practices.Prism.Commands;
using MdbHistoryBrowser.Properties;
using CombinerFilterEnum = TORBEVIA.ExpressionFilter.CombinerFilterEnum;

namespace MdbHistoryBrowser.ViewModels
{
    /// <summary>
    /// IsReference = true makes the serializer keep object identity, so a node reached twice in the
    /// graph is written once and referenced after that.
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru", IsReference = true)]
    internal class FilterTreeNode : FilterTreeNodeBase<PH_HISTORY>
    {
        #region Constructor

        public FilterTreeNode(FilterBase<PH_HISTORY> filterBase, string fieldView, bool enabledContextMenuCommand = true)
            :base(filterBase, fieldView, enabledContextMenuCommand)
        {
        }
        /// <summary>
        /// Creates a group node: an And combiner labelled with the Group resource string.
        /// </summary>
        public FilterTreeNode(bool enabledContextMenuCommand = true)
            : this(new CombinerFilter<PH_HISTORY>(CombinerFilterEnum.And), Resources.Group, enabledContextMenuCommand)
        {
        }
        #endregion


        #region Properties
        /// <summary>
        /// Built on first read and cached in _rootFieldNode, so later reads return the same menu
        /// tree, with the group entry included.
        /// </summary>
        public override MenuItemSelf<Type> RootFieldNode
        {
            get
            {
                if (_rootFieldNode == null)
                {
                    _rootFieldNode = GetRootFieldNodeExtended(true);
                }
                return _rootFieldNode;
            }
        }
        #endregion

        #region Implementation of IFilterNode

        /// <summary>
        /// addGroup is passed on to GetRootMenuItems; the Properties and Attributes branches are
        /// then appended after the base items, in that order.
        /// </summary>
        internal MenuItemSelf<Type> GetRootFieldNodeExtended(bool addGroup)
        {
            MenuItemSelf<Type> root = GetRootMenuItems(typeof(IPH_HISTORY), addGroup);


            #region "Properties"
            MenuItemSelf<Type> nodeProps = new MenuItemSelf<Type>(Resources.Properties);
            Type typeProp = typeof(FilteredProperties);
            // Entries follow the enum's declaration order, and a separator is inserted just before
            // NameValue so that entry stands apart from the ones above it.
            foreach (FilteredProperties val in Enum.GetValues(typeProp))
            {
                var name = EnumDescription.GetDescription(val);
                var node = new EnumMenuItemSelf<Type, FilteredProperties>(name, val, FieldCommand, typeProp);
                if (val == FilteredProperties.NameValue)
                {
                    nodeProps.AddSeparator();
                }
                nodeProps.AddChildItem(node);
            }

            root.AddChildItem(nodeProps); 
            #endregion

            // Each provider attribute name becomes its own String entry; with an empty array the
            // Attributes branch holds only the separator and the Integer entry.
            string[] attrNames = PH_History_Provider.Attributes;
            {
                MenuItemSelf<Type> nodeAttrs = new MenuItemSelf<Type>(Resources.Attributes);
                Type typeAttr = typeof(FilteredAttributes);
                var typeAttrString = typeof (FilteredAttributes);
                foreach (var sAttr in attrNames)
                {
                    // The attribute name is the entry's header, and FieldCommand later copies that
                    // header into ExtendedParams so the expression builder knows which attribute
                    // to match.
                    nodeAttrs.AddChildItem(new EnumMenuItemSelf<Type, FilteredAttributes>(sAttr, FilteredAttributes.String, FieldCommand, typeAttrString));
                }
                {
                    nodeAttrs.AddSeparator();
                    nodeAttrs.AddChildItem(new EnumMenuItemSelf<Type, FilteredAttributes>(EnumDescription.GetDescription(FilteredAttributes.Integer), FilteredAttributes.Integer, FieldCommand, typeAttr));
                }
                root.AddChildItem(nodeAttrs);
            }
                

            return root;
        }


        /// <summary>
        /// Created once and cached; the second lambda is CanExecute, so the menu commands are
        /// enabled only while EnabledContextMenuCommand is true.
        /// </summary>
        public override DelegateCommand<MenuItemSelf<Type>> FieldCommand
        {
            get
            {
                return _fieldCommand ??
                    (_fieldCommand =
                    new DelegateCommand<MenuItemSelf<Type>>(a =>
                    {
                        #region FieldType check

                        var propType = a.Parameter;
                        // A null Parameter returns before the try block, so FieldView, Children
                        // and the parent state are all left untouched.
                        if (propType == null)
                        {
                            return;
                        }
                        var propCode = System.Type.GetTypeCode(propType); 
                        #endregion

                        FieldView = a.Header;
                        // Clearing first removes any Name/Value child nodes left by a previous
                        // NameValue choice before the new filter is set.
                        Children.Clear();
                        try
                        {
                            // Filter by property
                            var pItem = a as EnumMenuItemSelf<Type, FilteredProperties>;
                            if (pItem != null)
                            {
                                switch (pItem.EnumValue)
                                {
                                    case FilteredProperties.Type:
                                        // The Type property gets a combo box over MediaType values
                                        // applied to the Value column, with the enum value as its
                                        // Mark.
                                        FilterAction = new ComboBoxFilter<PH_HISTORY, Solrovan.MediaType>("Value", pItem.EnumValue);
                                        break;
                                    case FilteredProperties.NameValue:
                                        var nameFilter = new NameValueFilter(pItem.EnumValue);
                                        FilterAction = nameFilter;
                                        // The NameValue filter exposes its two parts as child
                                        // nodes, so they show up under this node in the tree.
                                        Children.Add(nameFilter.NameNode);
                                        Children.Add(nameFilter.ValueNode);
                                        break;
                                    default:
                                        // Every other property gets a text filter on Value; its
                                        // Mark is the enum value, which GetExpressionExtended
                                        // turns into a required row Name.
                                        FilterAction = new TextFilterBase<PH_HISTORY>("Value", true, pItem.EnumValue);
                                        break;
                                }
                                return;
                            }

                            // Filter by attributes
                            var attrItem = a as EnumMenuItemSelf<Type, FilteredAttributes>;
                            if (attrItem != null)
                            {
                                switch (attrItem.EnumValue)
                                {
                                    case FilteredAttributes.Integer:
                                        FilterAction = new NullableIntFilter<PH_HISTORY>("AttrVal_ID", attrItem.EnumValue);
                                        break;
                                    case FilteredAttributes.String:
                                        // A string attribute gets a text filter whose
                                        // ExtendedParams holds the attribute name, for example
                                        // "Color", which GetExpressionExtended casts back to
                                        // string.
                                        FilterAction = new TextFilterWithData<PH_HISTORY>("Name", a.Header, true, attrItem.EnumValue) { ExtendedParams = attrItem.Header };
                                        break;
                                    default:
                                        // This exception still passes through the finally block,
                                        // so UpdateParentState runs before it propagates.
                                        throw new NotSupportedException();
                                }
                                return;
                            }

                            var propItem = a as PropertyMenuItemSelf<Type>;
                            // Only property items and the Group entry reach FieldCommandHandler; a
                            // Byte or UserName/HostName property is handled here and returns early,
                            // other property types fall through to the generic handler.
                            if (propItem == null && propType != typeof(CombinerFilter<PH_HISTORY>)) return;
                            // Of Byte properties only OP_Code is handled; any other Byte property
                            // throws after the parent state is updated.
                            if (propCode == TypeCode.Byte)
                            {
                                switch (propItem.PropertyName)
                                {
                                    case "OP_Code":
                                        FilterAction = new ComboboxFilter4Action();
                                        break;
                                    default:
                                        throw new NotImplementedException();
                                }

                                return;
                            }

                            if (propCode == TypeCode.String)
                            {
                                switch (propItem.PropertyName)
                                {
                                    case "UserName":
                                    case "HostName":
                                        // Returning here still runs the finally block, so only
                                        // other string properties go on to FieldCommandHandler.
                                        FilterAction = new TextFilterWithData<PH_HISTORY>(propItem.PropertyName, propItem.PropertyName, true);
                                        return;
                                    default:
                                        break;
                                }
                            }
                        }
                        finally
                        {
                            // Runs on every exit from the try block, whether by return, by
                            // exception or by falling through.
                            UpdateParentState();
                        }
                        // Reached only by the group entry, by property types other than Byte, and
                        // by string properties other than UserName and HostName; by then
                        // UpdateParentState has already run.
                        FieldCommandHandler(a);
                    },
                    p => EnabledContextMenuCommand));
            }
        }

        /// <summary>
        /// Returns null when the filter has no Mark, or when the Mark is neither a
        /// FilteredProperties nor a FilteredAttributes value, so the caller's expression is not
        /// extended.
        /// </summary>
        protected override Expression<Func<PH_HISTORY, bool>> GetExpressionExtended(FilterBase<PH_HISTORY> currentFilterBase, Expression<Func<PH_HISTORY, bool>> currentExpression)
        {
            Expression<Func<PH_HISTORY, bool>> expr = null;
            if (currentFilterBase.Mark == null)
            {
                return expr;
            }

            var connection = PH_History_Provider._entityConnection;
            lock (connection) // For the MDB table_adapters 'database is locked'
            {
                Entities phEntities = PH_History_Provider.KeyEntities;

                // The as-cast to a nullable enum yields null unless Mark is a boxed
                // FilteredProperties value.
                var propFilter = currentFilterBase.Mark as FilteredProperties?;
                if (propFilter != null)
                {
                    #region "Properties" filter
                    switch (propFilter)
                    {
                        case FilteredProperties.NameValue:
                            {
                                // A row matches when any row in its group, itself included,
                                // satisfies the NameValue filter's own predicate.
                                Expression<Func<PH_HISTORY, bool>> groupFilter =
                                    o =>
                                        phEntities.PH_HISTORY.Where(child => child.GroupID == o.GroupID).Any(currentExpression);
                                return groupFilter;
                            }
                        default:
                            // ToString gives the enum member name; for example Mark
                            // FilteredProperties.Type gives "Type", so a row matches when some row
                            // in its group is named "Type" and satisfies currentExpression.
                            string propName = currentFilterBase.Mark.ToString();
                            Expression<Func<PH_HISTORY, bool>> groupFilter2 =
                                o =>
                                    phEntities.PH_HISTORY.Where(a => a.GroupID == o.GroupID).Where(a => a.Name == propName).Any(currentExpression);
                            return groupFilter2;
                    }
                    #endregion
                }
                var attrbFilter = currentFilterBase.Mark as FilteredAttributes?;
                if (attrbFilter != null)
                {
                    #region "Attributes" filter
                    switch (attrbFilter)
                    {
                        case FilteredAttributes.Integer:
                            // An Integer attribute matches when any row in the group satisfies the
                            // AttrVal_ID predicate.
                            Expression<Func<PH_HISTORY, bool>> groupFilter =
                                    o =>
                                        phEntities.PH_HISTORY.Where(a => a.GroupID == o.GroupID).Any(currentExpression);
                            return groupFilter;
                        case FilteredAttributes.String:
                            // Rebuilds the predicate against ATTRIB_VALS: the method call in the
                            // body, such as o.Name.Contains("x"), is re-targeted to the same-named
                            // property of an ATTRIB_VALS parameter, with the same method and
                            // arguments.
                            var param = System.Linq.Expressions.Expression.Parameter(typeof(ATTRIB_VALS), "o");
                            var propExpr = System.Linq.Expressions.Expression.Property(param, currentFilterBase.PropertyName);
                            var body = currentExpression.Body;
                            // A negated call arrives as a Not around the call, so the Not is
                            // rebuilt around the new call; bodies of any other shape are used as
                            // they are.
                            if (body is UnaryExpression)
                            {
                                var unary = (UnaryExpression)body;
                                var method = (MethodCallExpression)unary.Operand;
                                body = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.Call(propExpr, method.Method, method.Arguments));
                            }
                            else if (body is MethodCallExpression)
                            {
                                var method = (MethodCallExpression)body;
                                body = System.Linq.Expressions.Expression.Call(propExpr, method.Method, method.Arguments);
                            }
                            Expression<Func<ATTRIB_VALS, bool>> exprVals = System.Linq.Expressions.Expression.Lambda<Func<ATTRIB_VALS, bool>>(body, param);
                            // The cast requires a TextFilterBase, which FieldCommand creates for
                            // String attributes together with the attribute name in
                            // ExtendedParams.
                            var txtFilter = (TextFilterBase<PH_HISTORY>)currentFilterBase;
                            string attribName = (string)txtFilter.ExtendedParams;
                            // Selects the ids of values that belong to attributes with this name
                            // and pass the rebuilt predicate.
                            IQueryable<int> attrValIDs =
                                (from oSel in phEntities.ATTRIBS
                                 where oSel.Name == attribName
                                 join iSel in phEntities.ATTRIB_VALS on oSel.id equals iSel.attr_id
                                 select iSel).Where(exprVals).
                                 Select(o => o.id);
                            // A row matches when some row in its group has an AttrVal_ID, checked
                            // with HasValue before reading Value, that is among those ids.
                            Expression<Func<PH_HISTORY, bool>> groupFilter5 =
                                    o =>
                                        phEntities.PH_HISTORY.Where(a => a.GroupID == o.GroupID).Where(a => a.AttrVal_ID.HasValue).Any(a => attrValIDs.Contains(a.AttrVal_ID.Value));
                            return groupFilter5;
                        default:
                            throw new NotImplementedException();
                    }
                    #endregion
                }
            }
            return expr;
        }
        #endregion
    }
}
