/*
 * Sends one RT text event at Start and times its display period with a one-shot timer and a
 * stopwatch. Newlines in the text become spaces before sending. When the timer fires, the elapsed
 * time is recorded and Finished becomes true. A zero duration counts as finished at once, so
 * nothing is sent and no timer starts.
 */
using System;
using System.Timers;
using System.Diagnostics;

namespace RDSDirectControl
{
	class RTAction
	{
		private string _sender;
		private string _text;
		private string _inlineText;
		private int _duration;
		private Timer _timer;
		private Stopwatch _sw;
		private int _timePassed;

		public RTAction(string sender, string text, int duration)
		{
			_sender = sender;
			_text = text;
			// Only the exact Environment.NewLine sequence becomes a space.
			_inlineText = text.Replace(Environment.NewLine, " ");
			_duration = duration;

			_timePassed = 0;
		}

		public void Start()
		{
			DoOnce();

			if (!this.Finished)
			{

				_timer = new Timer();
				_timer.AutoReset = false;
				_timer.Interval = _duration;
				_timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
				_timer.Start();

				_sw = new Stopwatch();
				_sw.Start();
			}
		}


		private void DoOnce()
		{
			if (this.Finished)
				return;

			RDSEvents.RT.Send(_sender, _inlineText, _duration);
		}

		public long TotalDurationMs
		{
			get
			{
				return _duration;
			}
		}

		public long CompletesInMs
		{
			get
			{
				if (_sw == null) return 0;
				return this.TotalDurationMs - _sw.ElapsedMilliseconds;
			}
		}

		public bool Finished
		{
			get
			{
				return (this.TotalDurationMs == 0 ||
					_timePassed >= _duration);
			}
		}

		public string InlineText
		{
			get
			{
				return _inlineText;
			}
		}



		private void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Adding the full duration is what makes Finished true after the single tick.
			_timePassed += _duration;
			_timer.Stop();
			_timer = null;
		}
	}
}
