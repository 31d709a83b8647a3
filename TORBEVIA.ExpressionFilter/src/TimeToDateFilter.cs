/*
 * Filters T by the time of day of a date-time property, ignoring its date. It reads the property's
 * TimeOfDay and compares that TimeSpan with FromTime, and also with ToTime for Between. Before and
 * After are strict and Between is inclusive. The Not field negates the result, and After is the
 * default selection.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using NetHelpers.Localized;

namespace TORBEVIA.ExpressionFilter
{
    [DataContract(Namespace = "http://solrovan.ru", Name = "TimeToDateFilterOf{0}")]
    public class TimeToDateFilter<T> : FilterBase<DataFilterEnum?, T>
    {
        public TimeToDateFilter(string propName) :
            base(DataFilterEnum.After, propName, new DataFilterEnum?[] { DataFilterEnum.Not })
        { }

        [DataMember]
        public TimeSpan FromTime;
        [DataMember]
        public TimeSpan ToTime;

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

                // Expression.Property throws unless the property's type has a TimeOfDay member, as
                // DateTime does.
                var timeOfDay = Expression.Property(MemberExp, "TimeOfDay");
                // Before and After compare against FromTime, the one time the single editor
                // sets; ToTime is only used as the upper end of Between.
                ConstantExpression fromDateExp = Expression.Constant(FromTime);

                BinaryExpression compareExp = null;

                switch (SelectedItem.Value)
                {
                    case DataFilterEnum.Before:
                        compareExp = Expression.LessThan(timeOfDay, fromDateExp);
                        break;
                    case DataFilterEnum.After:
                        compareExp = Expression.GreaterThan(timeOfDay, fromDateExp);
                        break;
                    case DataFilterEnum.Between:
                        // Example: 09:00 to 17:00 keeps 09:00 and 17:00 exactly. A range past
                        // midnight, such as 22:00 to 02:00, keeps nothing, since no time is both
                        // at least 22:00 and at most 02:00.
                        var leftExp = Expression.GreaterThanOrEqual(timeOfDay, Expression.Constant(FromTime));
                        var rightExp = Expression.LessThanOrEqual(timeOfDay, Expression.Constant(ToTime));

                        compareExp = Expression.AndAlso(leftExp, rightExp);
                        break;

                    // Selecting Not reaches here and throws.
                    default: throw new NotImplementedException();
                }

                var predicateExp = Not ? Expression.Not(compareExp) : (Expression)compareExp;

                return Expression.Lambda<Func<T, bool>>(predicateExp, ParameterExp);
            }
        }
    }
}
