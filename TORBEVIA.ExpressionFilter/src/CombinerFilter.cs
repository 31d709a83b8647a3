/*
 * Builds a constant predicate over T from an And/Or choice, not from any property of T. And yields
 * o => true, Or yields o => false, and no selection yields null. The base gets an empty property
 * name, so MemberExp is never built here. Only the plain base constructor is used, which leaves
 * Optionals and Separators null.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using NetHelpers.Localized;

namespace TORBEVIA.ExpressionFilter
{
    public enum CombinerFilterEnum
    {
        [LocalizedDisplayName("And", typeof(Properties.Resources))]
        And = 1,

        [LocalizedDisplayName("Or", typeof(Properties.Resources))]
        Or = 2
    }

    [DataContract(Namespace = "http://solrovan.ru", Name = "CombinerFilterOf{0}")]
    public class CombinerFilter<T> : FilterBase<CombinerFilterEnum?, T>
    {
        public CombinerFilter(CombinerFilterEnum selItem = CombinerFilterEnum.And, 
                                bool canDelete = true,
                                Enum mark = null) :
            base(selItem, String.Empty, canDelete, mark)
        { }

        /// <summary>
        /// Each read builds a fresh parameter "o". Each constant is neutral for its operator: true
        /// &amp;&amp; x equals x, and false || x equals x.
        /// </summary>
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
                        ParameterExpression parExpression = Expression.Parameter(typeof(T), "o");
                        exp = Expression.Lambda<Func<T, bool>>(Expression.Constant(true, typeof(bool)), parExpression);
                        break;

                    case CombinerFilterEnum.Or: 
                        ParameterExpression parExpression1 = Expression.Parameter(typeof(T), "o");
                        exp = Expression.Lambda<Func<T, bool>>(Expression.Constant(false, typeof(bool)), parExpression1)  ;
                        break;
                }

                return exp;
            }
        }
    }
}
