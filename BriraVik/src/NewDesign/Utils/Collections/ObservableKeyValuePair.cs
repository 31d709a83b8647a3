/*
 * Holds a mutable key and value that raise change notifications through the base notifier.
 */
namespace BriraVik.NewDesign.Utils.Collections
{
    public class ObservableKeyValuePair<TKey, TValue> : BaseNotifier
    {
        private TKey _key;

        private TValue _value;

        /// <summary>
        /// Fields are set directly here, so construction raises no notifications.
        /// </summary>
        public ObservableKeyValuePair(TKey key, TValue value)
        {
            this._key = key;
            this._value = value;
        }

        public TKey Key
        {
            get
            {
                return this._key;
            }
            // Notifies on every assignment, even when the new key equals the old one.
            set
            {
                this._key = value;
                this.OnPropertyChanged("Key");
            }
        }

        public TValue Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
                this.OnPropertyChanged("Value");
            }
        }
    }
}
