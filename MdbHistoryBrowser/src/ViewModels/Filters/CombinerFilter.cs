/*
 * Supplies an And/Or combiner whose query is only a neutral seed predicate: always-true for And
 * and always-false for Or, so AND-ing or OR-ing conditions onto it leaves just those conditions.
 * With nothing selected it yields null.
 */
using System;
using System.Runtime.Serialization;
using System.Linq.Expressions;
using LinqKit;
using TORBEVIA.ExpressionFilter;

namespace MdbHistoryBrowser.ViewModels.Filters
{
    [DataContract(Namespace = "http://solrovan.ru", Name = "CombinerFilterOf{0}")]
    public class CombinerFilter<T> : FilterBase<CombinerFilterEnum?, T>
    {
        public CombinerFilter(CombinerFilterEnum selItem = CombinerFilterEnum.And, bool canDelete = true, Enum mark = null)
            : base(selItem, String.Empty, canDelete, mark) { }


        /// <summary>
        /// Left empty because the constructor passes no optionals, so the lazily built menu has no
        /// optional items to handle.
        /// </summary>
        protected override void OptionalHandler(MenuItemSelf<CombinerFilterEnum?> param) { }

        public override Expression<Func<T, bool>> QueryExpression
        {
            get
            {
                Expression<Func<T, bool>> exp = null;
                if (SelectedItem == null)
                    return exp;

                switch (SelectedItem.Value)
                {
                    case CombinerFilterEnum.And:
                        exp = PredicateBuilder.True<T>();
                        break;
                    case CombinerFilterEnum.Or:
                        exp = PredicateBuilder.False<T>();
                        break;
                    // Any other enum value leaves the result null.
                    default:
                        break;
                }


                return exp;
            }
        }
    }
}
