// Stand-in for the Blend SDK's System.Windows.Interactivity TriggerBase, TriggerAction and
// EventTrigger (the library is not served): a trigger attached to an element runs its actions;
// an EventTrigger does so when the element's named event is raised.
using System.Reflection;

namespace System.Windows.Interactivity
{
    /// <summary>An action run by a trigger, on the trigger's element.</summary>
    public abstract class TriggerAction : Freezable, IAttachedObject
    {
        protected DependencyObject AssociatedObject { get; private set; }

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException(GetType().Name + " is already attached to another element.");
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        protected abstract void Invoke(object parameter);

        internal void CallInvoke(object parameter) => Invoke(parameter);

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class TriggerBase : Freezable, IAttachedObject
    {
        protected TriggerBase()
        {
            Actions = new TriggerActionCollection();
        }

        public TriggerActionCollection Actions { get; }

        protected DependencyObject AssociatedObject { get; private set; }

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException(GetType().Name + " is already attached to another element.");
            AssociatedObject = dependencyObject;
            Actions.Attach(dependencyObject);
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            Actions.Detach();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        /// <summary>Runs every action with <paramref name="parameter"/>.</summary>
        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
                action.CallInvoke(parameter);
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>Runs its actions when the element raises the event named by EventName.</summary>
    public class EventTrigger : TriggerBase
    {
        private static readonly MethodInfo HandlerMethod = typeof(EventTrigger).GetMethod(nameof(OnEventRaised), BindingFlags.NonPublic | BindingFlags.Instance);
        private string _eventName;
        private EventInfo _event;
        private Delegate _handler;

        public EventTrigger() { }

        public EventTrigger(string eventName)
        {
            _eventName = eventName;
        }

        public string EventName
        {
            get { return _eventName; }
            set
            {
                Unhook();
                _eventName = value;
                Hook();
            }
        }

        protected override void OnAttached()
        {
            Hook();
        }

        protected override void OnDetaching()
        {
            Unhook();
        }

        /// <summary>Called with the event's arguments; runs the actions.</summary>
        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }

        private void OnEventRaised(object sender, EventArgs eventArgs)
        {
            OnEvent(eventArgs);
        }

        private void Hook()
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(_eventName))
                return;
            _event = AssociatedObject.GetType().GetEvent(_eventName);
            if (_event == null)
                throw new ArgumentException("The element " + AssociatedObject.GetType().Name + " has no event '" + _eventName + "'.");
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, HandlerMethod);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        private void Unhook()
        {
            if (_event != null && AssociatedObject != null)
                _event.RemoveEventHandler(AssociatedObject, _handler);
            _event = null;
            _handler = null;
        }
    }
}
