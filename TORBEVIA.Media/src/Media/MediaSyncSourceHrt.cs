/*
 * Generates periodic sync ticks on a dedicated highest-priority thread and fans them out to
 * registered targets. SourceHrt runs the timing loop: it measures elapsed time with a Stopwatch,
 * waits between ticks with short Socket.Select timeouts, advances a media timestamp by one period
 * per tick and raises OnSyncEvent. MediaSyncSourceHrt owns one SourceHrt, forwards Start, Stop and
 * SetPeriod to it, and on each event calls OnSync on a copy of its target list, passing itself as
 * the source.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
	public class MediaSyncSourceHrt : IMediaSyncSourceHrt
	{
		private SourceHrt sourceHrt;
		private string _toStringVal;

		public MediaSyncSourceHrt(IDebugLog dbgLog, ICreatingParams prms = null)
		{
			sourceHrt = new SourceHrt(dbgLog);
			sourceHrt.OnSyncEvent += new SyncEvent(OnHrtSyncEvent);
			Name = prms != null ? prms.RuntimeId : string.Empty;
		}

		List<IMediaSyncTarget> syncTargets = new List<IMediaSyncTarget>();

		public bool Start(MediaTime from, MediaTime period)
		{
			return sourceHrt.Start(from, period);
		}
		public bool Stop()
		{
			return sourceHrt.Stop();
		}
		public bool SetPeriod(MediaTime period)
		{
			return sourceHrt.SetPeriod(period);
		}

		public IEnumerable<IMediaSyncTarget> SyncTargets
		{
			get
			{
				var list = new List<IMediaSyncTarget>();
				using(new DbgLock(syncTargets)) {
					list.AddRange(syncTargets);
				}
				return list;
			}
		}

		public void AddSyncTarget(IMediaSyncTarget target)
		{
			using(new DbgLock(syncTargets)) {
				syncTargets.Add(target);
			}
		}

		public void DelSyncTarget(IMediaSyncTarget target)
		{
			using(new DbgLock(syncTargets)) {
				syncTargets.Remove(target);
			}
		}

		public long HighTimerTicks { get { return sourceHrt.HighTimerTicks; } }

		/// <summary>
		/// This runs on the sync thread. The targets are copied under the lock and called outside
		/// it, so a target may add or remove targets during OnSync without changing the list being
		/// iterated.
		/// </summary>
		void OnHrtSyncEvent(MediaTime time)
		{
			var targets = new List<IMediaSyncTarget>();
			using(new DbgLock(syncTargets)) {
				targets.AddRange(syncTargets);
			}
			foreach(var target in targets) {
				target.OnSync(this, time);
			}
		}

		public string Name { get; private set; }

		public override string ToString()
		{
			if(string.IsNullOrEmpty(_toStringVal)) {
				return _toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd(new char[] { '.' }); ;
			} else {
				return _toStringVal;
			}
		}
	}

	public class SourceHrt
	{
		public SyncEvent OnSyncEvent;
		System.Threading.CancellationTokenSource operationCts;
		System.Threading.Thread syncThread;
		MediaTime mediaTimeFrom;
		MediaTime mediaTimeCurrent;
		MediaTime mediaTimePeriod;
		IDebugLogStream debugLogStream;

		Stopwatch highTimer = new Stopwatch();

		public bool Start(MediaTime from, MediaTime period)
		{
			// If the loop is already running with the same period, only the timeline is rewound to
			// from, and the thread and Stopwatch keep going; a different period stops the thread
			// and starts a fresh one.
			if(operationCts != null) {
				debugLogStream.Write(LogLevelEnum.Info, "Restart", "Start");
				if(mediaTimePeriod == period) {
					mediaTimeFrom = from;
					using(new DbgLock(mediaTimeCurrent)) {
						mediaTimeCurrent = MediaTime.CreateFromSecondsInTicks(from.Seconds);
					};
					return true;
				} else {
					this.Stop();
				}
			}
			debugLogStream.Write(LogLevelEnum.Info, "Start", "Start");

			mediaTimeFrom = from;
			mediaTimeCurrent = MediaTime.CreateFromSecondsInTicks(from.Seconds);
			mediaTimePeriod = period;

			operationCts = new CancellationTokenSource();
			// Restarting the Stopwatch while the thread begins with nextSyncTime at 0 makes the
			// first tick fire at once.
			highTimer.Restart();
			syncThread = new Thread(SyncThreadWork) { Name = "MediaSyncSourceHrtThread", Priority = ThreadPriority.Highest };
			syncThread.Start();

			return true;
		}

		public bool Stop()
		{
			debugLogStream.Write(LogLevelEnum.Info, "Stop", "Stop");

			if(operationCts == null) {
				return true;
			}

			if(operationCts != null)
				operationCts.Cancel();
			// Stop waits up to one second for the thread to see the cancellation, which it checks
			// after each wait of at most a millisecond and between ticks.
			try {
				if(syncThread != null)
					syncThread.Join(1000);
			} catch(Exception) {
			}
			highTimer.Stop();

			if(operationCts != null) {
				operationCts.Dispose();
				operationCts = null;
			}

			return true;
		}
		public bool SetPeriod(MediaTime period)
		{
			using(new DbgLock(mediaTimePeriod)) {
				mediaTimePeriod = period;
			}
			return true;
		}

		void SyncThreadWork()
		{
			debugLogStream.Write(LogLevelEnum.Info, "Begin thread", "SyncThreadWork");

			// The token is captured once, so this thread keeps watching its own cancellation
			// source even after Stop replaces operationCts.
			var cancellationToken = operationCts.Token;

			var mediaTime = mediaTimeFrom;
			var mediaTimeE = mediaTimeFrom;

			var mtp = mediaTimePeriod.Ticks;

			var nextSyncTime = 0L;

			var readList = new System.Collections.ArrayList();

			// The socket serves only as a Select target, so each Select below acts as a bounded
			// sleep.
			var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			socket.Bind(new IPEndPoint(IPAddress.Any, 0));

			while(!cancellationToken.IsCancellationRequested) {

				// Because the period is reread at the top of each loop, SetPeriod takes effect
				// from the next tick.
				using(new DbgLock(mediaTimePeriod)) {
					mtp = mediaTimePeriod.Ticks;
				}

				while(true) {
					var tix = highTimer.Elapsed.Ticks;
					if( tix >= nextSyncTime ) {
						// If the loop falls behind by more than two periods, the missed ticks are
						// skipped. Example with an mtp of 100000: a nextSyncTime of 100000 at tix
						// 350000 is below 150000, so it resets to 350000; at tix 250000 it is not,
						// so ticks fire back to back at 100000 and 200000 to catch up.
						if( nextSyncTime < (tix - mtp*2) ) {
							debugLogStream.Write( LogLevelEnum.Warning, string.Format( "Reset hrt ticks {0} to tiks {1}", nextSyncTime, tix ), "SyncThreadWork" );
							nextSyncTime = tix;
						}
						break;
					}
					var tixWaitMcs = (int)(nextSyncTime - tix);
					// Elapsed ticks are 100 ns, so dividing by 10 gives the microseconds Select
					// expects. A gap of 5000 ticks waits 500 µs, and the wait is capped at 1000 µs
					// so that the time and cancellation are rechecked at least every millisecond.
					// A gap under 10 ticks fires at once.
					var tixWait = tixWaitMcs / 10;
					if( tixWait > 0 ) {
						tixWait = Math.Min( tixWait, 1000 );
						readList.Clear();
						readList.Add(socket);
						Socket.Select( readList, null, null, tixWait );
					} else {
						break;
					}
					if(cancellationToken.IsCancellationRequested) {
						debugLogStream.Write(LogLevelEnum.Info, "Exit thread #2", "SyncThreadWork");
						return;
					}
				}

				using(new DbgLock(mediaTimeCurrent)) {
					mediaTime = mediaTimeCurrent;
					// The timestamp and, below, nextSyncTime both advance by the period's Ticks,
					// so MediaTime ticks are used in the same units as the Stopwatch's elapsed
					// ticks.
					mediaTimeCurrent += mtp;
				}

				if(OnSyncEvent != null) {
					mediaTimeE.SetLE( mediaTime );
					OnSyncEvent( mediaTimeE );
				}

				nextSyncTime += mtp;
			}

			debugLogStream.Write(LogLevelEnum.Info, "Exit thread", "SyncThreadWork");
		}

		public SourceHrt(IDebugLog dbgLog)
		{
			debugLogStream = dbgLog.GetStream("MediaSyncSourceHrtStream");
		}

		public long HighTimerTicks { get { return highTimer.Elapsed.Ticks; } }
	}
}
