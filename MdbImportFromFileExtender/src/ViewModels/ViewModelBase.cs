/*
 * Base for bindable objects: raises PropertyChanged by property name and keeps DisplayName out of
 * JSON.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace MdbImportFromFileExtender.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

	    [JsonIgnore] public string DisplayName { get; set; }

        protected void OnPropertyChanged(string p)
        {
            // Copying the handler first means an unsubscribe between the check and the call cannot
            // make the call null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(p));
        }

        public virtual void Dispose()
        {
        }
    }
}
