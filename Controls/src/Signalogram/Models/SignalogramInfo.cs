/*
 * Holds signalogram samples with their pixel count, channel count and horizontal offset. Setting
 * the properties raises nothing; callers raise Data or OffsetX changes through the two Raise
 * methods after updating them.
 */
namespace Controls.Signalogram.Models
{
    using TORBEVIA.Media;
    using System.ComponentModel;
    using System.Linq;

    public class SignalogramInfo : INotifyPropertyChanged
    {
        public float[] Data
        {
            get;
            set;
        }

        public long Pixels
        {
            get;
            set;
        }

        public int Channels
        {
            get;
            set;
        }

        public double OffsetX
        {
            get;
            set;
        }

        public bool IsEmpty
        {
            get
            {
                // Null and zero-length data both count as empty.
                return Data == null || !Data.Any();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaiseDataChanged()
        {
            OnPropertyChanged("Data");
        }

        public void RaiseOffsetXChanged()
        {
            OnPropertyChanged("OffsetX");
        }

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
