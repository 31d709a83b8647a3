/*
 * A placeholder item bound in place of a value that may not be loaded yet. Subscribing to
 * PropertyChanged counts as demand and raises NeedData, and assigning Data notifies both Data and
 * IsLoading. Key and Index fix the wrapper's place in the owning list.
 */
using System;
using System.ComponentModel;

namespace WrapperCollection
{
    public class DataWrapper<TKey, TValue> : INotifyPropertyChanged
    {
        TValue _Data;

        public event Action<DataWrapper<TKey, TValue>> NeedData;

        public event Action<DataWrapper<TKey, TValue>> NotNeedData;

        event PropertyChangedEventHandler PrePropertyChanged;

        /// <summary>
        /// Handlers are kept in PrePropertyChanged. Adding one raises NeedData first, and removing
        /// one clears IsInUse and raises NotNeedData, even when other handlers remain.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _IsInUse = true;

                if (NeedData != null)
                {
                    NeedData(this);
                }

                PrePropertyChanged += value;
            }
            remove
            {
                PrePropertyChanged -= value;

                _IsInUse = false;

                if (NotNeedData != null)
                {
                    NotNeedData(this);
                }
            }
        }

        public DataWrapper(TKey key, int index)
        {
            Data = default(TValue);
            Index = index;
            Key = key;
        }

        public TKey Key { get; protected set; }

        public int Index { get; protected set; }

        /// <summary>
        /// For a value type TValue, the boxed value never equals null, so IsLoading is then always
        /// false.
        /// </summary>
        public bool IsLoading { get { return Object.Equals(_Data, null); } }

        public TValue Data
        {
            get
            {
                return _Data;
            }
            set
            {
                _Data = value;
                OnPropertyChanged("Data");
                OnPropertyChanged("IsLoading");
            }
        }

        bool _IsInUse;
        public bool IsInUse { get { return _IsInUse; } }

        public override string ToString()
        {
            return string.Format("Key={0}", Key);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PrePropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
