/*
 * Holds the latest main and peak level for binding and flags the level as undefined when no new
 * value arrives within a timeout. Each change to Value clears the flag and restarts a one-shot
 * timer; when the timer fires, it sets the flag, and both properties report changes through
 * PropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Threading;

namespace Peakmeter.ViewModels
{
    public struct PeakMeterValue
    {
        public double MainLevel { get; private set; }
        public double PeakLevel { get; private set; }

        public PeakMeterValue(double mainLevel, double peakLevel) : this()
        {
            MainLevel = mainLevel;
            PeakLevel = peakLevel;
        }
    }

    /// <summary>
    /// Только для работы в лвьюэ
    /// </summary>
    public class PeakMeterLevel : INotifyPropertyChanged
    {
        Timer timer;
        public int NotDefinedTimeout { get; set; }
        public PeakMeterLevel()
        {
            this.NotDefinedTimeout = 5000;
            // A period of -1 makes the timer fire only once, 5000 ms after construction if Value
            // is never set; a later NotDefinedTimeout takes effect at the next reset.
            this.timer = new Timer(this.OnTimer,null, NotDefinedTimeout,-1);
        }

        private PeakMeterValue _Value;
        public PeakMeterValue Value
        {
            get { return _Value; }
            set
            {
                // Struct equality compares both levels, so an unchanged reading does not restart
                // the timer.
                if (_Value.Equals(value))
                    return;
                _Value = value;
                this.ResetTimer();
                OnPropertyChanged();               
            }
        }

        private bool _LevelNotDefined;
        public bool LevelNotDefined
        {
            get { return _LevelNotDefined; }
            protected set
            {
                if (_LevelNotDefined == value)
                    return;
                _LevelNotDefined = value;
                OnPropertyChanged();
            }
        }

        private void ResetTimer()
        {
            this.LevelNotDefined = false;
            timer.Change(NotDefinedTimeout, -1);
        }

        private void OnTimer(object state)
        {
            // Runs on a thread-pool thread, so PropertyChanged handlers for this change are called
            // there.
            this.LevelNotDefined = true;
        }

        #region Реализация интерфейса INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    } 
}
