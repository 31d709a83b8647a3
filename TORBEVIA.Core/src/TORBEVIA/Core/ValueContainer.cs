using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Контейнер, который может содержать как значения, так и другие общие контейнеры.<br/>
    /// Контейнеры позволяют создавать иерархию значений.
    /// </summary>
    [KnownType(typeof(ValueContainer))]
    [DataContract(Namespace = "http://solrovan.ru")]
    public class ValueContainer : NameBase, IValueContainer
    {
        /// <summary>
        /// Reused as the exception text of ArgumentNullException by every name check in this class.
        /// </summary>
        const string NAME_NOT_NULL = "Name parameter could not be a null or empty!";

        internal const string ValueWithSameNameError = "Value with the same Name: {0} already exists";

        /// <summary>
        /// Serialized with the container, so the uniqueness rules still apply after a round trip
        /// through the data contract.
        /// </summary>
        [DataMember]
        private UniqueNameInContainer _uniqueState;

        /// <summary>
        /// Создать контейнер
        /// </summary>
        /// <param name="name">Имя контейнера</param>
        /// <param name="uniqueState">Уникальность имен контейнеров и значений внутри контейнера</param>
        public ValueContainer(string name, UniqueNameInContainer uniqueState = UniqueNameInContainer.None)
            : base(name)
        {
            // Defaults to None: names of values and subcontainers may repeat unless the caller
            // asks otherwise.
            _uniqueState = uniqueState;
        }

#region Values
        /// <summary>
        /// EmitDefaultValue = false together with lazy creation means a container that never
        /// touched its values writes no Values element at all.
        /// </summary>
        [DataMember(Name = "Values", EmitDefaultValue = false)]
        private List<ValueBase> _valuesCollection;

        /// <summary>
        /// Ленивая инициализация при первом обращении
        /// </summary>
        protected List<ValueBase> ValuesCollection
        {
            get
            {
                // Not locked, so two threads racing on the first access of a fresh container can
                // each create a list and one of them is lost.
                if (_valuesCollection == null)
                {
                    _valuesCollection = new List<ValueBase>();
                }
                return _valuesCollection;
            }
        }
        
        public string ContainerName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Получить значения текущего контейнера
        /// </summary>
        public IEnumerable<IValue> Values
        {
            get
            {
                // The list is passed twice, as the data and as the lock object, the same object
                // every DbgLock in this class locks on.
                return new ThreadSafeEnumerable<ValueBase>(ValuesCollection, ValuesCollection);
            }
        }

        /// <summary>
        /// Добавить значение в текущий контейнер
        /// </summary>
        /// <param name="v">Значение для добавления</param>
        public void AddValue(IValue v)
        {
            ValueBase newValue;
            // Any IValue that is not a ValueBase, null included, is refused with
            // ArgumentNullException.
            if ((newValue = v as ValueBase) == null)
            {
                throw new ArgumentNullException();
            }
            bool addFailed;
            using (new DbgLock(ValuesCollection))
            {
                // With UniqueValuesName, a duplicate is any value with the same name (ordinal,
                // case-sensitive); without it, only the same instance (or one ValueBase equality
                // calls equal) counts as a duplicate.
                if (_uniqueState.HasFlag(UniqueNameInContainer.UniqueValuesName))
                {
                    addFailed = ValuesCollection.Exists(o => NameEquals(o, v.Name));
                    if (!addFailed)
                    {
                        ValuesCollection.Add(newValue);
                    }
                }
                else
                {
                    addFailed = ValuesCollection.Contains(newValue);
                    if (!addFailed)
                    {
                      ValuesCollection.Add(newValue);	
                    }
                }
            }
            // The throw is done after the lock is released, so a caller's handler never runs while
            // the list is held.
            if (addFailed)
            {
                throw new ArgumentException(string.Format(ValueWithSameNameError, v.Name));
            }
        }
        
        /// <summary>
        /// Добавить значение в текущий контейнер
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="value">Значение</param>
        public void AddValue(string name, object value)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(NAME_NOT_NULL);
            }
            AddValue(new ValueBase(name, value));
        }
        
        /// <summary>
        /// Получить interface IValue в текущем контейнере по имени 
        /// </summary>
        /// <param name="name">Имя значения в контейнере</param>
        /// <returns>Найденное значение в текущем контейнере или null в случае отсутствия значения</returns>
        public IValue FindValue(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(NAME_NOT_NULL);
            }
            ValueBase result;
            using (new DbgLock(ValuesCollection))
            {
                // Returns the first match only; with non-unique names the later values of the same
                // name cannot be reached by name.
                result = ValuesCollection.Find(o => NameEquals(o, name));
            }
            return result;
        }
        
        /// <summary>
        /// Получить значение в текущем контейнере по имени
        /// </summary>
        /// <param name="name">Имя значения в контейнере</param>
        /// <returns>Найденное значение в текущем контейнере или null в случае отсутствия значения</returns>
        public object GetValue(string name)
        {
            IValue v;
            return (v = FindValue(name)) != null ? v.Value : null;
        }
        
        /// <summary>
        /// В случае если значения с таким именем нет в текущей коллекции то добавляет его и возвращает добавленное,
        /// в противном случае отдает существующий элемент
        /// </summary>
        public object GetOrAddValue(string name, object addedValue)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(NAME_NOT_NULL);
            }
            if (addedValue == null)
            {
                throw new ArgumentNullException("addedValue could not be a null");
            }
            ValueBase result;
            using (new DbgLock(ValuesCollection))
            {
                result = ValuesCollection.Find(o => NameEquals(o, name));
                if (result == null)
                {
                    // Created and added under one lock, so two callers with the same name end up
                    // sharing one entry.
                    result = new ValueBase(name, addedValue);
                    ValuesCollection.Add(result);
                }
            }
            // When the stored value is null, it is converted to the runtime type of addedValue
            // through GetObject instead of being returned as null.
            return result.Value == null ? result.GetObject(addedValue.GetType()) : result.Value;
        }
        
        public object GetOrAddValue(string name, Func<object> valueFactory)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(NAME_NOT_NULL);
            }
            if (valueFactory == null)
            {
                throw new ArgumentNullException("valueFactory could not be a null");
            }
            ValueBase result;
            object obj = null;
            bool created = false;
            using (new DbgLock(ValuesCollection))
            {
                result = ValuesCollection.Find(o => NameEquals(o, name));
                if (result == null)
                {
                    // The factory runs inside the lock; a factory that touches this container's
                    // values from another thread can deadlock.
                    obj = valueFactory();
                    created = true;
                    result = new ValueBase(name, obj);
                    ValuesCollection.Add(result);
                }
            }
            // When the stored value is null, the type comes from the factory's result; the factory
            // is called here, outside the lock, only if it did not run above.
            if (result.Value != null)
            {
                return result.Value;
            }
            if (!created)
            {
                obj = valueFactory();
            }
            return obj == null ? null : result.GetObject(obj.GetType());
        }
        
        /// <summary>
        /// Получить значение в текущем контейнере по имени
        /// </summary>
        /// <param name="type">Тип для преобразования</param>
        /// <param name="name">Имя значения в текущем контейнере</param>
        /// <returns>Найденное значение в текущем контейнере или null в случае отсутствия значения</returns>
        public object GetValue(Type type, string name)
        {
            IValue v = FindValue(name);
            // A missing name gives default(type) for value types (0, false, etc.), so
            // GetValue<int> on an absent name returns 0 rather than failing the cast.
            return v == null ? (type.IsValueType ? Activator.CreateInstance(type) : null) : v.GetObject(type);
        }

        public void SetValue(string name, object value)
        {
            SetValueWithState(name, value);
        }

        /// <summary>
        /// Установить значение и вернуть статус операции
        /// </summary>
        public SettingsValueState SetValueWithState(string name, object value)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(NAME_NOT_NULL);
            }
            // Subcontainers are kept in a separate list; they must go through AddContainer.
            if (value is IValueContainer)
            {
                throw new Exception("Containers should be added separately");
            }
            ValueBase result;
            SettingsValueState res = SettingsValueState.None;
            using (new DbgLock(ValuesCollection))
            {
                // Updates only the first value with this name; under non-unique names any
                // duplicates stay untouched.
                result = ValuesCollection.Find(o => NameEquals(o, name));
                if (result != null)
                {
                    result.Value = value;
                    res = SettingsValueState.Changed;
                }
                else
                {
                    result = new ValueBase(name, value);
                    res = SettingsValueState.Added;
                    ValuesCollection.Add(result);
                }
            }
            return res;
        }
        
        /// <summary>
        /// Удалить все значения из текущего контейнера
        /// </summary>
        public void DeleteAllValues()
        {
            using (new DbgLock(ValuesCollection))
            {
                ValuesCollection.Clear();
            }
        }
        
        /// <summary>
        /// Удалить значение по имени
        /// </summary>
        /// <param name="name">Имя значения в текущем контейнере</param>
        public void DeleteValue(string name)
        {
            DeleteValueWithState(name);
        }
        
        /// <summary>
        /// Удалить значение по имени
        /// </summary>
        /// <param name="name">Имя значения в текущем контейнере</param>
        public SettingsValueState DeleteValueWithState(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(NAME_NOT_NULL);
            }
            SettingsValueState result = SettingsValueState.None;
            using (new DbgLock(ValuesCollection))
            {
                // Removes every value with this name, not only the first; Deleted is reported when
                // at least one was removed.
                if (ValuesCollection.RemoveAll(o => NameEquals(o, name)) != 0)
                {
                    result = SettingsValueState.Deleted;
                }
            }
            return result;
        }
        
        private bool NameEquals(IName o, string name)
        {
            // Ordinal comparison: "Video" and "video" are different names.
            return string.Equals(o.Name, name);
        }
#endregion Values
#region Containers
        /// <summary>
        /// Declared as the interface type; the serializer relies on KnownType(ValueContainer) to
        /// resolve the elements.
        /// </summary>
        [DataMember(Name = "Containers", EmitDefaultValue = false)]
        private List<IValueContainer> _containersCollection;

        /// <summary>
        /// Ленивое создание списка контейнеров
        /// </summary>
        private List<IValueContainer> ContainersCollection
        {
            get
            {
                if (_containersCollection == null)
                {
                    _containersCollection = new List<IValueContainer>();
                }
                return _containersCollection;
            }
        }

        /// <summary>
        /// Получить enumerator по подконтейнерам текущего контейнера 
        /// </summary>
        public IEnumerable<IValueContainer> Containers
        {
            get
            {
                return new ThreadSafeEnumerable<IValueContainer>(ContainersCollection, ContainersCollection);
            }
        }
        
        /// <summary>
        /// Создать контейнер на основании текущего контейнера
        /// </summary>
        /// <param name="name">Имя создаваемого контейнера</param>
        /// <returns>Созданный контейнер</returns>
        public IValueContainer CreateContainer(string name)
        {
            if(String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException();
            }
            // Only reads the list: the new container is not added here, the caller must call
            // AddContainer.
            using (new DbgLock(ContainersCollection))
            {
                if(_uniqueState.HasFlag(UniqueNameInContainer.UniqueContainersName))
                {
                    var sameContainer = ContainersCollection.Find(o => NameEquals(o, name));
                    if(sameContainer != null)
                    {
                        // With UniqueContainersName an existing child is returned instead of a new
                        // one, so a following AddContainer of it throws.
                        return sameContainer;
                    }
                }
            }
            // The child gets the default uniqueness None; the parent's flags are not inherited.
            return new ValueContainer(name);
        }
        
        /// <summary>
        /// Добавить контейнер в текущий контейнер
        /// </summary>
        /// <param name="c">Добавляемый контейнер</param>
        public void AddContainer(IValueContainer c)
        {
            if(c == null)
            {
                throw new ArgumentNullException();
            }
            bool failedAdd = false;
            using (new DbgLock(ContainersCollection))
            {
                if(_uniqueState.HasFlag(UniqueNameInContainer.UniqueContainersName))
                {
                    // Same duplicate rule as AddValue: by name under UniqueContainersName,
                    // otherwise by instance.
                    failedAdd = ContainersCollection.Exists(o => NameEquals(o, c.Name));
                    if(!failedAdd)
                    {
                        ContainersCollection.Add(c);
                    }
                }
                else
                {
                    failedAdd = ContainersCollection.Contains(c);
                    if(!failedAdd)
                    {
                        ContainersCollection.Add(c);
                    }
                }
            }
            if(failedAdd)
            {
                throw new ArgumentException(String.Format("Container with name: {0} already exist in collection", c.Name));
            }
        }
        
        /// <summary>
        /// Получить контейнер по имени
        /// </summary>
        /// <param name="name">Имя контейнера</param>
        /// <returns>Найденный контейнер или null, в случае отсутствия контейнера с указанным именем</returns>
        public IValueContainer GetContainer(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(NAME_NOT_NULL);
            }
            IValueContainer result;
            using (new DbgLock(ContainersCollection))
            {
                result = ContainersCollection.Find(o => NameEquals(o, name));
            }
            return result;
        }
        
        /// <summary>
        /// Получить существующий контейнер или добавить в текущий существующий контейнер новый
        /// </summary>
        /// <param name="name">Имя контейнера</param>
        public IValueContainer GetOrAddContainer(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(NAME_NOT_NULL);
            }
            IValueContainer result;
            using (new DbgLock(ContainersCollection))
            {
                // The lock on this list is re-entered by CreateContainer and AddContainer on the
                // same thread, so DbgLock has to allow recursion for this to work.
                result = ContainersCollection.Find(o => NameEquals(o, name));
                if (result == null)
                {
                    result = CreateContainer(name);
                    AddContainer(result);
                }
            }
            return result;
        }

        /// <summary>
        /// Удалить все подконтейнеры 
        /// </summary>
        public void DeleteAllContainers()
        {
            using (new DbgLock(ContainersCollection))
            {
                ContainersCollection.Clear();
            }
        }
        
        public void DeleteContainer(string name)
        {
            DeleteContainerWithState(name);
        }

        /// <summary>
        /// Удалить контейнер по имени и вернуть результат удаления 
        /// </summary>
        public SettingsContainerState DeleteContainerWithState(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException();
            }
            SettingsContainerState result = SettingsContainerState.None;
            using (new DbgLock(ContainersCollection))
            {
                // Every child with this name is removed; Deleted means at least one was.
                if (ContainersCollection.RemoveAll(o => NameEquals(o, name)) != 0)
                {
                    result = SettingsContainerState.Deleted;
                }
            }
            return result;
        }
#endregion Containers

        public object Clone()
        {
            // MemberwiseClone shares the lists and _uniqueState; the lists are then replaced so
            // the clone does not alias the source.
            var clone = (ValueContainer)MemberwiseClone();
            // A list that was never created stays null in the clone and is not created here.
            if (_containersCollection != null)
            {
                clone._containersCollection = new List<IValueContainer>(ContainersCollection.Count);
                foreach (IValueContainer insideContainer in ContainersCollection)
                {
                    // Each subcontainer is cloned recursively, so the whole tree is deep copied as
                    // far as each child's Clone goes.
                    var cloneCont = (IValueContainer)insideContainer.Clone();
                    clone.ContainersCollection.Add(cloneCont);
                }
            }
            if (_valuesCollection != null)
            {
                clone._valuesCollection = new List<ValueBase>(ValuesCollection.Count);
                foreach (ValueBase val in ValuesCollection)
                {
                    // Values are copied through ValueBase.Clone; how deep that copy goes depends
                    // on ValueBase.
                    var newVal = (ValueBase)val.Clone();
                    clone.ValuesCollection.Add(newVal);
                }
            }
            return clone;
        }
    }
}
