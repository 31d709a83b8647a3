/*
 * Toggles a boolean state at a fixed interval using a periodic Timer and reports each change
 * through StateChanged. Start sets the state on and reports it before the timer runs; Stop halts
 * the timer and reports off only if the state was on. Ticks come from a thread-pool timer, so
 * StateChanged handlers may run off the caller's thread.
 */
using System;

namespace SYLARIA.Time
{
	public class BlinkerStateEventArgs : EventArgs
	{
		public BlinkerStateEventArgs(bool state)
		{
			State = state;
		}

		public bool State { get; protected set; }
	}

	public class Blinker
	{
		#region -Public Constructor-
		public Blinker()
		{
			_timer.Periodic = true;
			_timer.Interval = DefaultInterval;
			_timer.Elapsed += new EventHandler(timer_Elapsed);
		}
		#endregion

		#region -Public Start and Stop methods-
		public void Start()
		{
			_state = true;
			RaiseStateChanged(_state);

			_timer.Start();
		}

		public void Stop()
		{
			_timer.Stop();

			if (_state)
			{
				_state = false;
				RaiseStateChanged(_state);
			}
		}
		#endregion

		#region -Public Properites-
		public bool State
		{
			get
			{
				return _state;
			}

			// Setting State raises no event; the next tick toggles from the new value.
			set
			{
				_state = value;
			}
		}

		public int Interval
		{
			get
			{
				return _timer.Interval;
			}

			set
			{
				_timer.Interval = value;
			}
		}
		#endregion

		#region -Public Events-
		public event EventHandler<BlinkerStateEventArgs> StateChanged;

		private void RaiseStateChanged(bool state)
		{
			if (StateChanged != null)
			{
				StateChanged(this, new BlinkerStateEventArgs(state));
			}
		}
		#endregion

		#region -Private Methods-
		private void timer_Elapsed(object sender, EventArgs e)
		{
			_state = !_state;
			RaiseStateChanged(_state);
		}
		#endregion

		#region -Private Fields-
		private const int DefaultInterval = 350;

		protected bool _state;
		protected SYLARIA.Time.Timer _timer = new SYLARIA.Time.Timer();
		#endregion
	}
}
