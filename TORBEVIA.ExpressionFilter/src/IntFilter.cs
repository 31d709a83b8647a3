/*
 * Filters T by an integer property, comparing it with IntValue by Equal, LessThan or GreaterThan,
 * optionally negated through the Not field. The constant comes from a virtual method, so
 * NullableIntFilter swaps in an int? constant for int? properties while the operator switch stays
 * shared. Equal is the default and Not the one optional toggle.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using NetHelpers.Localized;

namespace TORBEVIA.ExpressionFilter
{
    public enum IntFilterEnum
    {
        [LocalizedDisplayName("Not", typeof(Properties.Resources))]
        Not,

        [LocalizedDisplayName("Equal", typeof(Properties.Resources))]
        Equal,

        [LocalizedDisplayName("LessThan", typeof(Properties.Resources))]
        LessThan,

        [LocalizedDisplayName("GreaterThan", typeof(Properties.Resources))]
        GreaterThan
    }

    [DataContract(Namespace = "http://solrovan.ru", Name = "IntFilterOf{0}")]
    public class IntFilter<T> : FilterBase<IntFilterEnum?, T>
    {
        [DataMember]
        public int IntValue;

        public IntFilter(string propName, Enum mark = null) : 
            base(IntFilterEnum.Equal, propName, new IntFilterEnum?[] { IntFilterEnum.Not }, true, mark)
        { }

        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context)
        {
        }

        /// <summary>
        /// Expression.Equal and the ordering factories need operand types that match, so this
        /// constant's int type must match the property's type.
        /// </summary>
        protected virtual ConstantExpression GetContantExpression()
        {
            return Expression.Constant(IntValue, typeof(int));
        }

        public override Expression<Func<T, bool>> QueryExpression
        {
            get
            {
                if (SelectedItem == null)
                    return null;

                var expConst = GetContantExpression();
                BinaryExpression compareExp = null;

                // Example: IntValue 5 with GreaterThan and Not set gives o => !(o.Prop > 5), which
                // keeps values up to and including 5.
                switch (SelectedItem.Value)
                {
                    case IntFilterEnum.LessThan:
                        compareExp = Expression.LessThan(MemberExp, expConst);
                        break;

                    case IntFilterEnum.Equal:
                        compareExp = Expression.Equal(MemberExp, expConst);
                        break;

                    case IntFilterEnum.GreaterThan:
                        compareExp = Expression.GreaterThan(MemberExp, expConst);
                        break;

                    // Selecting Not lands here and throws.
                    default: throw new NotImplementedException();
                }

                var predicateExp = Not ? Expression.Not(compareExp) : (Expression)compareExp;

                return Expression.Lambda<Func<T, bool>>(predicateExp, ParameterExp);
            }
        }
    }

    [DataContract(Namespace = "http://solrovan.ru", Name = "NullableIntFilterOf{0}")]
    public class NullableIntFilter<T> : IntFilter<T>
    {
        public NullableIntFilter(string propName, Enum mark = null) :
            base(propName, mark)
        { }

        /// <summary>
        /// The int? constant lets the comparisons lift over a nullable property. Run in memory, a
        /// null property value fails every ordering test and Equal.
        /// </summary>
        protected override ConstantExpression GetContantExpression()
        {
            return Expression.Constant(new int?(IntValue), typeof(int?));
        }
    }
}
