/*
 * Sends a tree of SaymonObject nodes to the API proxy from a one-second repeating timer, which
 * runs only while IsActive is true and a root has been set. Each tick first counts down every
 * node's send interval. If the previous tick's send is still running, the tick stops there.
 * Otherwise it makes two passes over the root's children: the first looks up missing ids, and the
 * second posts data for nodes that have an id. A lookup or post that fails clears an id, so the
 * next tick tries again.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Solrovan.Sys;
using D3API.Common.Helpers;
using StateTree.SaymonSpace.BL.States;
using Timer = System.Timers.Timer;

namespace StateTree.SaymonSpace.BL
{
	public class SaymonSyncManager : IDisposable
	{
		private readonly SaymonApiProxy _apiProxy;
		private readonly Timer _timer;
		private SaymonObject _root;
		private bool _isActive;
		/// <summary>
		/// Re-entrancy counter: only the tick that raises it from 0 to 1 sends; overlapping ticks
		/// see more than 1 and return until the finally block sets it back to 0.
		/// </summary>
		private int _sendingLock;

		public SaymonSyncManager( SaymonApiProxy api_proxy )
		{
			_apiProxy = api_proxy;
			// The interval is in milliseconds, and with AutoReset the timer repeats until it is
			// stopped.
			_timer = new Timer(1000.0);
			_timer.Elapsed += TimerOnElapsed;
			_timer.AutoReset = true;
		}

		public bool IsActive
		{
			get
			{
				return _isActive;
			}
			set
			{
				_isActive = value;
				UpdateTimerState();
			}
		}

		/// <summary>
		/// Null is ignored, so once a root is set it stays non-null, which the recursive countdown
		/// on each tick depends on.
		/// </summary>
		public void UpdateRoot( SaymonObject saymon_object )
		{
			if( saymon_object == null)
			{
				return;
			}
			_root = saymon_object;
			UpdateTimerState();
		}

		private void UpdateTimerState()
		{
			// Setting IsActive before any root exists leaves the timer off until UpdateRoot
			// supplies one.
			if( IsActive && !_timer.Enabled && _root != null)
			{
				_timer.Start();
			}
			else if( !IsActive && _timer.Enabled )
			{
				_timer.Stop();
			}
		}

		private async void TimerOnElapsed( object sender, System.Timers.ElapsedEventArgs e )
		{
			// Intervals count down on every tick, even when the send below is skipped because an
			// earlier one is still awaiting.
			DecrementSendInterval( _root );
			if( Interlocked.Increment( ref _sendingLock ) > 1 )
			{
				// Locked, one instance already in progress
				return;
			}
			try
			{
				await SendDataAsync();
			}
			catch( Exception exception )
			{
				DebugLog.DoDbgLog( "SaymonSyncManager", "SendDataAsync", exception.GetExpandedException(), EVT_LOG_TYPE.DL_ERROR );
			}
			finally
			{
				Interlocked.Exchange( ref _sendingLock, 0);
			}
		}

		private async Task SendDataAsync()
		{
			SaymonObject root = _root;
			if( root == null || string.IsNullOrEmpty( root.Id ) )
			{
				return;
			}
			var child_objects = root.Children.Select( x => x.Value );
			foreach( var child_object in child_objects )
			{
				await CheckSaymonId( child_object );
			}

			// NOT AN ERROR!
			child_objects = root.Children.Select( x => x.Value );
			// This pass starts only after every lookup has finished, so nodes that got an id
			// during this tick are posted in the same tick.
			foreach( var child_object in child_objects )
			{
				await UpdateSaymonData( child_object );
			}
		}
		private void DecrementSendInterval( SaymonObject saymon_object )
		{
			saymon_object.DecrementInterval();
			foreach( var pair in saymon_object.Children )
			{
				DecrementSendInterval( pair.Value );
			}
		}

		private async Task CheckSaymonId( SaymonObject saymon_object )
		{
			// A missing id is looked up by the parent's id, the node's name and its class id.
			if( string.IsNullOrEmpty( saymon_object.Id ) )
			{
				saymon_object.Id = await _apiProxy.GetObjectIdAsync(saymon_object.Parent.Id, saymon_object.Name, saymon_object.ClassId);
				if( string.IsNullOrEmpty( saymon_object.Id ) )
				{
					// When the lookup fails, the parent's id is also cleared, unless the parent is
					// the root, so the next tick looks the parent up again as well.
					if( saymon_object.Parent != null && !ReferenceEquals( saymon_object.Parent, _root ) )
					{
						saymon_object.Parent.Id = null;
					}
				}
			}
			// Children are visited only under a node that has an id, because their lookup uses it
			// as the parent id.
			if( !string.IsNullOrEmpty(saymon_object.Id ) )
			{
				var child_objects = saymon_object.Children.Select( x => x.Value );
				foreach( var child_object in child_objects )
				{
					await CheckSaymonId( child_object );
				}
			}
		}
		private async Task UpdateSaymonData( SaymonObject saymon_object)
		{
			if( !string.IsNullOrEmpty( saymon_object.Id ) )
			{
				bool res = true;
				// A node with no data, or whose interval is not yet due, counts as a success, so
				// its children are still visited.
				if( saymon_object.Data != null && saymon_object.CheckSendInterval() )
				{
					res = await _apiProxy.PostObjectDataAsync(saymon_object.Id, saymon_object.Data.ToString());
				}
				if(!res)
				{
					// A failed post clears the id, so the next lookup pass finds the object again,
					// and its children are skipped for this tick.
					saymon_object.Id = null;
					saymon_object.ResetSendInterval();
				}
				else
				{
					var child_objects = saymon_object.Children.Select(x => x.Value);
					foreach (var child_object in child_objects)
					{
						await UpdateSaymonData(child_object);
					}
				}
			}
		}

		public void Dispose()
		{
			_timer?.Dispose();
		}
	}
}
