/*
 * Computes a button's countdown from its playing counterpart: Update subtracts the play position
 * from BackTimerMaxTime, clamps the result at zero, caps it at the button's Duration and flags the
 * final seconds. The required owner is read afresh on every Update call. Enabled combines the
 * owner's BackTimerEnabled setting with an internal flag that Update clears once the countdown
 * reaches zero.
 */
using System;
using BriraVik.NewDesign.Utils;

namespace BriraVik.NewDesign.Buttons.ViewModels
{
    /// <summary>
    /// ViewModel для таймера обратного отчета
    /// </summary>
    public class ButtonBackCounterViewModel : BaseNotifier
    {
        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="parrent_button">Кнопка-владелец, обязательный аргумент</param>
        /// <exception cref="ArgumentNullException">Если обязательный аргумент null</exception>
        public ButtonBackCounterViewModel(BaseButtonViewModel parrent_button)
        {
            if (parrent_button == null)
                throw new ArgumentNullException("parrent_button");

            this.ParrentButton = parrent_button;
        }

        #endregion

        /// <summary>
        /// Обновляет оставшееся время
        /// </summary>
        public void Update()
        {
            if (this.ParrentButton.OriginalPlayingButton == null)
            {
                // With no playing counterpart the timer is re-armed, and the displayed values keep
                // their last results.
                _timerEnabled = true;
                return;
            }

            if (this.ParrentButton.OriginalPlayingButton.State != NJM.Model.ButtonStates.Playing)
            {
                _timerEnabled = true;
            }

            // Example: a maximum of 300 s and a play position of 290 s leave 10 s.
            var time_span = BackTimerMaxTime.Subtract(TimeSpan.FromSeconds(ParrentButton.OriginalPlayingButton.PlayPosition));
            if (time_span.TotalSeconds <= 0)
            {
                time_span = TimeSpan.Zero;
                _timerEnabled = false;
            }
            // The countdown never exceeds the button's own duration: with Duration 8, the 10 s
            // above shows as 8 s.
            BackTimerTime = ParrentButton.OriginalButton.Duration < time_span.TotalSeconds
                                    ? TimeSpan.FromSeconds(ParrentButton.OriginalButton.Duration)
                                    : time_span;

            // The extra 0.999 counts a fractional remainder as part of the last seconds: with a
            // threshold of 5, 5.5 s qualifies because 5.5 <= 5.999.
            BackTimerLastSeconds = BackTimerTime.TotalSeconds <= ParrentButton.OriginalButton.BackTimerLastSeconds + 0.999;
        }

        private bool _timerEnabled = true;

        public BaseButtonViewModel ParrentButton { get; private set; }

        /// <summary>
        /// Время обратного отсчета (00:05:35)
        /// </summary>
        public TimeSpan BackTimerTime { set; get; }

        /// <summary>
        /// В последних секундах?
        /// </summary>
        public bool BackTimerLastSeconds { get; set; }

        /// <summary>
        /// Максимальное время обратного отсчета
        /// </summary>
        public TimeSpan BackTimerMaxTime { set; get; }

        /// <summary>
        /// Флаг: обратный таймер включен?
        /// </summary>
        public bool Enabled
        {
            get { return this.ParrentButton.OriginalButton.BackTimerEnabled && _timerEnabled; }
        }

        public double BackTimerFontSize { get; set; }
    }
}
