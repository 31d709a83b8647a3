/*
 * Filters T by a DateTime property compared with one or two date-time values. The default
 * selection is After, with Not as the optional toggle. Before and After are strict comparisons
 * against DateTimeValue. Between is inclusive at both ends, from DateTimeValue to ToDateTimeValue,
 * and the Not field wraps whichever comparison is built.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using NetHelpers.Localized;

namespace TORBEVIA.ExpressionFilter
{
    public enum DataFilterEnum
    {
        [LocalizedDisplayName("Not", typeof(Properties.Resources))]
        Not,

        [LocalizedDisplayName("Before", typeof(Properties.Resources))]
        Before,

        [LocalizedDisplayName("Between", typeof(Properties.Resources))]
        Between,

        [LocalizedDisplayName("After", typeof(Properties.Resources))]
        After
    }

    [DataContract(Namespace = "http://solrovan.ru", Name = "DateFilterOf{0}")]
    public class DateFilter<T> : FilterBase<DataFilterEnum?, T>
    {
        public DateFilter(string propName) :
            base(DataFilterEnum.After, propName, new DataFilterEnum?[] {DataFilterEnum.Not})
        { }

        /// <summary>
        /// Starts as the moment the filter object is constructed.
        /// </summary>
        [DataMember]
        public DateTime DateTimeValue = DateTime.Now;

        /// <summary>
        /// Stays DateTime.MinValue until set, so Between then keeps only values that are at least
        /// DateTimeValue and at most MinValue.
        /// </summary>
        [DataMember]
        public DateTime ToDateTimeValue;

        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context)
        {
        }

        
        public override Expression<Func<T, bool>> QueryExpression
        {
            get
            {
                if (SelectedItem == null)
                    return null;

                // The constant is typed DateTime, so the property must be DateTime too; a
                // DateTime? property makes the comparison factories throw.
                ConstantExpression fromDateExp = Expression.Constant(DateTimeValue);
                BinaryExpression compareExp = null;

                switch (SelectedItem.Value)
                {
                    case DataFilterEnum.Before:
                        compareExp = Expression.LessThan(MemberExp, fromDateExp);
                        break;
                    case DataFilterEnum.After:
                        compareExp = Expression.GreaterThan(MemberExp, fromDateExp);
                        break;
                    case DataFilterEnum.Between:
                        // Example: 1 March 00:00 to 31 March 00:00 keeps both endpoints, but 31
                        // March 12:00 lies past the upper bound and is dropped.
                        var leftExp = Expression.GreaterThanOrEqual(MemberExp, fromDateExp);
                        var rightExp = Expression.LessThanOrEqual(MemberExp, Expression.Constant(ToDateTimeValue));

                        compareExp = Expression.AndAlso(leftExp, rightExp);
                        break;

                    // Selecting Not reaches here and throws; negation comes only from the Not
                    // field.
                    default: throw new NotImplementedException();
                }

                var predicateExp = Not ? Expression.Not(compareExp) : (Expression)compareExp;

                return Expression.Lambda<Func<T, bool>>(predicateExp, ParameterExp);
            }
        }
    }
}
