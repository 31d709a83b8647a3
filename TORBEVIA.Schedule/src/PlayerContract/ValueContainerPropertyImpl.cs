/*
 * Wraps a property together with an IValueContainer so the pair can be stored and serialized as an
 * IPropertyValue, with the container exposed through the untyped Value member. Clone copies both
 * the property and the container.
 */
namespace PlayerContract
{
    using TORBEVIA.Core;
    using TORBEVIA.Schedule.Types;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Контейнер, позволяющий передавать свойство со значением, которое может изменять сериализоветься.
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru"), KnownType(typeof(ValueContainer)), KnownType(typeof(DefaultPropertyImpl))]
    public class ValueContainerPropertyImpl : IPropertyValue, ICloneable
    {
        private IValueContainer valueContainer;

        public ValueContainerPropertyImpl()
        {
        }

        public ValueContainerPropertyImpl(IProperty property, IValueContainer container)
        {
            Property = property;
            valueContainer = container;
        }

        [DataMember]
        public IProperty Property { get; set; }

        [DataMember]
        public object Value
        {
            get
            {
                return valueContainer;
            }
            set
            {
                // Anything that is not an IValueContainer, such as a string, is stored as null.
                // Value can therefore read back null right after a non-null assignment.
                valueContainer = value as IValueContainer;
            }
        }

        #region ICloneable members
        public object Clone()
        {
            var result = new ValueContainerPropertyImpl();
            // As with the other property values, Property must be non-null and ICloneable or this
            // line throws. A null Value leaves the clone's container null.
            result.Property = (Property as ICloneable).Clone() as IProperty;
            if (Value != null)
            {
                result.Value = (Value as IValueContainer).Clone();
            }
            return result;
        }
        #endregion
    }
}
