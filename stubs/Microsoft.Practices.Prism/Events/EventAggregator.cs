// Stand-in for Prism 4's Microsoft.Practices.Prism.Events (IEventAggregator, EventAggregator,
// CompositePresentationEvent<T>, ThreadOption, SubscriptionToken; Prism is not served):
// publish/subscribe between loosely joined view models and modules.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>Where a subscriber's action runs.</summary>
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Holds one instance per event type. The synchronization context of the thread that made the
    /// aggregator (the UI thread in the shell) is handed to each event for UIThread subscribers.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                EventBase existing;
                if (!_events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType { SynchronizationContext = _context };
                    _events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>Identifies one subscription, for Unsubscribe.</summary>
    public class SubscriptionToken
    {
    }

    /// <summary>A delegate held strongly, or by a weak reference to its target.</summary>
    internal class DelegateReference
    {
        private readonly Delegate _strong;
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Type _delegateType;

        public DelegateReference(Delegate @delegate, bool keepAlive)
        {
            if (keepAlive || @delegate.Target == null)
            {
                _strong = @delegate;
                return;
            }
            _target = new WeakReference(@delegate.Target);
            _method = @delegate.Method;
            _delegateType = @delegate.GetType();
        }

        /// <summary>The delegate, or null once its target has been collected.</summary>
        public Delegate Target
        {
            get
            {
                if (_strong != null)
                    return _strong;
                var target = _target.Target;
                return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
            }
        }

        public bool Refers(Delegate @delegate)
        {
            if (_strong != null)
                return _strong == @delegate;
            return _method == @delegate.Method && ReferenceEquals(_target.Target, @delegate.Target);
        }
    }

    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, object>> _subscriptions = new List<KeyValuePair<SubscriptionToken, object>>();

        /// <summary>Context that UIThread subscribers are called on; set by the aggregator.</summary>
        public SynchronizationContext SynchronizationContext { get; set; }

        protected SubscriptionToken InternalSubscribe(object subscription)
        {
            var token = new SubscriptionToken();
            lock (_subscriptions)
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, object>(token, subscription));
            return token;
        }

        /// <summary>A snapshot of the live subscriptions, to publish to outside the lock.</summary>
        protected List<KeyValuePair<SubscriptionToken, object>> Subscriptions()
        {
            lock (_subscriptions)
                return new List<KeyValuePair<SubscriptionToken, object>>(_subscriptions);
        }

        protected void Remove(Predicate<KeyValuePair<SubscriptionToken, object>> match)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(match);
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            Remove(s => s.Key == token);
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
                return _subscriptions.Exists(s => s.Key == token);
        }

        /// <summary>Runs <paramref name="action"/> on the thread its subscriber asked for.</summary>
        protected void Dispatch(ThreadOption threadOption, Action action)
        {
            switch (threadOption)
            {
                case ThreadOption.BackgroundThread:
                    Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                    break;
                case ThreadOption.UIThread:
                    var context = SynchronizationContext ?? ApplicationContext();
                    if (context != null)
                        context.Post(_ => action(), null);
                    else
                        action();
                    break;
                default:
                    action();
                    break;
            }
        }

        /// <summary>
        /// The WPF application's dispatcher, for an aggregator made off the UI thread; null where
        /// there is no application (or no WPF, as under Mono).
        /// </summary>
        private static SynchronizationContext ApplicationContext()
        {
            try
            {
                return WpfApplicationContext();
            }
            catch (Exception)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static SynchronizationContext WpfApplicationContext()
        {
            var dispatcher = Application.Current?.Dispatcher;
            return dispatcher == null ? null : new DispatcherSynchronizationContext(dispatcher);
        }
    }

    /// <summary>An event whose subscribers receive a <typeparamref name="TPayload"/>.</summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private class Subscription
        {
            public DelegateReference Action;
            public DelegateReference Filter;
            public ThreadOption ThreadOption;
        }

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        /// <summary>
        /// Without <paramref name="keepSubscriberReferenceAlive"/> the action and filter are held
        /// weakly: the subscription ends when the subscriber is collected.
        /// </summary>
        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            return InternalSubscribe(new Subscription
            {
                Action = new DelegateReference(action, keepSubscriberReferenceAlive),
                Filter = filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive),
                ThreadOption = threadOption
            });
        }

        /// <summary>Delivers <paramref name="payload"/> to each live subscriber whose filter accepts it.</summary>
        public virtual void Publish(TPayload payload)
        {
            foreach (var entry in Subscriptions())
            {
                var subscription = (Subscription)entry.Value;
                var action = (Action<TPayload>)subscription.Action.Target;
                Predicate<TPayload> filter = null;
                if (action == null || (subscription.Filter != null && (filter = (Predicate<TPayload>)subscription.Filter.Target) == null))
                {
                    Unsubscribe(entry.Key);
                    continue;
                }
                if (filter == null || filter(payload))
                    Dispatch(subscription.ThreadOption, () => action(payload));
            }
        }

        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            Remove(s => ((Subscription)s.Value).Action.Refers(subscriber));
        }

        public virtual bool Contains(Action<TPayload> subscriber)
        {
            foreach (var entry in Subscriptions())
                if (((Subscription)entry.Value).Action.Refers(subscriber))
                    return true;
            return false;
        }
    }
}
