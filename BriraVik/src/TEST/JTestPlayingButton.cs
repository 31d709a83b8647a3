/*
 * Playing-button entry whose 100 ms timer advances PlayPosition by 0.1 per tick. Once PlayPosition
 * passes the PlayDuration of 10, it wraps to 0, which gives a cycle of about ten seconds.
 * JTestPlayingState is the observable collection that holds these entries.
 */
using System;
using Infrastructure.Prism;
using NJM.Model;
using System.Timers;

namespace BriraVik.TEST
{
    class JTestPlayingButton : NotificationObjectEx, IPlayingButton, IDisposable
    {
        public string ButtonId { get; set; }

        public float PlayPosition { get; set; }

        public float PlayDuration { get; set; }

        public ButtonStates State { get; set; }

        private Timer _timer = new Timer(100);

        public JTestPlayingButton(string buttonId)
        {
            ButtonId = buttonId;
            State = ButtonStates.Awaiting;
            // Elapsed fires on a thread-pool thread, so the PlayPosition notification comes from
            // that thread.
            _timer.Elapsed += TimerOnElapsed;
            _timer.Enabled = true;
            PlayDuration = 10;
        }

        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            PlayPosition += (float)0.1;
            RaisePropertyChanged("PlayPosition");
            if (PlayPosition > PlayDuration)
            {
                PlayPosition = 0;
            }
        }

        public void Dispose()
        {
            // Unhooking the handler before disposing keeps later ticks from reaching this object.
            _timer.Elapsed -= TimerOnElapsed;
            _timer.Dispose();
        }
    }

    public class JTestPlayingState : System.Collections.ObjectModel.ObservableCollection<NJM.Model.IPlayingButton>, NJM.Model.IPlayingState
    {
    }
}
