/*
 * Filters T by a string property through a String method chosen by name: Contains by default, or
 * StartsWith, EndsWith or Equals. Not and IgnoreCase are optional toggles, and IgnoreCase is also
 * listed as a separator. The predicate is a call on the property, lower-cased on both sides when
 * the IgnoreCase field is set and negated when Not is set.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using NetHelpers.Localized;

namespace TORBEVIA.ExpressionFilter
{
    public enum TextFilterEnum
    {
        [LocalizedDisplayName("Not", typeof(Properties.Resources))]
        Not,

        [LocalizedDisplayName("IgnoreCase", typeof(Properties.Resources))]
        IgnoreCase,

        [LocalizedDisplayName("StartsWith", typeof(Properties.Resources))]
        StartsWith,
        
        [LocalizedDisplayName("EndsWith", typeof(Properties.Resources))]
        EndsWith,
        
        [LocalizedDisplayName("Contains", typeof(Properties.Resources))]
        Contains,
        
        [LocalizedDisplayName("Equal", typeof(Properties.Resources))]
        Equals 
    }

    [DataContract(Namespace = "http://solrovan.ru", Name = "TextFilterBaseOf{0}")]
    public class TextFilterBase<T> : FilterBase<TextFilterEnum?, T>
    {
        [DataMember]
        public IConvertible ExtendedParams;
        /// <summary>
        /// This field, not the IgnoreCase selection, switches case-insensitive matching.
        /// </summary>
        [DataMember]
        public bool IgnoreCase;
        [DataMember]
        public string StringValue;

        public TextFilterBase(string propName, bool canDelete = true, Enum mark = null) :
            base(TextFilterEnum.Contains, propName,
                 new TextFilterEnum?[] { TextFilterEnum.Not, TextFilterEnum.IgnoreCase },
                 new TextFilterEnum?[] { TextFilterEnum.IgnoreCase }, canDelete, mark)
        { }

        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context)
        {
        }

        public override Expression<Func<T, bool>> QueryExpression
        {
            get
            {
                // A null or empty StringValue, or no selection, yields null instead of a
                // predicate.
                if (String.IsNullOrEmpty(StringValue) || SelectedItem == null || String.IsNullOrEmpty(StringValue))
                    return null;

                // The enum member name is used as the name of a String method that takes one
                // string. Equals, StartsWith, EndsWith and Contains resolve; IgnoreCase and Not
                // find no method and make the next line throw. With IgnoreCase, both the member
                // and the value are lowered before comparing.
                var method = typeof(String).GetMethod(SelectedItem.Value.ToString(), new Type[] { typeof(string) });

                // ToLower uses the current culture, on the property in the tree and on StringValue
                // alike. Example: "Ab" with IgnoreCase and Contains gives o =>
                // o.Prop.ToLower().Contains("ab").
                var target = IgnoreCase
                    ? (Expression)Expression.Call(MemberExp, typeof(String).GetMethod("ToLower", Type.EmptyTypes))
                    : MemberExp;
                var call = Expression.Call(target, method, Expression.Constant(IgnoreCase ? StringValue.ToLower() : StringValue));

                // Not wraps the whole call, so its bool result is inverted, as in
                // !o.Prop.Contains("x").
                var predicateExp = (Not ? Expression.Not(call) : (Expression)call);

                Expression<Func<T, bool>> exp = Expression.Lambda<Func<T, bool>>(predicateExp, ParameterExp);

                return exp;
            }
        }
    }
}
