/*
 * Wraps a source object of type T as a dynamic object, so that member reads and writes by name are
 * forwarded by reflection to the public properties of the wrapped instance. SetSource must be
 * called with an instance of T first; until then every dynamic read or write fails. Writes that
 * change a value raise PropertyChanged with the property name, so listeners see edits made through
 * the wrapper.
 */
using System.ComponentModel;
using System.Dynamic;
using System.Runtime.CompilerServices;

namespace Infrastructure.Editors
{
    public class BaseEditorTypeViewModel<T> : DynamicObject, Contracts.Editors.IEditorTypeViewModel, INotifyPropertyChanged
    {

        #region Обработка событий

        public event PropertyChangedEventHandler PropertyChanged;


        protected void OnPropertyChanged([CallerMemberName]string name = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion


        /// <summary>
        /// Looks the property up on the runtime type of the source, so properties of a subtype of T
        /// are reachable too; returning false for an unknown name lets the binder report the member
        /// as missing.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;

            if (_Source == null)
                return false;


            string name = binder.Name;

            // определяем тип данных
            var sourceType = _Source.GetType();
            // получаем информацию о свойстве
            var prop = sourceType.GetProperty(name);

            if (prop == null)
                return false;

            result = prop.GetValue(_Source);
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            if (_Source == null)
                return false;


            string name = binder.Name;

            // определяем тип данных
            var sourceType = _Source.GetType();
            // получаем информацию о свойстве
            var prop = sourceType.GetProperty(name);

            if (prop == null)
                return false;

            var oldvalue = prop.GetValue(_Source);
            // An equal value, including null over null, returns true without setting the property
            // or raising PropertyChanged.
            if (Equals(oldvalue, value))
                return true;


            prop.SetValue(_Source, value);

            OnPropertyChanged(name);
            return true;
        }


        private T _Source;

        public bool SetSource(object data)
        {
            // Data that is null or not a T returns false and leaves the current source in place.
            var result = data is T;

            if (result)
                _Source = (T)data;

            return result;
        }

        public object GetSource()
            => _Source;

    }
}
