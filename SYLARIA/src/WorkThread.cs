/*
 * Runs a dedicated thread that raises Process, then waits for a Work call and for that Process run
 * to finish before raising it again, until Stop or Abort. Process is raised once right after
 * Start, without any Work call. With signalAsync the handlers run through BeginInvoke and
 * ProcessedCallback signals completion; otherwise they run on the worker thread and completion is
 * signalled straight after. Finished is raised on the worker thread when the loop ends.
 */
using System;
using System.Threading;

namespace SYLARIA
{
	/// <summary>
	/// Class to implement a working thread. Basically a thred receiving event IO requests
	/// and raising an event in working thread context. Blocks until done.
	/// Synchronous/Blocking respectively.
	/// </summary>
	public class WorkThread
	{
		#region -Public Constructor-
		public WorkThread()
		{
			// Pairing each wait with the stop event lets Stop end any wait in ProcessProc.
			_workStopped = new ManualResetEvent[] { _workEvent, _stoppedEvent };
			_processedStopped = new ManualResetEvent[] { _processedEvent, _stoppedEvent };
			_processedCallback = new AsyncCallback(ProcessedCallback);
		}
		#endregion

		#region -Public Start/Work/Stop/Abort methods-
		public virtual void Start()
		{
			Start(true);
		}

		public virtual void Start(bool signalAsync)
		{
			// Ignored while running; after a stop, a new thread is created and all four events are
			// reset.
			if (!_stopped)
			{
				return;
			}

			_signalAsync = signalAsync;
			_thread = new Thread(new ThreadStart(ProcessProc));
			_thread.IsBackground = _isBackgroundThread;
			_thread.Priority = _priority;
			_thread.Name = string.Format("WorkThread[{0}]", GetHashCode());
			_stopped = false;

			_workEvent.Reset();
			_processedEvent.Reset();
			_stoppedEvent.Reset();
			_finishedEvent.Reset();

			_thread.Start();
		}

		public virtual void Work()
		{
			_workEvent.Set();
		}

		public virtual void Stop(bool wait)
		{
			if (_stopped)
			{
				return;
			}

			_stopped = true;

			_stoppedEvent.Set();

			if (wait)
			{
				_finishedEvent.WaitOne();
			}
		}

		public virtual void Abort()
		{
			_stopped = true;

			_stoppedEvent.Set();

			if (_thread != null)
			{
				_thread.Abort();
			}
		}
		#endregion

		#region -Public Properites-
		public bool BackgroundThread
		{
			get
			{
				return _isBackgroundThread;
			}

			set
			{
				_isBackgroundThread = value;

				if (_thread != null)
				{
					_thread.IsBackground = value;
				}
			}
		}

		public ThreadPriority Priority
		{
			get
			{
				return _priority;
			}

			set
			{
				_priority = value;

				if (_thread != null)
				{
					_thread.Priority = value;
				}
			}
		}

		public bool Stopped
		{
			get
			{
				return _stopped;
			}
		}
		#endregion

		#region -Public Events-
		public virtual event EventHandler Process;
		public virtual event EventHandler Finished;

		protected virtual void RaiseProcess()
		{
			if (Process != null)
			{
				if (_signalAsync)
				{
					// BeginInvoke accepts only a single-target delegate, so the current invocation
					// list is wrapped in one that calls Process.Invoke; handlers added later miss
					// this round.
					EventHandler invoker = new EventHandler(Process.Invoke);
					invoker.BeginInvoke(this, EventArgs.Empty, _processedCallback, invoker);
				}
				else
				{
					Process(this, EventArgs.Empty);
					_processedEvent.Set();
				}
			}
		}

		protected virtual void RaiseFinished()
		{
			if (Finished != null)
			{
				Finished(this, EventArgs.Empty);
			}
		}
		#endregion

		#region -Private Methods-
		private void ProcessProc()
		{
			while (!_stopped)
			{
				_processedEvent.Reset();

				// The work event is reset only once its wait has passed, so a Work call made during
				// this Process starts the next cycle rather than being lost.
				RaiseProcess();

				WaitHandle.WaitAny(_workStopped);
				_workEvent.Reset();

				if (!_stopped)
				{
					// Needs Process handlers: with none, RaiseProcess never sets _processedEvent,
					// and the thread waits here until Stop.
					WaitHandle.WaitAny(_processedStopped);
				}
			}

			// _finishedEvent is set before Finished runs, so Stop(true) can return while Finished
			// handlers are still running.
			_finishedEvent.Set();
			RaiseFinished();
		}

		private void ProcessedCallback(IAsyncResult ar)
		{
			try
			{
				var del = (EventHandler)ar.AsyncState;

				if (del != null)
				{
					// EndInvoke rethrows a handler's exception; it is discarded so that
					// _processedEvent is still set and the loop goes on.
					del.EndInvoke(ar);
				}
			}
			catch (Exception) { }

			_processedEvent.Set();
		}
		#endregion

		#region -Private Fields-
		private Thread _thread;
		private ThreadPriority _priority = ThreadPriority.Normal;
		private bool _isBackgroundThread;
		private ManualResetEvent[] _workStopped;
		private ManualResetEvent[] _processedStopped;
		private AsyncCallback _processedCallback;

		protected bool _stopped = true;
		protected bool _signalAsync = true;
		private ManualResetEvent _workEvent = new ManualResetEvent(false);
		private ManualResetEvent _processedEvent = new ManualResetEvent(false);
		private ManualResetEvent _stoppedEvent = new ManualResetEvent(false);
		private ManualResetEvent _finishedEvent = new ManualResetEvent(false);

		#endregion
	}
}
