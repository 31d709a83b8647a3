/*
 * Describes one named, typed value and raises PropertyChanged for each real change of its type,
 * name or value. The setters reject a null type or name and return early without raising the event
 * when the value is unchanged. The value is created lazily from the type the first time it is read
 * while unset.
 */
using System;
using System.ComponentModel;

namespace ScriptEngineCore
{
    /// <summary>
    /// Объект
    /// </summary>
    public class ObjectInfo : INotifyPropertyChanged
    {
        #region Объявления

        /// <summary>
        /// Тип данных
        /// </summary>
        Type _Type;
        /// <summary>
        /// Наименование
        /// </summary>
        string _Name;
        /// <summary>
        /// Значение
        /// </summary>
        Object _Value;

        /// <summary>
        /// Регулярное выражение, отвечающее за корректность имени объекта
        /// </summary>
        static System.Text.RegularExpressions.Regex re_VarName =
            new System.Text.RegularExpressions.Regex(@"\b[_A-Za-zа-яА-Я][_A-Za-zа-яА-Я0-9]*\b",
                System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace |
                System.Text.RegularExpressions.RegexOptions.Compiled);

        #endregion

        #region Перегружаемые функции

        /// <summary>
        /// Вывод в строку
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Тип
        /// </summary>
        public Type Type
        {
            get { return _Type; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Type is null");

                if (_Type == value)
                    return;

                _Type = value;
                this.RaisePropertyChanged("Type");
            }
        }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Name is null");
                if (_Name == value)
                    return;

                System.Text.RegularExpressions.MatchCollection ms = re_VarName.Matches(value);
                // A name passes only if the pattern finds exactly one run: "a b" gives two matches
                // and fails, and "1a" gives none because its letter does not start at a word
                // boundary.
                if (ms.Count != 1)
                    throw new ArgumentException("Name is not valid");
                _Name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Значение
        /// </summary>
        public object Value
        {
            get
            {
                // A null value is replaced on read by a new instance of the type, such as 0 for
                // int; reference types need a public parameterless constructor here. This
                // assignment raises no PropertyChanged.
                if (_Value == null && _Type != null)
                    _Value = Activator.CreateInstance(_Type);
                return _Value;
            }
            set
            {
                // This is a reference comparison, so a freshly boxed value type never equals the
                // stored box, and setting 5 over 5 still raises the event.
                if (_Value == value)
                    return;
                _Value = value;
                this.RaisePropertyChanged("Value");
            }
        }

        #endregion

        #region Инфраструктура INotifyPropertyChanged

        /// <summary>
        /// Событие в связи с изменением значения свойства
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Вызов обработчика в связи с изменением значения свойства
        /// </summary>
        /// <param name="propertyName">Наименование свойства</param>
        private void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps a handler removed on another thread between
            // the check and the call from causing a null call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
