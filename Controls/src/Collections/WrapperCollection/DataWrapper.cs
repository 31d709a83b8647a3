 /*
  * A placeholder with a key and an index whose loaded value is exposed to dynamic binding, so a
  * view can bind to names the type does not declare. Subscribing to PropertyChanged marks the
  * wrapper in use and raises NeedData, so the owner can fill Data on demand. Unsubscribing clears
  * the mark and raises NotNeedData, so the owner can release it. Reading a dynamic member looks
  * the name up in the loaded value's Params.
  */
 using System;
 using System.Dynamic;
 using System.ComponentModel;
 using System.Runtime.CompilerServices;

namespace Controls.Collections.WrapperCollection
{
    public class DataWrapper<TKey, TValue> : DynamicObject, INotifyPropertyChanged
        where TValue : IDataWrapperValue
    {
        #region Properties
        public TKey Key { get; protected set; }

        public int Index { get; protected set; }

        public bool IsLoading 
        {
            get
            {
                // When TValue is a reference type, this is true from construction until a value is
                // assigned.
                return _Data == null;
            }
        }

        private TValue _Data;
        public TValue Data 
        {
            get
            {
                return _Data;
            }
            set
            {
                _Data = value;
                // An empty property name tells WPF bindings that every property changed, so
                // IsLoading and all dynamic members refresh together.
                OnPropertyChanged("");
            }
        } 
        #endregion

        public event Action<DataWrapper<TKey, TValue>> NeedData;
        public event Action<DataWrapper<TKey, TValue>> NotNeedData;
        private event PropertyChangedEventHandler PrePropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // NeedData runs before the new handler is attached, so a change that NeedData
                // raises synchronously does not reach this handler.
                _IsInUse = true;
                if (NeedData != null)
                    NeedData(this);
                PrePropertyChanged += value;
            }
            remove
            {
                PrePropertyChanged -= value;
                // The flag is a single bool rather than a count, so it reflects only the latest
                // add or remove.
                _IsInUse = false;
                if (NotNeedData != null)
                    NotNeedData(this);
            }
        }

        public DataWrapper(TKey key, int index)
        {
            // Going through the setter also raises a change, but no handlers can be attached yet.
            Data = default(TValue);
            Index = index;
            Key = key;
        }

        private bool _IsInUse = false;
        public bool IsInUse
        {
            get
            {
                return _IsInUse;
            }
        }

        public override string ToString()
        {
            return string.Format( "Key={0}", Key);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PrePropertyChanged != null)
            {
                PrePropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            string name = binder.Name;
            // Every name succeeds, so bindings to unknown members get null instead of a binding
            // error.
            result = GetValue(name);
            return true;
        }

        protected virtual object GetValue(string name)
        {
            // Returns null both while nothing is loaded and when the key is absent from Params.
            if (Data == null || !Data.Params.ContainsKey(name))
                return null;
            return Data.Params[name];
        }
    }

}
