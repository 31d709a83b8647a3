/*
 * Runs a dedicated thread that completes queued edit operations. AddOperation enqueues and signals
 * an AutoResetEvent; the thread then wakes, drains the queue, calls EndCommitOperation and then
 * Dispose on each operation, and waits again. Dispose cancels, signals and joins that thread.
 */
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace TORBEVIA.ScheduleManager.Editor
{
	public class EditOperationQueueManager : IDisposable
	{
		public event CheckEditOperation OnCheckEditOperation;

		Thread managerThread;
		AutoResetEvent operationResetEvent;
		CancellationTokenSource operationCts;
		ConcurrentQueue<IEditOperation> operationQueue;

		public EditOperationQueueManager()
		{
			operationQueue = new ConcurrentQueue<IEditOperation>();
			operationCts = new CancellationTokenSource();
			operationResetEvent = new AutoResetEvent(false);
			managerThread = new Thread(EditOperationQueueThread);
			managerThread.Name = "EditOperationQueueManager thread";
			managerThread.Start();
		}

		public void AddOperation(IEditOperation operation)
		{
			operationQueue.Enqueue(operation);
			operationResetEvent.Set();
		}

		void EditOperationQueueThread()
		{
			CancellationToken token = operationCts.Token;
			while (!token.IsCancellationRequested)
			{
				// Several Sets before this wait collapse into one wake-up, so the inner loop
				// drains every queued operation rather than taking just one.
				operationResetEvent.WaitOne();
				
				IEditOperation operation;
				while (operationQueue.TryDequeue(out operation))
				{
					// Every queued operation must implement IEditOperationAsyncCommit; this cast
					// is unchecked.
					var asyncCommit = (IEditOperationAsyncCommit)operation;
					asyncCommit.EndCommitOperation();
					var disposable = operation as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
		}

		public void Dispose()
		{
			// The Set wakes a waiting thread so it drains the queue, sees the cancelled token and
			// exits; without it, Join would block forever.
			operationCts.Cancel();
			operationResetEvent.Set();
			try
			{
				managerThread.Join();
			}
			catch(ThreadInterruptedException ex)
			{
				MediaScheduleServerManager.DebugStream.WriteException(ex, null, "Dispose");
			}

            operationCts.Dispose();
			operationResetEvent.Dispose();
		}
	}
}
