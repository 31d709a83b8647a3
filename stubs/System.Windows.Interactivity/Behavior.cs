// Stand-in for the Blend SDK's System.Windows.Interactivity.Behavior and Behavior<T> (the library
// is not served): a Freezable (so it binds in its element's context) that is attached to one
// element of type T and runs OnAttached / OnDetaching.
namespace System.Windows.Interactivity
{
    public abstract class Behavior : Freezable, IAttachedObject
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        internal Behavior(Type associatedType)
        {
            _associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject => _associatedObject;

        DependencyObject IAttachedObject.AssociatedObject => _associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == _associatedObject)
                return;
            if (_associatedObject != null)
                throw new InvalidOperationException(GetType().Name + " is already attached to another element.");
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException(GetType().Name + " can only be attached to a " + _associatedType.Name + ".");
            _associatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            if (_associatedObject == null)
                return;
            OnDetaching();
            _associatedObject = null;
        }

        /// <summary>Called after the behavior is attached; AssociatedObject is set.</summary>
        protected virtual void OnAttached() { }

        /// <summary>Called before the behavior is detached; AssociatedObject is still set.</summary>
        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
