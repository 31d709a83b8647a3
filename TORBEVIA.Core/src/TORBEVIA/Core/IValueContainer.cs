using System.Collections;
using System.Collections.Generic;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Представляет интерфейс для создаваемых пользователем контейнеров
    /// </summary>
    public interface IValueContainer: IName, System.ICloneable
    {
        #region Values

        /// <summary>
        /// Получить enumerator по значениям в текущем контейнере 
        /// </summary>
        System.Collections.Generic.IEnumerable<IValue> Values
        {
            // Implementations may return null; the tracer and ForEach check for it.
            get;
        }

        /// <summary>
        /// Добавить значение в текущий контейнер
        /// </summary>
        /// <param name="v">Значение для добавления</param>
        void AddValue(IValue v);

        /// <summary>
        /// Добавить значение в текущий контейнер
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="value">Значение</param>
        void AddValue(string name, object value);

        /// <summary>
        /// Получить значение в текущем контейнере по имени
        /// </summary>
        /// <param name="name">Имя значения в контейнере</param>
        /// <returns>Найденное значение в текущем контейнере или null в случае отсутствия значения</returns>
        object GetValue(string name);

        /// <summary>
        /// В случае если значения с таким именем нет в текущей коллекции то добавляет его и возвращает добавленное,
        /// в противном случае отдает существующий элемент
        /// </summary>
        object GetOrAddValue(string name, object addedValue);

        /// <summary>
        /// В случае если значения с таким именем нет то добавляет его и возвращает добавленное,
        /// в противном случае отдает существующий элемент
        /// </summary>
        object GetOrAddValue(string name, System.Func<object> valueFactory);

        /// <summary>
        /// Получить значение в текущем контейнере по имени
        /// </summary>
        /// <param name="result_type">Тип для преобразования</param>
        /// <param name="name">Имя значения в текущем контейнере</param>
        /// <returns>Найденное значение в текущем контейнере или null в случае отсутствия значения</returns>
        object GetValue(System.Type result_type, string name);

        /// <summary>
        /// Установить значение
        /// </summary>
        /// <param name="name">Имя значения</param>
        /// <param name="value">Значение</param>
        void SetValue(string name, object value);

        /// <summary>
        /// Удалить все значения из текущего контейнера
        /// </summary>
        void DeleteAllValues();

        /// <summary>
        /// Удалить значение по имени
        /// </summary>
        /// <param name="name">Имя значения в текущем контейнере</param>
        void DeleteValue(string name);

       /// <summary>
        /// Получить interface IValue в текущем контейнере по имени 
        /// </summary>
        /// <param name="name">Имя значения в контейнере</param>
        /// <returns>Найденное значение в текущем контейнере или null в случае отсутствия значения</returns>
        IValue FindValue(string name);

        #endregion Values

        #region Containers

        /// <summary>
        /// Получить enumerator по подконтейнерам текущего контейнера 
        /// </summary>
        IEnumerable<IValueContainer> Containers
        {
            // May be null in other implementations; CopyContainer and ShallowCopyFrom do not check
            // for it.
            get;
        }
        
        /// <summary>
        /// Создать контейнер на основании текущего контейнера
        /// </summary>
        /// <param name="name">Имя создаваемого контейнера</param>
        /// <returns>Созданный контейнер</returns>
        IValueContainer CreateContainer(string name);
        
        /// <summary>
        /// Добавить контейнер в текущий контейнер
        /// </summary>
        /// <param name="c">Добавляемый контейнер</param>
        void AddContainer(IValueContainer c);
        
        /// <summary>
        /// Получить контейнер по имени
        /// </summary>
        /// <param name="name">Имя контейнера</param>
        /// <returns>Найденный контейнер или null, в случае отсутствия контейнера с указанным именем</returns>
        IValueContainer GetContainer(string name);
        
        /// <summary>
        /// Получить существующий контейнер или добавить в текущий существующий контейнер новый
        /// </summary>
        /// <param name="name">Имя контейнера</param>
        IValueContainer GetOrAddContainer(string name);
        
        /// <summary>
        /// Удалить все подконтейнеры 
        /// </summary>
        void DeleteAllContainers();

        /// <summary>
        /// Удалить контейнер по имени
        /// </summary>
        void DeleteContainer(string name);

        #endregion Containers
    }
}
