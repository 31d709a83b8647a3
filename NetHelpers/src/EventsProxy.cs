/*
 * Runs event handlers asynchronously on one shared background thread instead of the thread pool.
 * Callers keep a List<IEventsQueue> per event and add or remove handlers through the proxy, and
 * each entry wraps one delegate with its own queue of pending calls. CallReferenceHandlers takes a
 * snapshot of the list and pushes one EventsHandlersContainer onto every handler queue and onto
 * the proxy queue. It then signals the worker, which drains the proxy queue and has each handler
 * drain its own queue. GetInstance hands out a single instance, which is torn down once
 * ReleaseInstance has matched every GetInstance call, or when any holder calls Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

// см. 
// http://stackoverflow.com/questions/786383/c-sharp-events-and-thread-safety
//http://stackoverflow.com/questions/2334091/c-sharp-concurrent-events-and-removal-of-event-handler
// http://stackoverflow.com/questions/13182821/can-events-pile-
// http://www.simple-talk.com/dotnet/.net-framework/dodgy-.net-delegates-that-last-forever/

namespace NetHelpers
{
    /// <summary>
    ///     Событийная хрень для тестов - очередь для событий и одна поточная их обработка
    ///     все это вместо пула потоков для больших объемов операций
    /// </summary>
    public class EventsProxy : IEventsProxy
    {
        /// <summary>
        /// Wakes the worker. Several Set calls before a wait collapse into one wake-up, which is
        /// why the worker empties the whole queue each time.
        /// </summary>
        private readonly AutoResetEvent _resetEvent = new AutoResetEvent(false);

        private Thread _thread;
        /// <summary>
        /// Number of GetInstance calls not yet matched by a ReleaseInstance call.
        /// </summary>
        private static int _instanceCount=0;
        /// <summary>
        /// The shared proxy; null before the first GetInstance and again after the final release or
        /// a Dispose.
        /// </summary>
        private static IEventsProxy _instance;
        private static object _lockObj = new object();
        private bool _isDisposed;

        private CancellationTokenSource _cts = new CancellationTokenSource();

        /// <summary>
        /// Containers waiting for the worker, each carrying the handler snapshot taken when its
        /// event was raised.
        /// </summary>
        private ConcurrentQueue<EventsHandlersContainer> _queue = new ConcurrentQueue<EventsHandlersContainer>();

        /// <summary>
        /// Private, so instances come only from GetInstance; the worker is a background thread and
        /// does not keep the process alive.
        /// </summary>
        private EventsProxy()
        {
            _thread = new Thread(EventsThreadHandler) {Name = "EventsProxy", IsBackground = true};
            _thread.Start();
        }

        /// <summary>
        /// Класс может создаваться в разных местах, но только один экземпляр будет работать с потоками, другие экземпляры будут использовать тот же инстанс 
        /// </summary>
        /// <returns></returns>
        public static IEventsProxy GetInstance()
        {
            // The first caller creates the instance and its thread. Every call, the first
            // included, increments the count, so two GetInstance calls need two ReleaseInstance
            // calls.
            using (new TORBEVIA.Core.DbgLock(_lockObj))
            {
                if (_instance == null)
                {
                    _instance = new EventsProxy();
                }
                Interlocked.Increment(ref _instanceCount);

                return _instance;
            }

        }

        /// <summary>
        /// Так как класс распаралелен, то его можно получить из разных мест. Его нужно отследить и закрыть освободив все ресурсы потоков
        /// Для такого отслеживания используем общий счетчик экземпляров.
        /// При вызове прокси класса в дочерних местах нужно вызвать метод ReleaseInstance чтобы уменьшить общий счетчик ссылок.
        /// При вызове Dispose у любого экземпляра - освобаждаются ВСЕ ресурсы.
        /// </summary>
        public static void ReleaseInstance()
        {
            IEventsProxy proxy;
            using (new TORBEVIA.Core.DbgLock(_lockObj))
            {
                // E.g. a count of 2 drops to 1 and the method returns; the next release reaches 0
                // and disposes. Extra releases push the count below zero, and it is reset to 0
                // here.
                var count = Interlocked.Decrement(ref _instanceCount);
                if (count > 0) return;
                Interlocked.Exchange(ref _instanceCount, 0);

                if (_instance == null) return;
                proxy = _instance;
                _instance = null;
            }
            // Dispose is called after leaving the DbgLock block; Dispose opens its own DbgLock
            // block on the same object.
            proxy.Dispose();

        }
        /// <summary>
        /// Waits for a signal, then dequeues every pending container and calls CallHandlers on each
        /// handler in its snapshot. Cancellation is checked only after a full drain, so Dispose
        /// must set the signal after cancelling to release the thread from WaitOne.
        /// </summary>
        private void EventsThreadHandler()
        {
            CancellationToken token = _cts.Token;
            while (!token.IsCancellationRequested) 
            {
                // Ждем, когда кто-то вызовет метод Set – в этот момент ожидание закончится
                this._resetEvent.WaitOne();            

                EventsHandlersContainer result;
                while (_queue.TryDequeue(out result))
                {
                    // CallHandlers empties the handler's whole queue. If several containers name
                    // the same handler, the first runs all of its pending events in order and the
                    // later ones find nothing left.
                    foreach (IEventsQueue eventsQueue in result.HandlersList)
                    {
                        eventsQueue.CallHandlers();
                    }
                }
            }
        }
        /// <summary>
        ///     Добавить обработчик событий
        /// </summary>
        /// <param name="handlersList">
        ///     Список обработчиков события
        /// </param>
        /// <param name="handler">
        ///     ссылка на функцию обработки события
        /// </param>
        public void AddReferenceHandler(ref List<IEventsQueue> handlersList, EventHandler handler, int defaultListSize = 2)
        {
            // A null handler throws. The list is created on first use through the ref parameter,
            // so a field that starts as null can be passed in directly.
            if (handler == null)
                throw new ArgumentNullException();

            AddReferenceHandlerBase(ref handlersList, defaultListSize);
            handlersList.Add(new EventsQueueEventArgs(handler));
        }

        public void AddReferenceHandler<T>(ref List<IEventsQueue> handlersList, EventHandler<T> handler, int defaultListSize = 2)
        {
            if (handler == null)
                throw new ArgumentNullException();
            AddReferenceHandlerBase(ref handlersList, defaultListSize);
            handlersList.Add(new EventsQueueGeneric<T>(handler));
        }

        /// <summary>
        /// A defaultListSize of zero or less falls back to the default capacity of List; a list
        /// that already exists is left unchanged.
        /// </summary>
        private void AddReferenceHandlerBase(ref List<IEventsQueue> handlersList, int defaultListSize = 2)
        {
            if (handlersList == null)
                handlersList = (defaultListSize>0)? new List<IEventsQueue>(defaultListSize) : new List<IEventsQueue>();
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift entries that are still to be visited. Every
        /// entry whose delegate equals handler is removed, and its queue is disposed, so events
        /// already queued for it are dropped.
        /// </summary>
        private static void RemoveReferenceHandlerBase(List<IEventsQueue> handlersList, object handler)
        {
            if (handlersList == null || handlersList.Count == 0)
                return;

            for (int i = handlersList.Count - 1; i >= 0; --i)
            {
                IEventsQueue queue = handlersList[i];
                if (!Equals(queue.Handler, handler)) 
                    continue;

                handlersList.RemoveAt(i);
                queue.Dispose();
            }
        }
        /// <summary>
        ///     Удалить ссылку на обработчик события
        /// </summary>
        /// <param name="handlersList">
        ///     Список обработчиков события
        /// </param>
        /// <param name="handler">
        ///     удаляемая ссылка на обработчик
        /// </param>
        public void RemoveReferenceHandler(List<IEventsQueue> handlersList, EventHandler handler)
        {
            RemoveReferenceHandlerBase(handlersList, handler);
        }

        public void RemoveReferenceHandler<T>(List<IEventsQueue> handlersList, EventHandler<T> handler)
        {
            RemoveReferenceHandlerBase(handlersList, handler);
        }

        /// <summary>
        /// A null or empty handler list raises nothing.
        /// </summary>
        private void CallReferenceHandlersBase(List<IEventsQueue> handlersList, object sender, object ea)
        {
            if (handlersList == null)
                return;

            if (handlersList.Count == 0)
                return;

            // The array fixes which handlers the worker visits for this event; handlers added
            // later are not included.
            IEventsQueue[] arr = handlersList.ToArray();
            EventsHandlersContainer container = new EventsHandlersContainer(arr, sender, ea);
            // Each handler queue receives the event before the container is queued and the signal
            // set, so by the time the worker reaches the container the handlers already hold it.
            foreach (IEventsQueue queue in handlersList)
            {
                queue.EnqueueEvent(container);
            }

            _queue.Enqueue(container);
            _resetEvent.Set();
        }
        /// <summary>
        ///     Вызвать все ссылки на обработчики события
        /// </summary>
        /// <param name="handlersList">
        ///     Список обработчиков события
        /// </param>
        /// <param name="sender">
        ///     параметр - отправитель
        /// </param>
        /// <param name="ea">
        ///     параметр - аргументы события
        /// </param>
        public void CallReferenceHandlers(List<IEventsQueue> handlersList, object sender, EventArgs ea)
        {
            CallReferenceHandlersBase(handlersList, sender, ea);
        }

        public void CallReferenceHandlers<T>(List<IEventsQueue> handlersList, object sender, T ea)
        {
            CallReferenceHandlersBase(handlersList, sender,(object)ea);
        }

        /// <summary>
        /// Marks the instance disposed. If it is the current singleton, it detaches it and resets
        /// the count. It then cancels, wakes and joins the worker, and finally disposes the token
        /// source and the event.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            using (new TORBEVIA.Core.DbgLock(_lockObj))
            {
                if (ReferenceEquals(_instance, this))
                {
                    _instance = null;
                    Interlocked.Exchange(ref _instanceCount, 0);
                }
            }
            
            _cts.Cancel();
            _resetEvent.Set();

            try
            {
                // Join blocks until the worker finishes its current drain and leaves the loop.
                _thread.Join();
            }
            catch (ThreadInterruptedException)
            {
                
                
            }
            _cts.Dispose();
            _resetEvent.Dispose();
        }
    }

    /// <summary>
    /// Pairs a sender with untyped event arguments; GetArgument casts them back to the type the
    /// handler expects.
    /// </summary>
    internal class EventContainer : IEventContainer
    {
        public object Sender { get; private set; }

        public object Arguments { get; private set; }

        public EventContainer(object sender, object args)
        {
            this.Sender = sender;
            this.Arguments = args;
        }

        public T GetArgument<T>()
        {
            return (T)Arguments;
        }
    }

    /// <summary>
    /// One raised event together with the handlers registered at that moment; a null handlers array
    /// throws.
    /// </summary>
    internal class EventsHandlersContainer : EventContainer
    {
        public EventsHandlersContainer(IEventsQueue[] handlers, object sender, object args) : base(sender, args)
        {
            HandlersList = handlers ?? throw new ArgumentNullException();
        }

        public IEventsQueue[] HandlersList;
    }

    /// <summary>
    /// Per-handler FIFO of pending events. Subclasses supply the delegate and CallHandlers, which
    /// invokes it on the worker thread once for each dequeued event.
    /// </summary>
    internal abstract class EventsQueueBase : IEventsQueue
    {
        protected ConcurrentQueue<IEventContainer> _queue = new ConcurrentQueue<IEventContainer>();
        private bool _isDisposed;

        public void EnqueueEvent(IEventContainer item)
        {
            // Once disposed, new events for this handler are ignored.
            if (_isDisposed)
                return;
            _queue.Enqueue(item);
        }

        public abstract object Handler { get; }

        public abstract void CallHandlers();

        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            IEventContainer r;
            // Dequeues and discards every pending event, so none reach the handler after removal.
            while (_queue.TryDequeue(out r))
            {


            }
        }
    }

    internal class EventsQueueEventArgs : EventsQueueBase
    {
        private EventHandler _handler;

        public EventsQueueEventArgs(EventHandler evt)
        {
            _handler = evt;
        }

        public override object Handler
        {
            get { return _handler; }
        }

        /// <summary>
        /// Calls the EventHandler once per pending event, in enqueue order, with the argument cast
        /// to EventArgs.
        /// </summary>
        public override void CallHandlers()
        {
            IEventContainer result;
            while (_queue.TryDequeue(out result))
            {
                var ea = result.GetArgument<EventArgs>();
                _handler(result.Sender, ea);
            }
        }

    }
    internal class EventsQueueGeneric<T> : EventsQueueBase
    {
        private EventHandler<T> _handler;

        public EventsQueueGeneric(EventHandler<T> evt)
        {
            _handler = evt;
        }

        public override object Handler
        {
            get { return _handler; }
        }

        /// <summary>
        /// Same as the EventArgs variant, but casts each argument to T.
        /// </summary>
        public override void CallHandlers()
        {
            IEventContainer result;
            while (_queue.TryDequeue(out result))
            {
                T ea = result.GetArgument<T>();
                _handler(result.Sender, ea);
            }
        }

    }
}
