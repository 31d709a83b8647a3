/*
 * Defines equality filters driven by a combo box. The base class fixes the operation menu to Equal
 * plus a Not toggle. The generic filter compares an entity property with the chosen value. Combo
 * box items come from a supplied dictionary or, for an enum U, from its members and their
 * descriptions. QueryExpression turns the selection into a lambda over the base's parameter and
 * member expressions, negated when Not is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Solrovan.Helpers;
using TORBEVIA.ExpressionFilter;

namespace MdbHistoryBrowser.ViewModels.Filters
{
    [DataContract(Namespace = "http://solrovan.ru", Name = "ComboBoxFilterBaseOf{0}")]
    public abstract class ComboBoxFilterBase<T> : FilterBase<ComboBoxFilterEnum?, T>
    {

        /// <summary>
        /// Equal is the default operation, and Not is passed as both optional and separator, so it
        /// becomes a toggle followed by a separator in the menu.
        /// </summary>
        protected ComboBoxFilterBase(string propName, bool canDelete = true, Enum mark = null)
            : base(ComboBoxFilterEnum.Equal, propName, new ComboBoxFilterEnum?[] { ComboBoxFilterEnum.Not }, canDelete, mark) { }

        /// <summary>
        /// Data contract deserialization skips constructors and _rootNode is not a data member, so
        /// the menu is rebuilt here from the restored SelectedItem with the same Not optional and
        /// separator.
        /// </summary>
        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext context)
        {
            _rootNode = GetRootNode(SelectedItem
                                    , new ComboBoxFilterEnum?[] { ComboBoxFilterEnum.Not }
                                    , new ComboBoxFilterEnum?[] { ComboBoxFilterEnum.Not });
        }

        protected override void OptionalHandler(MenuItemSelf<ComboBoxFilterEnum?> param)
        {
            if (param == null || param.Parameter == null)
                return;

            switch (param.Parameter.Value)
            {
                case ComboBoxFilterEnum.Not:
                    this.Not = param.IsChecked;
                    break;
                // Not is the only optional item this menu creates, and any other value throws
                // ArgumentException.
                default:
                    throw new ArgumentException();
            }
        }
    }

    [DataContract(Namespace = "http://solrovan.ru", Name = "ComboBoxFilterOf{0}{1}")]
    /// <summary> U - зн-ие из комбобокса </summary>
    public class ComboBoxFilter<T, U> : ComboBoxFilterBase<T>
    {
        const string _selectedValueProp = "SelectedValue";
        [DataMember(Name = _selectedValueProp)]
        U _selectedValue;

        Dictionary<U, string> _items;

        public ComboBoxFilter(string propName, Dictionary<U, string> items, bool canDelete, Enum mark = null)
            : base(propName, canDelete, mark)
        {
            _items = items;
        }

        /// <summary>
        /// Without an items dictionary the list is built from U's enum members, so a non-enum U is
        /// rejected here.
        /// </summary>
        public ComboBoxFilter(string propName, Enum mark = null)
            : base(propName, true, mark)
        {
            if (!typeof(U).IsEnum)
                throw new ArgumentException("U must be enum type");
        }


        public U SelectedValue
        {
            get { return _selectedValue; }
            set { this.SetProperty(ref _selectedValue, value, _selectedValueProp); }
        }

        public Dictionary<U, string> Items
        {
            get
            {
                if (_items != null)
                    return _items;

                // The list is built once and cached, and a non-enum U leaves it empty.
                _items = new Dictionary<U, string>();

                Type type = typeof(U);
                if (!type.IsEnum)
                    return _items;

                // Each enum value maps to its description and is sorted by that text before
                // insertion. Enum members that share a value would make ToDictionary throw on the
                // duplicate key.
                var comboboxitems = Enum.GetValues(typeof(U))
                                        .Cast<U>()
                                        .ToDictionary(o => o,
                                                      o => EnumDescription.GetDescription((Enum) Enum.ToObject(typeof(U), o)))
                                        .OrderBy(o => o.Value).ToArray();
                foreach (var comboboxitem in comboboxitems)
                    _items[comboboxitem.Key] = comboboxitem.Value;

                return _items;
            }
            set { this.SetProperty(ref _items, value, () => Items); }
        }

        public override Expression<Func<T, bool>> QueryExpression
        {
            get
            {
                if (SelectedItem == null)
                    return null;

                // Enum values are compared as the decimal string of their integer value, so a
                // member with value 3 becomes the constant "3". Other types are used as they are.
                var sv = (object)SelectedValue;
                if (typeof(U).IsEnum)
                {
                    sv = ((int)Enum.ToObject(typeof(U), SelectedValue)).ToString();
                }

                ConstantExpression rightSide = Expression.Constant(sv);
                BinaryExpression leftRightSidesCompare = null;
                switch (SelectedItem.Value)
                {
                    case ComboBoxFilterEnum.Equal:
                        leftRightSidesCompare = Expression.Equal(MemberExp, rightSide);
                        break;
                    // Equal is the only supported operation, and any other selection throws
                    // NotSupportedException.
                    default:
                        throw new NotSupportedException();
                }

                Expression body = Not ? Expression.Not(leftRightSidesCompare) : (Expression)leftRightSidesCompare;
                return Expression.Lambda<Func<T, bool>>(body, ParameterExp);

            }
        }
    }
}
