/*
 * Steps through up to three text lines, skipping empty ones, and sends each as a PS event through
 * RDSEvents.PS.Send, holding it for the per-line duration. Start sends the first line at once and,
 * unless already finished, starts a repeating timer whose Elapsed handler sends each following
 * line. Wrapping past the last non-empty line counts one repetition, and the timer stops once
 * repetitions reach the count. A stopwatch started with the timer feeds CompletesInMs.
 */
using System.Linq;
using System.Text;
using System.Timers;
using System.Diagnostics;

namespace RDSDirectControl
{
	class PSAction
	{
		/// <summary>
		/// The lines array needs at least this many entries, because the scans index every slot
		/// below this bound.
		/// </summary>
		public const int MaxLines = 3;

		private string _sender;
		private string[] _lines;
		private string _inlineText;
		private int _duration;
		private int _count;
		private Timer _timer;
		private Stopwatch _sw;

		private int _usedLines;
		private int _curLine;
		private int _nextLine;
		private int _repeated;


		public PSAction(string sender, string[] lines, int duration, int count)
		{
			_sender = sender;
			_lines = lines;
			_duration = duration;
			_count = count;

			_usedLines = 0;
			StringBuilder sb = new StringBuilder();
			foreach (string line in lines)
				if (!string.IsNullOrEmpty(line))
				{
					_usedLines++;
					if (sb.Length > 0)
						sb.Append(", ");
					sb.Append(line);
				}

			_inlineText = sb.ToString();

			_curLine = 0;
			// FirstUsedLine falls back to slot 0 when every line is empty.
			_nextLine = FirstUsedLine();
			_repeated = 0;
		}

		private int FirstUsedLine()
		{
			for (int line = 0; line < MaxLines; line++)
				if (!string.IsNullOrEmpty(_lines[line]))
					return line;
			return 0;
		}

		public void Start()
		{
			DoOnce();

			if (!this.Finished)
			{
				_timer = new Timer();
				_timer.AutoReset = true;
				_timer.Interval = _duration;
				_timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
				_timer.Start();

				_sw = new Stopwatch();
				_sw.Start();
			}
		}


		private void DoOnce()
		{
			if (this.Finished) return;

			RDSEvents.PS.Send(_sender, _lines[_nextLine], _duration, 1);
			
			_curLine = _nextLine;
			_nextLine = -1;

			for (int line = _curLine + 1; line < MaxLines; line++)
			{
				if (!string.IsNullOrEmpty(_lines[line]))
				{
					_nextLine = line;
					break;
				}
			}

			// No later non-empty line means one full pass ended: count it and wrap to the first
			// non-empty line.
			if (_nextLine < 0)
			{
				_repeated++;
				_nextLine = FirstUsedLine();
			}
		}



		public string CurrentLine
		{
			get
			{
				if (_lines != null)
					return _lines[_curLine];
				return null;
			}
		}


		public bool Finished
		{
			get
			{
				// A count of zero or less never finishes, so the timer repeats indefinitely. A
				// zero total, from zero duration or no used lines, finishes before anything is
				// sent. Example: duration 2000 with two used lines and count 3 gives a 12000 ms
				// total, and the action finishes after six sends.
				return (_count > 0 &&
					(TotalDurationMs == 0 || _repeated >= _count));
			}
		}

		public string InlineText
		{
			get
			{
				return _inlineText;
			}
		}

		public long TotalDurationMs
		{
			get
			{
				return _duration * _usedLines * _count;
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

		private void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			DoOnce();

			if (this.Finished)
			{
				_timer.Stop();
				_timer = null;
			}
		}
	}
}
