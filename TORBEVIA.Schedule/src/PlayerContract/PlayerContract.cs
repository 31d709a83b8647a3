/*
 * Defines serializable data-contract types that carry schedule changes and property values.
 * MediaBlockDifImpl pairs the new and old version of a block, and which of the two is present
 * decides whether it reports an added, changed or removed block. PropertyStorageImpl keeps
 * property values in a hash set that is searched by property id, and each access is wrapped in a
 * DbgLock scope built on that same set. MediaItemPropertyImpl and MediaItemPropertyValueImpl are
 * the plain id and the id-plus-value pair that can be stored there. Both can copy themselves
 * through Clone.
 */
namespace PlayerContract
{
    using TORBEVIA.Schedule.Types;
    using TORBEVIA.ScheduleManager.Editor;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// The KnownType list lets DataContractSerializer accept these concrete classes where the
    /// interface-typed members below are declared. A block or operation info of any other runtime
    /// type must be made known to the serializer by other means.
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru"), KnownType(typeof(MediaBlockInfo)), KnownType(typeof(EditOperationInfoExt)), KnownType(typeof(TORBEVIA.Schedule.TypesFactory.MediaBlock))]
    public class MediaBlockDifImpl : IMediaBlockDif
    {
        /// <summary>
        /// Either item may be null. Which of the two are set is exactly what State reports.
        /// </summary>
        private IMediaBlockBase newItem;
        private IMediaBlockBase oldItem;
        private EditOperationInfo editOperationInfo;

        public MediaBlockDifImpl()
        {
        }

        public MediaBlockDifImpl(IMediaBlockBase newItem, IMediaBlockBase oldItem, EditOperationInfo operationInfo)
        {
            this.NewItem = newItem;
            this.OldItem = oldItem;
            this.editOperationInfo = operationInfo;
        }

        [DataMember]
        public IMediaBlockBase NewItem
        {
            get
            {
                return this.newItem;
            }
            set
            {
                this.newItem = value;
            }
        }

        [DataMember]
        public IMediaBlockBase OldItem
        {
            get
            {
                return this.oldItem;
            }
            set
            {
                this.oldItem = value;
            }
        }

        [DataMember]
        public EditOperationInfo EditOperationInfo
        {
            get
            {
                return this.editOperationInfo;
            }
            set
            {
                this.editOperationInfo = value;
            }
        }

        /// <summary>
        /// Получить состояние объекта, для которого сформирована репликация.
        /// </summary>
        public DifState State
        {
            get
            {
                // For example, both items set gives Changed, only NewItem gives Added, only
                // OldItem gives Removed, and neither gives Undefined.
                if (NewItem != null && OldItem == null)
                {
                    return DifState.Added;
                }
                if (NewItem != null && OldItem != null)
                {
                    return DifState.Changed;
                }
                if (NewItem == null && OldItem != null)
                {
                    return DifState.Removed;
                }
                return DifState.Undefined;
            }
        }

        /// <summary>
        /// Поулчить идентификатор блока в репликации.
        /// </summary>
        public string GetBlockUid()
        {
            // The new item's UID is preferred, so an added or changed block reports its current id
            // and a removed block reports its former id. The result is null when both items are
            // missing.
            if (NewItem != null)
            {
                return NewItem.UID;
            }
            if (OldItem != null)
            {
                return OldItem.UID;
            }
            return null;
        }
    }

    /// <summary>
    /// Хранилище свойств с возможностью сериализации
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru"),
     KnownType(typeof (MdbAttributeImpl)),
     KnownType(typeof (MediaItemPropertyImpl)),
     KnownType(typeof (MediaItemPropertyValueImpl)),
     KnownType(typeof (MdbAttributeValueImpl)),
     KnownType(typeof (MdbAttributePropertyImpl)),
     KnownType(typeof (MdbAttributePropertyValueImpl)),
     KnownType(typeof (DefaultPropertyImpl)),
     KnownType(typeof(ValueContainerPropertyImpl))]
    public class PropertyStorageImpl : IPropertyStorage
    {
        /// <summary>
        /// The private set itself is the serialized member, so its contents travel with the
        /// contract, while callers read it only through PropertyValues.
        /// </summary>
        [DataMember]
        private HashSet<IPropertyValue> propertyValues = new HashSet<IPropertyValue>();

        public PropertyStorageImpl()
        {
        }

        #region IStorage Members
        public IEnumerable<IPropertyValue> PropertyValues
        {
            get
            {
                // The set is passed to ThreadSafeEnumerable twice: as the source and as the second
                // argument. It is the same object every DbgLock below is built on.
                return new TORBEVIA.Core.ThreadSafeEnumerable<IPropertyValue>(propertyValues, propertyValues);
            }
        }

        public IPropertyValue GetProperty(IProperty property)
        {
            using (new TORBEVIA.Core.DbgLock(propertyValues))
            {
                // Returns the first value whose property Id matches, or null. When several values
                // share one id, which one comes first follows the hash set's enumeration order,
                // which is unspecified.
                return propertyValues.FirstOrDefault(x => x.Property.Id == property.Id);
            }
        }

        public IPropertyValue GetProperty(string dbId)
        {
            using (new TORBEVIA.Core.DbgLock(propertyValues))
            {
                return propertyValues.FirstOrDefault(x => x.Property.Id == dbId);
            }
        }

        public bool AddPropertyValue(IPropertyValue prop_value)
        {
            using (new TORBEVIA.Core.DbgLock(propertyValues))
            {
                // Returns false when the set already holds an equal value, as judged by the set's
                // equality for IPropertyValue.
                return propertyValues.Add(prop_value);
            }
        }

        public bool DelProperty(IProperty property)
        {
            // Finds the value by property Id first and then removes that exact value. Returns
            // false when no value matches.
            var prop_value = GetProperty(property);

            if (prop_value == null)
            {
                return false;
            }

            using (new TORBEVIA.Core.DbgLock(propertyValues))
            {
                return propertyValues.Remove(prop_value);
            }
        }
        #endregion
    }

    [DataContract(Namespace = "http://solrovan.ru")]
    public class MediaItemPropertyImpl : IProperty, ICloneable
    {
        public MediaItemPropertyImpl()
        {
        }

        public MediaItemPropertyImpl(string id)
        {
            Id = id;
        }

        [DataMember]
        public string Id { get; set; }

        #region ICloneable members
        public object Clone()
        {
            return new MediaItemPropertyImpl
            {
                Id = this.Id,
            };
        }
        #endregion
    }

    [DataContract(Namespace = "http://solrovan.ru"), KnownType(typeof(MediaItemPropertyImpl))]
    public class MediaItemPropertyValueImpl : IPropertyValue, ICloneable
    {
        public MediaItemPropertyValueImpl()
        {
        }

        public MediaItemPropertyValueImpl(IProperty property, object value)
        {
            Property = property;
            Value = value;
        }

        [DataMember]
        public IProperty Property { get; set; }

        [DataMember]
        public object Value { get; set; }

        #region ICloneable members
        public object Clone()
        {
            // Property must be non-null and ICloneable; otherwise the as-cast yields null and the
            // Clone call throws. Value is copied only when it is ICloneable and is otherwise
            // shared with the source.
            return new MediaItemPropertyValueImpl
            {
                Property = (Property as ICloneable).Clone() as IProperty,
                Value = Value is ICloneable ? (Value as ICloneable).Clone() : Value,
            };
        }
        #endregion
    }
}
