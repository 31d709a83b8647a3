/*
 * Base types for filters that turn a user's choice into an Expression<Func<T, bool>> over one
 * property of an entity type. The outer class holds the property name, the flags, and a lazily
 * cached parameter and member access that every subclass predicate builds on. The generic subclass
 * adds the selected operator, the optional and separator choices, and renders the choice as text
 * in ViewCondition. In FilterBase<T, U>, T is the selection type and U the entity type.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using NetHelpers;

namespace TORBEVIA.ExpressionFilter
{
    [DataContract(Namespace = "http://solrovan.ru", Name = "FilterBaseOf{0}")]
    public abstract class FilterBase<T>
    {
        [DataMember]
        public readonly string PropertyName;
        [DataMember]
        public readonly bool CanDelete;
        [DataMember]
        public readonly Enum Mark;

        [DataMember]
        public bool Not;

        protected FilterBase(string propName, bool canDelete, Enum mark = null)
        {
            PropertyName = propName;
            CanDelete = canDelete;
            Mark = mark;
        }

        /// <summary>
        /// Cached so that MemberExp and the lambda built from it share one ParameterExpression
        /// object; a body built on a different parameter object would fail when compiled.
        /// </summary>
        protected ParameterExpression ParameterExp
        {
            get {return _parameterExp ??
                        (_parameterExp = Expression.Parameter(typeof(T), "o")); }
        }
        /// <summary>
        /// Expression.Property throws if the entity type has no property named PropertyName, so the
        /// first read raises that error.
        /// </summary>
        protected MemberExpression MemberExp
        {
            get {return _memberExp ??
                        (_memberExp = Expression.Property(ParameterExp, PropertyName)); }
        }

        private ParameterExpression _parameterExp;
        private MemberExpression _memberExp;

        public abstract Expression<Func<T, bool>> QueryExpression { get; }
        public abstract string ViewCondition { get; }
    }

    [DataContract(Namespace = "http://solrovan.ru")]
    public abstract class FilterBase<T, U> : FilterBase<U>
    {
        [DataMember]
        public T SelectedItem;
        /// <summary>
        /// These are not data members, so they are not carried through serialization.
        /// </summary>
        public readonly T[] Optionals;
        public readonly T[] Separators;

        protected FilterBase(T defaultSelectedItem, string propName, bool canDelete = true, Enum mark = null) : 
            base(propName, canDelete, mark)
        {
            SelectedItem = defaultSelectedItem;
        }

        protected FilterBase(T defaultSelectedItem, string propName, T[] optionals, bool canDelete = true, Enum mark = null) :
            this(defaultSelectedItem, propName, optionals, new T[0], canDelete, mark)
        { }

        protected FilterBase(T defaultSelectedItem, string propName, T[] optionals, T[] separators,
            bool canDelete = true, Enum mark = null) :
            this(defaultSelectedItem, propName, canDelete, mark)
        {
            Optionals = optionals;
            Separators = separators;
        }

        public override string ViewCondition
        {
            get 
            {
                Enum value = SelectedItem as Enum;
                // A null selection shows Resources.NotSelected. Otherwise the enum's display name
                // is used; with Not false the format leaves a leading space, as in " Equal", and
                // with Not true the text is Resources.Not, a space and the name.
                string valueString = value == null ?
                                        Properties.Resources.NotSelected :
                                        value.GetDisplayName();

                return String.Format("{0} {1}", (Not ? Properties.Resources.Not : String.Empty), valueString);
            }
        }
    }
}
