using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Order in which queued callbacks run: a higher priority runs before a lower one, callbacks of one priority in
    /// the order they were queued.
    /// </summary>
    public enum ActionPriority
    {
        Low,
        Normal,
        High,
    }

    /// <summary>
    /// A call that a <see cref="QueueFunctionExecutor"/> makes on its own thread.
    /// </summary>
    public interface ICallBack
    {
        void Execute();
    }

    /// <summary>
    /// Raises an event handler with the sender and the arguments given when it was queued.
    /// </summary>
    public class EventHandlerCallBack<T> : ICallBack
    {
        private readonly EventHandler<T> _handler;
        private readonly object _sender;
        private readonly T _args;

        public EventHandlerCallBack(EventHandler<T> handler, object sender, T args)
        {
            _handler = handler;
            _sender = sender;
            _args = args;
        }

        public void Execute()
        {
            _handler?.Invoke(_sender, _args);
        }
    }

    /// <summary>
    /// Runs the callbacks queued to it one after another on a background thread of its own, so that events leave
    /// the threads (sockets, timers) that raised them. A callback that throws is traced; the next one runs.
    /// </summary>
    public class QueueFunctionExecutor : IDisposable
    {
        private readonly Queue<ICallBack>[] _queues =
            { new Queue<ICallBack>(), new Queue<ICallBack>(), new Queue<ICallBack>() };
        private readonly object _sync = new object();
        private bool _isDisposed;

        public string Name { get; private set; }

        public QueueFunctionExecutor(string name)
        {
            Name = name;
            new Thread(Run) { IsBackground = true, Name = name }.Start();
        }

        public void RegisterCallBack(ICallBack call_back, ActionPriority priority = ActionPriority.Normal)
        {
            lock (_sync)
            {
                if (_isDisposed)
                    return;
                _queues[(int)priority].Enqueue(call_back);
                Monitor.Pulse(_sync);
            }
        }

        private void Run()
        {
            while (true)
            {
                ICallBack next = null;
                lock (_sync)
                {
                    while (!_isDisposed && (next = Dequeue()) == null)
                        Monitor.Wait(_sync);
                    if (_isDisposed)
                        return;
                }
                try
                {
                    next.Execute();
                }
                catch (Exception e)
                {
                    Trace.WriteLine($"{Name}: callback failed: {e}");
                }
            }
        }

        private ICallBack Dequeue()
        {
            for (var i = _queues.Length - 1; i >= 0; i--)
                if (_queues[i].Count > 0)
                    return _queues[i].Dequeue();
            return null;
        }

        /// <summary>
        /// Stops the thread after the callback that runs now; the callbacks still queued are dropped.
        /// </summary>
        public void Dispose()
        {
            lock (_sync)
            {
                _isDisposed = true;
                foreach (var queue in _queues)
                    queue.Clear();
                Monitor.Pulse(_sync);
            }
        }
    }

    /// <summary>
    /// Executors shared by name: the first get of a name creates its executor, each get counts a user, and the
    /// release of the last user disposes it.
    /// </summary>
    public class QueueFunctionExecutorPool
    {
        public static readonly QueueFunctionExecutorPool QueueFunctionExecutor = new QueueFunctionExecutorPool();

        private readonly Dictionary<string, KeyValuePair<TORBEVIA.Core.QueueFunctionExecutor, int>> _executors =
            new Dictionary<string, KeyValuePair<TORBEVIA.Core.QueueFunctionExecutor, int>>();

        public TORBEVIA.Core.QueueFunctionExecutor GetFunctionExecutor(string name)
        {
            lock (_executors)
            {
                _executors.TryGetValue(name, out var entry);
                var executor = entry.Key ?? new TORBEVIA.Core.QueueFunctionExecutor(name);
                _executors[name] = new KeyValuePair<TORBEVIA.Core.QueueFunctionExecutor, int>(executor, entry.Value + 1);
                return executor;
            }
        }

        public void ReleaseFunctionExecutor(string name)
        {
            lock (_executors)
            {
                if (!_executors.TryGetValue(name, out var entry))
                    return;
                if (entry.Value > 1)
                {
                    _executors[name] = new KeyValuePair<TORBEVIA.Core.QueueFunctionExecutor, int>(entry.Key, entry.Value - 1);
                    return;
                }
                _executors.Remove(name);
                entry.Key.Dispose();
            }
        }
    }
}
