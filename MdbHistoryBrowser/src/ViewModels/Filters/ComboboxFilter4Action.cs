/*
 * Filters history rows by action kind, mapping each PH_HISTORY_ACTION choice to a predicate over
 * PH_HISTORY rather than a single property comparison. Deleted and updated rows share OP_Code 0
 * and are told apart by a Name/Value marker. Changed attributes are detected through a subquery
 * over the row's group, and other actions compare OP_Code directly. The result is negated when Not
 * is set and expanded before it is returned.
 */
using System;
using System.Linq;
using MdbHistoryBrowser.Models;
using System.Linq.Expressions;
using LinqKit;
using System.Runtime.Serialization;
using TORBEVIA.ExpressionFilter;

namespace MdbHistoryBrowser.ViewModels.Filters
{
    [DataContract(Namespace = "http://solrovan.ru")]
    class ComboboxFilter4Action : ComboBoxFilter<PH_HISTORY, PH_HISTORY_ACTION>
    {
        public ComboboxFilter4Action() : base("OP_Code") { }

        /// <summary>
        /// Builds o =&gt; o.Name == "Deleted" &amp;&amp; o.Value == "1" with a fresh parameter on
        /// each call, using string equality for both comparisons.
        /// </summary>
        Expression<Func<PH_HISTORY, bool>> _deletedExpression
        {
            get
            {
                ParameterExpression parameterExpression = Expression.Parameter(typeof(PH_HISTORY), "o");
                return
                  Expression.Lambda<Func<PH_HISTORY, bool>>(
                    Expression.AndAlso(Expression.Equal(
                        Expression.Property(parameterExpression, typeof(PH_HISTORY).GetMethod("get_Name")),
                        Expression.Constant("Deleted", typeof(System.String)), false,
                        typeof(System.String).GetMethod("op_Equality", new[] {
          typeof(System.String),
          typeof(System.String)})), Expression.Equal(
                        Expression.Property(parameterExpression, typeof(PH_HISTORY).GetMethod("get_Value")),
                        Expression.Constant("1", typeof(System.String)), false,
                        typeof(System.String).GetMethod("op_Equality", new[] {
          typeof(System.String),
          typeof(System.String)}))), new[] { parameterExpression });
            }
        }

        public override Expression<Func<PH_HISTORY, bool>> QueryExpression
        {
            get
            {
                Expression<Func<PH_HISTORY, bool>> exp = null;
                // Only SelectedValue and Not are consulted. SelectedItem is not checked, so a
                // predicate is returned even when no operation is selected.
                switch (SelectedValue)
                {
                    case PH_HISTORY_ACTION.ph_deleted:
                        exp = o => o.OP_Code == 0; //ph_updated                        
                        exp = exp.And(_deletedExpression); //mark as deleted
                        break;
                    case PH_HISTORY_ACTION.ph_updated:
                        exp = o => o.OP_Code == 0; //ph_updated                
                        var expmarkn = _deletedExpression;                            
                        // Negating the body and reusing the original parameters keeps the new
                        // lambda bound to the same parameter object.
                        var expunmark = Expression.Not(expmarkn.Body);                        
                        Expression<Func<PH_HISTORY, bool>> expmark = Expression.Lambda<Func<PH_HISTORY, bool>>(expunmark, expmarkn.Parameters);

                        exp = exp.And(expmark);
                        break;
                    case PH_HISTORY_ACTION.attrs_changed:
                        // A row matches when its GroupID group in the provider's PH_HISTORY set
                        // contains both a row with OP_Code 3 and a row with OP_Code 4.
                        var phEntities = PH_History_Provider.KeyEntities;
                        Expression<Func<PH_HISTORY, bool>> expGroupHas3 =
                            l => phEntities.PH_HISTORY.Where(c => c.GroupID == l.GroupID).Any(o => o.OP_Code == 3);
                        Expression<Func<PH_HISTORY, bool>> expGroupHas4 =
                            r => phEntities.PH_HISTORY.Where(c => c.GroupID == r.GroupID).Any(o => o.OP_Code == 4);
                        exp = expGroupHas3.And(expGroupHas4);
                        break;
                    default:
                        // The lambda reads SelectedValue through the filter instance when the tree
                        // is evaluated, and casts the enum to its byte code.
                        exp = o => o.OP_Code == (byte)SelectedValue;
                        break;
                }

                if (this.Not)
                    exp = Expression.Lambda<Func<PH_HISTORY, bool>>(Expression.Not(exp.Body), exp.Parameters);

                // To use the definitions, I need to call Expand.
                return exp.Expand();
            }
        }
    }
}
