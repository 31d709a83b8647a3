/*
 * Provides a thread-safe reference counter, a service response carrying a success flag and error
 * text, and an observable settings container. SettingsContainer wraps an IValueContainer and
 * forwards each value and sub-container operation to it. After an add or delete that takes effect,
 * it raises ValueChanged or ContainerChanged. Its wrapped container, option and localized name are
 * the data-contract members that get serialized. SettingsEventArgs carries the affected name and a
 * state enum to subscribers.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;

#region --- STRUCTURES -----------------------------------------------------------------------------------------------

namespace TORBEVIA.Core
{
    //=============================================================================================
    /// <summary>
    /// Реализация подсчета ссылок на объект
    /// Таким образом счет ссылок не повлияет на сериализацию содержащего этот счет объекта 
    /// </summary>
    public class ReferenceCounter
    {
        /// <summary>
        /// Увеличивает счетчик ссылок
        /// </summary>
        public void AddRef()
        {
            Interlocked.Increment(ref _count);
        }
        /// <summary>
        /// Уменьшает счетчик ссылок
        /// </summary>
        /// <returns>true, если счетчик обнулился</returns>
        public bool Release()
        {
            // The decrement is atomic, so concurrent AddRef and Release calls never lose a count;
            // only the caller whose decrement reaches exactly 0 gets true.
            int val = Interlocked.Decrement(ref _count);
            // The throw happens after the decrement, so the counter stays negative afterwards.
            if (val < 0)
                throw new Exception("Reference counter < 0");
            return 0 == val;
        }
        /// <summary>
        /// Возвращает текущее количество ссылок
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }
        }
        /// <summary>
        /// Счетчик ссылок
        /// </summary>
        private int _count = 0;
    }
}
#endregion

namespace TORBEVIA.Core
{
    /// <summary>
    /// response service base вспомогательный класс для формирования ответа на запросы к сервису
    /// </summary>
    [Serializable]
    public class ServiceResponseBase
    {
        /// <summary>
        /// Создает response service со статусом успешного вызова
        /// </summary>
        public ServiceResponseBase()
            : this(true, null)
        {
        }
        /// <summary>
        /// Создает response service с заданной информацией об ошибке.
        /// Статус будет считаться как неуспешный
        /// </summary>
        /// <param name="errorText">Текст ошибки</param>
        public ServiceResponseBase(string errorText)
            : this(false, errorText)
        {
        }
        /// <summary>
        /// Создает response service с заданными статусом и информацией об ошибке
        /// </summary>
        /// <param name="isSuccess">Признак успешного выполнения</param>
        /// <param name="errorText">Текст ошибки</param>
        public ServiceResponseBase(bool isSuccess, string errorText)
        {
            IsSuccess = isSuccess;
            ErrorText = errorText;
        }

        public bool IsSuccess
        {
            get;
            set;
        }
        public string ErrorText
        {
            get;
            set;
        }

        /// <summary>
        /// Записывает информацию об исключении и помечает вызов как ошибку
        /// </summary>
        /// <param name="e">Исключение</param>
        public void WriteException(Exception e)
        {
            // The whole exception is expanded to text by ExceptionExpander, then stored as an
            // error.
            string s = CommonUtils.Log.Helpers.ExceptionExpander.Expand(e);
            WriteError(s);
        }
        /// <summary>
        /// Записывает текст ошибки и помечает вызов как ошибку
        /// </summary>
        /// <param name="errorText">Текст ошибки</param>
        public void WriteError(string errorText)
        {
            // Both fields change together, so a response always ends up failed with the latest
            // text, whatever state it was created in.
            IsSuccess = false;
            ErrorText = errorText;
        }
    }
}
#region --- SETTINGS -------------------------------------------------------------------------------------------------
namespace TORBEVIA.Core
{
    //=============================================================================================
    #region ItemChanged
    public class SettingsEventArgs<T> : EventArgs where T: struct, IConvertible
    {
        public SettingsEventArgs(string propName, T state)
        {
            // The name is assigned before it is tested; a null or empty name throws
            // ArgumentNullException.
            if (string.IsNullOrEmpty(PropertyName = propName))
                throw new ArgumentNullException();
            State = state;
        }
        public string PropertyName { get; private set; }

        public T State { get; private set; }
    }
    public class SettingsValueEventArgs : SettingsEventArgs<SettingsValueState>
    {
        public SettingsValueEventArgs(string propName, SettingsValueState state) : base(propName, state) { }
    }
    public class SettingsContainerEventArgs : SettingsEventArgs<SettingsContainerState>
    {
        public SettingsContainerEventArgs(string propName, SettingsContainerState state): base(propName, state) { }
    }
    #endregion
    /// <summary>
    /// KnownType lists the concrete types that the data contract serializer may meet in the Inner
    /// field and in nested values.
    /// </summary>
    [KnownType(typeof(SettingsContainer))]
    [KnownType(typeof(SettingsValue))]
    [KnownType(typeof(ValueContainer))]
    [DataContract(Namespace = Constants.RootNameSpace)]
    public class SettingsContainer : ISettingsContainer
    {
        [DataMember(Name = "Inner")]
        private IValueContainer _valueContainer;
        #region ctors

        /// <summary>
        /// Конструктор создает корневой контейнер с предопределенными свойствами
        /// </summary>
        public SettingsContainer()
            : this("Root", "Корневой объект настроек", SettingsContainerOptions.Create)
        { 
        }
        /// <summary>
        /// The inner store is a ValueContainer that enforces unique names for both values and
        /// sub-containers.
        /// </summary>
        public SettingsContainer(string sysName, string localizedName, SettingsContainerOptions option = SettingsContainerOptions.Create)
            :this(new ValueContainer(sysName, UniqueNameInContainer.UniqueContainersName | UniqueNameInContainer.UniqueValuesName),
                localizedName, option)
        {
        }
        /// <summary>
        /// закрытый констурктор
        /// </summary>
        private SettingsContainer(IValueContainer container, string localizedName, SettingsContainerOptions option)
        {
            // A null inner container is rejected, so every member below can dereference
            // _valueContainer.
            if (container == null)
            {
                throw new ArgumentNullException();
            }
            _valueContainer = container;
            _option = option;
            _localizedName = localizedName;
        }
        #endregion

        private const string _optionProp = "Option";
        
        [DataMember(Name = "Option")]
        private SettingsContainerOptions _option;
        public SettingsContainerOptions Option
        {
            get { return _option; }
        }

        #region ISettingsValue

        public string Name
        {
            get { return _valueContainer.Name; }
        }

         /// <summary>
         /// Serialized as LocalizedName; this text is kept separately from the system Name, which
         /// comes from the inner container.
         /// </summary>
         [DataMember(Name="LocalizedName")]
         private string _localizedName;
         /// <summary>
        /// Поле со строкой для отображения в интерфейсе
        /// </summary>
        public string LocalizedName
        {
            get
            {
                return _localizedName;
            }
            set
            {
                _localizedName = value;
            }
        }

        #endregion

        #region IValueContainer implementation
        public System.Collections.Generic.IEnumerable<IValue> Values
        {
            get { return _valueContainer.Values; }
        }
        /// <summary>
        /// The event fires only after the inner add returns, so an add that throws raises nothing.
        /// </summary>
        public void AddValue(IValue v)
        {
            _valueContainer.AddValue(v);
            RaiseValueChanged(v.Name, SettingsValueState.Added);
        }

        public void AddValue(string name, object value)
        {
            _valueContainer.AddValue(name, value);
            RaiseValueChanged(name, SettingsValueState.Added);
        }


        /// <summary>
        /// The value is wrapped as a SettingsValue carrying its localized name and scope before it
        /// is stored.
        /// </summary>
        void ISettingsContainer.AddSettingsValue(string sysName, string localizedName, object value, SettingsScopes scope)
        {
            ISettingsValue v = new SettingsValue(sysName, localizedName, scope) {Value = value};
            _valueContainer.AddValue(v);
            RaiseValueChanged(sysName, SettingsValueState.Added);
        }

        public object GetValue(string name)
        {
            return _valueContainer.GetValue(name);
        }

        public object GetValue(Type result_type, string name)
        {
            return _valueContainer.GetValue(result_type, name);
        }

        /// <summary>
        /// Neither GetOrAddValue overload raises ValueChanged, even when it adds a value.
        /// </summary>
        public object GetOrAddValue(string name, object addedValue)
        {
            return _valueContainer.GetOrAddValue(name, addedValue);
        }
        public object GetOrAddValue(string name, Func<object> valueFactory)
        {
            return _valueContainer.GetOrAddValue(name, valueFactory);
        }

        IValue IValueContainer.FindValue(string name)
        {
            return _valueContainer.FindValue(name);
        }


        void IValueContainer.SetValue(string name, object value)
        {
            // This and the other WithState calls cast the inner container to ValueContainer, so
            // they need that concrete type; a None state means nothing changed, and no event is
            // raised.
            var state = ((ValueContainer)_valueContainer).SetValueWithState(name, value);
            if (state == SettingsValueState.None)
                return;
            RaiseValueChanged(name, state);
        }

        void IValueContainer.DeleteAllValues()
        {
            // Names are copied to a list before deletion so that one Deleted event can be raised
            // for each removed value; an empty container returns without calling the inner delete.
            var names = _valueContainer.Values.Select(o => o.Name).ToList();

            if (names.Count == 0)
                return;

            _valueContainer.DeleteAllValues();
            foreach (var s in names)
            {
                RaiseValueChanged(s, SettingsValueState.Deleted);
            }
        }

        void IValueContainer.DeleteValue(string name)
        {
            var state = ((ValueContainer)_valueContainer).DeleteValueWithState(name);
            if (state == SettingsValueState.None)
                return;
            RaiseValueChanged(name, state);
        }

        #region ValueChanged event
        public event EventHandler<SettingsValueEventArgs> ValueChanged;

        private void RaiseValueChanged(string propName, SettingsValueState state)
        {
            if (ValueChanged != null)
                ValueChanged(this, new SettingsValueEventArgs(propName, state));
        }

        #endregion

        #endregion

        #region IValueContainer members

        System.Collections.Generic.IEnumerable<IValueContainer> IValueContainer.Containers
        {
            get { return _valueContainer.Containers; }
        }

        /// <summary>
        /// Creates a fresh SettingsContainer with an empty localized name, but does not attach it
        /// to this container.
        /// </summary>
        public IValueContainer CreateContainer(string name)
        {
            return new SettingsContainer(name, string.Empty, SettingsContainerOptions.Create);
        }

        void IValueContainer.AddContainer(IValueContainer c)
        {
            // Only settings containers may be nested, so children can raise their own change
            // events.
            if (!(c is ISettingsContainer))
            {
                throw new ArgumentException("Container can be casted in ISettingsContainer");
            }

            _valueContainer.AddContainer(c);
            RaiseContainerChanged(c.Name, SettingsContainerState.Added);
        }

        IValueContainer IValueContainer.GetContainer(string name)
        {
            var rv = _valueContainer.GetContainer(name);
            return rv;
        }

        /// <summary>
        /// Looks up the container and, when it is missing, creates and adds it inside one DbgLock
        /// scope on the Containers collection. Unlike AddContainer, this raises no
        /// ContainerChanged.
        /// </summary>
        public IValueContainer GetOrAddContainer(string name)
        {
            IValueContainer rv;
            using (new DbgLock(_valueContainer.Containers, "@"))
            {
                rv = _valueContainer.GetContainer(name);
                if (rv == null)
                {
                    rv = CreateContainer(name);
                    _valueContainer.AddContainer(rv);
                }
            }
            return rv;
        }

        void IValueContainer.DeleteAllContainers()
        {
            // Names are captured before deletion because the inner container holds none
            // afterwards; for an empty container no events are raised.
            var names = _valueContainer.Containers.Select(o => o.Name).ToList();
            _valueContainer.DeleteAllContainers();
            foreach (var name in names)
            {
                RaiseContainerChanged(name, SettingsContainerState.Deleted);
            }
        }

        void IValueContainer.DeleteContainer(string name)
        {
            // A None state means no container had that name, so no event is raised.
            var state = ((ValueContainer)_valueContainer).DeleteContainerWithState(name);
            if (state == SettingsContainerState.None)
                return;
            RaiseContainerChanged(name, state);
        }

        #region ContainerChanged event

        public event EventHandler<SettingsContainerEventArgs> ContainerChanged;

        private void RaiseContainerChanged(string propName, SettingsContainerState state)
        {
            if (ContainerChanged != null)
                ContainerChanged(this, new SettingsContainerEventArgs(propName, state));
        }

        #endregion

        #endregion

        #region ICloneable

        public object Clone()
        {
            // The inner container is cloned and wrapped in a new SettingsContainer with the same
            // localized name and option; the new object starts with no event subscribers.
            IValueContainer v = (IValueContainer)_valueContainer.Clone();
            var rv = new SettingsContainer(v, _localizedName, _option);
            return rv;
        }
        #endregion
    }


}
#endregion //#region - SETTINGS
