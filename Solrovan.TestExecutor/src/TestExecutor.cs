/*
 * Runs registered test actions one by one on a dedicated background thread and reports pass or
 * fail through an event. Callers enqueue class containers, built either by reflecting over an
 * MSTest-attributed object or by wrapping a native function that returns an error code, then call
 * Start to signal the worker. The worker drains the queue, runs actions through the main-thread
 * context where required, logs each failure and raises Completed once per drain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

using D23API;
using D3API.Common.Helpers;

using Solrovan.Sys;

using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Solrovan
{
	public class TestExecutor : IDisposable
	{
		private const string KEY = "TestExecutor";
		private const string CLASS_METHOD_FORMAT = "Class name = {0} Method name = {1}";
		private const string MAIN = "MAIN";

		/// <summary>
		/// Lazy with isThreadSafe true builds at most one executor through the parameterless
		/// constructor, so the worker thread starts on first access to Value.
		/// </summary>
		public static readonly Lazy<TestExecutor> Instance = new Lazy<TestExecutor>(true);

		private readonly Thread _executorThread;
		private readonly AutoResetEvent _resetEvent;
		private readonly CancellationTokenSource _cts;

		private readonly Queue<TestClassContainer> _queue;

		public event Action<bool> Completed;

		private bool _isDisposed;

		public TestExecutor()
		{
			D23Environment.DebugLogImpl.Register(KEY, KEY, true);

			_resetEvent = new AutoResetEvent(false);
			_cts = new CancellationTokenSource();

			_queue = new Queue<TestClassContainer>();

			_executorThread = new Thread(Execute)
			{
				IsBackground = true,
				Priority = ThreadPriority.BelowNormal,
				Name = "Test Executor Thread"
			};

			_executorThread.Start();
		}

		public void AddTestClass(object obj)
		{
			Type testClassType = obj.GetType();
			// An object whose type lacks TestClassAttribute is ignored without error.
			var testClass = testClassType.GetCustomAttributes(typeof(TestClassAttribute), false).Cast<TestClassAttribute>().FirstOrDefault();
			if (testClass == null)
			{
				return;
			}

			var testClassContainer = new TestClassContainer(testClassType.Name);

			// Only public instance methods are scanned, and attributes are matched in the order
			// initialize, cleanup, test, so a method carrying several is used only for the first.
			// CreateDelegate throws unless the method is parameterless and returns void. A later
			// method with the same attribute overwrites an earlier one.
			foreach (MethodInfo methodInfo in testClassType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				object[] attributes = methodInfo.GetCustomAttributes(false);

				if (attributes.Length == 0)
				{
					continue;
				}

				var initializeAttribute = attributes.OfType<ClassInitializeAttribute>().FirstOrDefault();
				if (initializeAttribute != null)
				{
					testClassContainer.ClassInitializeMethod = (Action) Delegate.CreateDelegate(typeof(Action), obj, methodInfo);
					continue;
				}

				var cleanupAttribute = attributes.OfType<ClassCleanupAttribute>().FirstOrDefault();
				if (cleanupAttribute != null)
				{
					testClassContainer.ClassCleanupMethod = (Action) Delegate.CreateDelegate(typeof(Action), obj, methodInfo);
					continue;
				}

				var testMethod = attributes.OfType<TestMethodAttribute>().FirstOrDefault();

				if (testMethod == null)
				{
					continue;
				}

				// IsUseUIThread keeps its default of true, so reflected tests run through the
				// main-thread context.
				var testContainer = new TestMethodContainer(methodInfo.Name, methodInfo.ReflectedType.FullName);
				testContainer.TestMethod = (Action) Delegate.CreateDelegate(typeof(Action), obj, methodInfo);
				testClassContainer.Methods.Enqueue(testContainer);
			}

			AddTestClass(testClassContainer);
		}

		public void AddTestClass(TestClassContainer testClass)
		{
			_queue.Enqueue(testClass);
		}

		/// <summary>
		/// A return of zero means success; for example, a return of 3 from a test named X throws
		/// with the message Name=X; Code=3. Each native test gets its own unnamed container, so the
		/// begin and end actions wrap only that test.
		/// </summary>
		public void AddNativeTestClass(string name, string info, bool isUseUIThread, Func<int> testMethod, Action beginTestMethod, Action endTestMethod)
		{
			var testContainer = new TestMethodContainer(name, info);
			testContainer.IsUseUIThread = isUseUIThread;
			testContainer.TestMethod = () =>
				{
                    int result;
                    try
                    {
                        result = testMethod();
                    }
                    catch (Exception e)
                    {
                        throw new Exception(string.Format("Name={0}", name), e);
                    }

					if (result != 0)
					{
						throw new Exception(string.Format("Name={0}; Code={1}", name, result));
					}

					D23Environment.DebugLogImpl.DoDbgLog(MAIN, "Self test ok", name);
				};

			var testClassContainer = new TestClassContainer(string.Empty);
			testClassContainer.ClassInitializeMethod = beginTestMethod;
			testClassContainer.ClassCleanupMethod = endTestMethod;
			testClassContainer.Methods.Enqueue(testContainer);

			AddTestClass(testClassContainer);
		}

		public void Start()
		{
			_resetEvent.Set();
		}

		private void Execute()
		{
			CancellationToken ct = _cts.Token;
			var waitHandles = new WaitHandle[] { ct.WaitHandle, _resetEvent };

			// Loops so that Start can be called again; each signal drains whatever is queued at
			// that moment and then raises Completed, even when nothing was queued.
			while (!_cts.IsCancellationRequested)
			{
				int waitResult = WaitHandle.WaitAny(waitHandles);

				// When both handles are signalled, WaitAny returns the lowest index, so
				// cancellation at index 0 wins and the worker exits without running queued tests.
				if (waitHandles[waitResult] == ct.WaitHandle)
				{
					return;
				}

				Exception lastException = null;

				while (_queue.Count > 0)
				{
					TestClassContainer testClassContainer = _queue.Dequeue();

					while (testClassContainer.Methods.Count > 0)
					{
						TestMethodContainer packagingMethod = testClassContainer.Methods.Dequeue();

						D23Environment.DebugLogImpl.DoDbgLog(KEY, "Begin executing test method", string.Format(CLASS_METHOD_FORMAT, testClassContainer.Name, packagingMethod.Name));

						try
						{
							// Initialize and cleanup run around every method, not once per class;
							// cleanup is skipped only if initialize throws.
							if (testClassContainer.ClassInitializeMethod != null)
							{
								ActionToSendCallBack(testClassContainer.ClassInitializeMethod);
							}

							try
							{
								if (packagingMethod.IsUseUIThread)
								{
									ActionToSendCallBack(packagingMethod.TestMethod);
								}
								else
								{
									packagingMethod.TestMethod();
								}
							}
							finally
							{
								if (testClassContainer.ClassCleanupMethod != null)
								{
									ActionToSendCallBack(testClassContainer.ClassCleanupMethod);
								}
							}
						}
						catch (Exception e)
						{
							// The failure is recorded and the loop moves on, so one failing test
							// does not stop the rest of the queue.
							lastException = e;

							FentetorException.AssertAndLog(e.Message);

							string message = ExceptionToStringExpander.GetExpandedException(e);
							D23Environment.DebugLogImpl.DoDbgLog(KEY, "Exception in test method", message, EVT_LOG_TYPE.DL_ERROR);
						}

						D23Environment.DebugLogImpl.DoDbgLog(KEY, "End executed test method", string.Format(CLASS_METHOD_FORMAT, testClassContainer.Name, packagingMethod.Name));
					}
				}

				if (lastException == null)
				{
					D23Environment.DebugLogImpl.DoDbgLog(MAIN, "All Self test ok", "TestRunner");
				}

				OnCompleted(lastException == null);
			}
		}

		private void OnCompleted(bool result)
		{
			Action<bool> temp = Completed;
			if (temp != null)
			{
				temp(result);
			}
		}

		/// <summary>
		/// SynchronizationContext.Send blocks the worker until the action has run in the
		/// main-thread context; an exception raised there is captured and rethrown here, where the
		/// try blocks in Execute can catch it.
		/// </summary>
		private void ActionToSendCallBack(Action action)
		{
			Exception exc = null;

			var callBack = new SendOrPostCallback(o =>
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					exc = e;
				}
			});

			SolrovanEnvironment.PluginManagerImpl.MainThreadContext.Send(callBack, null);

			if (exc != null)
				throw exc;
		}

		public void Dispose()
		{
			if (_isDisposed)
				return;

			_isDisposed = true;

			// Set wakes a waiting worker, which then sees the cancellation. A worker in the middle
			// of a drain finishes it first, because cancellation is checked only at the top of its
			// loop. The thread is given up to 20000 ms to end.
			_cts.Cancel();
			_resetEvent.Set();
	
			try
			{
				_executorThread.Join(20000);
			}
			catch(Exception e)
			{
				string message = ExceptionToStringExpander.GetExpandedException(e);
				D23Environment.DebugLogImpl.DoDbgLog(KEY, "Dispose", string.Format("Could not close TestExecutor by timeout {0} miliseconds! Exception = {1}", 20000, message), EVT_LOG_TYPE.DL_ERROR);
			}

			_cts.Dispose();
			_resetEvent.Dispose();
		}
	}
}
