/*
 * Timeline item for a signalogram, holding its request, data source, loading task and the
 * SignalogramInfo it displays. Changes inside the current SignalogramInfo are relayed as this
 * item's own notifications with a "SignalogramInfo." prefix. The setter detaches the handler from
 * the old info object and attaches it to the new one, so only the current object feeds this item.
 */
namespace Controls.Signalogram.Models
{
    using TORBEVIA.Media;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows;

    public class SignalogramItemModel : BaseItemModel, ISignalogramItemModel
    {
        private SignalogramInfo _SignalogramInfo;

        public string Url
        {
            get;
            set;
        }

        public SignalogramRequest Request
        {
            get;
            set;
        }


        public ISignalogramData SignalogramData
        {
            get;
            set;
        }

        public Task Task
        {
            get;
            set;
        }

        public SignalogramInfo SignalogramInfo
        {
            get
            {
                return _SignalogramInfo;
            }
            set
            {
                if (_SignalogramInfo != value)
                {
                    // Detaching first stops a replaced info object from still raising events
                    // through this item; null or non-notifying values are skipped by the helper.
                    AddRemovePropertyChangedHandler(_SignalogramInfo, false, SignalogramInfo_PropertyChanged);
                    _SignalogramInfo = value;
                    AddRemovePropertyChangedHandler(_SignalogramInfo, true, SignalogramInfo_PropertyChanged);
                    OnPropertyChanged("SignalogramInfo");
                }
            }
        }

        void AddRemovePropertyChangedHandler(object source, bool is_add, PropertyChangedEventHandler handler)
        {
            var source_bo = source as INotifyPropertyChanged;
            if (source_bo != null)
            {
                if (is_add)
                {
                    source_bo.PropertyChanged += handler;
                }
                else
                {
                    source_bo.PropertyChanged -= handler;
                }
            }
        }

        void SignalogramInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // For example, RaiseDataChanged on the info arrives here and is raised as
            // "SignalogramInfo.Data".
            OnPropertyChanged("SignalogramInfo." + e.PropertyName);
        }
    }
}
