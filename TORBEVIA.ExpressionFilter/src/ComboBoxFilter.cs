/*
 * Matches one property of T against a single value picked from a list of choices of type U. The
 * list comes from the caller's dictionary or, when U is an enum, is built lazily from the enum's
 * values and descriptions. QueryExpression reads SelectedValue and turns an enum into the text of
 * its integer value. It then compares that with the property for equality, negated when Not is
 * set.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NetHelpers;

namespace TORBEVIA.ExpressionFilter
{
    [DataContract(Namespace = "http://solrovan.ru", Name = "ComboBoxFilterOf{0}{1}")]
    public class ComboBoxFilter<T, U> : ComboBoxFilter<T>
    {
        public U SelectedValue;

        private Dictionary<U, string> _items;

        public ComboBoxFilter(string propName, Dictionary<U, string> items, bool canDelete, Enum mark = null) :
            base(propName, canDelete, mark)
        {
            _items = items;
        }

        /// <summary>
        /// Without a dictionary, Items has to be built from the enum, so U is checked here and a
        /// non-enum type throws ArgumentException.
        /// </summary>
        public ComboBoxFilter(string propName, Enum mark = null) :
            base(propName, true, mark)
        {
            if (!typeof(U).IsEnum)
                throw new ArgumentException("U must be enum type");
        }

        public Dictionary<U, string> Items
        {
            get
            {
                if (_items != null)
                    return _items;
                else
                    _items = new Dictionary<U, string>();

                Type type = typeof(U);
                if (!type.IsEnum)
                    return _items;

                // Pairs each enum value with its GetDescription text and sorts by that text before
                // copying into _items. A dictionary given to the first constructor skips this, and
                // a null one with a non-enum U leaves Items empty.
                var items = (from U o in Enum.GetValues(typeof(U))
                             let enumItem = (Enum)Enum.ToObject(typeof(U), o)
                             let itemName = enumItem.GetDescription()
                             select new { Key = o, Value = itemName })
                            .ToDictionary(o => o.Key, o => o.Value).OrderBy(o => o.Value).ToArray();

                foreach (var item in items)
                    _items[item.Key] = item.Value;

                return _items;
            }
            set { _items = value; }
        }

        public override Expression<Func<T, bool>> QueryExpression
        {
            get
            {
                if (SelectedItem == null)
                    return null;

                object value = SelectedValue as Object;

                // An enum value becomes the decimal text of its value, so 2 becomes "2" and the
                // property must be a string to compare with it. The cast to int needs an enum
                // whose underlying type is int.
                if (typeof(U).IsEnum)
                    value = ((int)Enum.ToObject(typeof(U), SelectedValue)).ToString();

                var expConst = Expression.Constant(value);
                BinaryExpression compareExp = null;

                switch (SelectedItem.Value)
                {
                    case ComboBoxFilterEnum.Equal:
                        compareExp = Expression.Equal(MemberExp, expConst);
                        break;

                    // Only Equal builds a comparison; any other selection throws.
                    default: throw new NotImplementedException();
                }

                var predicateExp = Not ? Expression.Not(compareExp) : (Expression)compareExp;

                return Expression.Lambda<Func<T, bool>>(predicateExp, ParameterExp);
            }
        }
    }
}
