/*
 * Common base for items placed on the time axis: a start T0 and end Tk with change notification.
 * The property setters raise their own name only when the value changes. ChangeTime and AddTime
 * write both fields at once and raise a single "Time" notification.
 */
namespace Controls.Signalogram.Models
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;

    public abstract class BaseItemModel : IBaseItemModel, INotifyPropertyChanged
    {
        private TimeSpan _T0;
        private TimeSpan _Tk;

        public TimeSpan T0
        {
            get { return _T0; }
            set
            {
                if (_T0 != value)
                {
                    _T0 = value;
                    OnPropertyChanged();
                }
            }
        }

        public TimeSpan Tk
        {
            get { return _Tk; }
            set
            {
                if (_Tk != value)
                {
                    _Tk = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Listeners watching T0 or Tk by name are not notified here, only through "Time", and the
        /// notification is raised even when nothing changed.
        /// </summary>
        public void ChangeTime(TimeSpan t0, TimeSpan tk)
        {
            _T0 = t0;
            _Tk = tk;
            OnPropertyChanged("Time");
        }

        /// <summary>
        /// Shifts the item while keeping its length: T0 = 5 s, Tk = 8 s and dt = 2 s give 7 s and
        /// 10 s.
        /// </summary>
        public void AddTime(TimeSpan dt)
        {
            _T0 = _T0.Add(dt);
            _Tk = _Tk.Add(dt);
            OnPropertyChanged("Time");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var eh = PropertyChanged;
            if (eh != null)
            {
                eh(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
