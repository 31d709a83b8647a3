using System;
using System.Collections.Concurrent;

namespace CommonUtils.Collections
{
	/// <summary>
	/// Signals only when an item lands in an empty queue, checked before and after the enqueue, so
	/// a woken consumer should drain the whole queue.
	/// </summary>
	public class ConcurrentQueueWithSignal<T> : ConcurrentQueue<T>
	{
		private readonly Action _signal;


		public ConcurrentQueueWithSignal(Action signal)
		{
			_signal = signal ?? throw new ArgumentNullException("signal");
		}


		/// <summary>
		/// This hides the base method. An Enqueue made through a ConcurrentQueue&lt;T&gt; reference
		/// does not signal.
		/// </summary>
		public new void Enqueue(T item)
		{
			var was_empry = IsEmpty;
			base.Enqueue(item);
			if (was_empry || Count == 1)
			{
				_signal();
			}
		}
	}
}
