/*
 * Shared base for pick-from-a-list filters: it starts on Equal and offers Not as the one optional
 * toggle. The three-part base constructor it calls sets Separators to an empty array.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using NetHelpers.Localized;

namespace TORBEVIA.ExpressionFilter
{
    public enum ComboBoxFilterEnum
    {
        [LocalizedDisplayName("Not", typeof(Properties.Resources))]
        Not,
        
        [LocalizedDisplayName("Equal", typeof(Properties.Resources))]
        Equal
    }

    [DataContract(Namespace = "http://solrovan.ru", Name = "ComboBoxFilterBaseOf{0}")]
    public abstract class ComboBoxFilter<T> : FilterBase<ComboBoxFilterEnum?, T>
    {
        protected ComboBoxFilter(string propName, bool canDelete = true, Enum mark = null) : 
            base(ComboBoxFilterEnum.Equal, propName, new ComboBoxFilterEnum?[] {ComboBoxFilterEnum.Not}, canDelete, mark)
        { }
    }
}
