using System;

namespace SYLARIA.Time
{
	/// <summary>	 
	/// A very simple thread-safe wrapper class for the 
	/// <see cref="System.Timers.Timer"/> class.
	/// <para>Allows execution of a parameter-less delegate in regular 
	/// time intervals.</para>
	/// </summary>
	public class Timer
	{
		#region -Public Constructor-
		public Timer()
		{
			_timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
		}
		#endregion

		#region -Public Start and Stop Methods-
		/// <summary>
		/// starts this timer instance
		/// </summary> 
		public void Start()
		{
			// Calling Start while running restarts the interval.
			if (!_stopped)
			{
				Stop();
			}

			_stopped = false;
			_timer.Start();
		}

		/// <summary>
		/// stops this timer instance
		/// </summary> 
		public void Stop()
		{
			_timer.Stop();

			_stopped = true;
		}
		#endregion

		#region -Public Properites-
		/// <summary>
		/// Gets a value whether the timer is currently running or not
		/// </summary> 
		public bool IsRunning
		{
			get
			{
				return !_stopped;
			}
		}

		public int Interval
		{
			get
			{
				return (int)_timer.Interval;
			}

			set
			{
				_timer.Interval = value;
			}
		}

		/// <summary>
		/// Gets or sets a value wether this timer instance should be theated as periodic timer or not.
		/// If <c>True</c>, the delegate is executed periodically, if <c>False</c>, only once.
		/// </summary> 
		public bool Periodic
		{
			get
			{
				return _timer.AutoReset;
			}

			set
			{
				_timer.AutoReset = value;
			}
		}
		#endregion

		#region -Public Events-
		/// <summary>	 
		/// <para>Occurs every time the defined interval has elapsed.</para>
		/// </summary> 
		public event EventHandler Elapsed;

		private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Drops callbacks the underlying timer delivers after Stop, since they arrive on pool
			// threads.
			if (_stopped)
			{
				return;
			}

			// A one-shot timer marks itself stopped before raising the event, so IsRunning is
			// false inside the handler.
			if (!Periodic)
			{
				_stopped = true;
			}

			if (Elapsed != null)
			{
				Elapsed(this, EventArgs.Empty);
			}
		}
		#endregion

		#region -Private Fields-
		protected System.Timers.Timer _timer = new System.Timers.Timer();
		protected bool _stopped = true;
		#endregion
	}
}
