// Stand-in for the Blend SDK's System.Windows.Interactivity (Interaction, IAttachedObject and the
// attachable collections; the library is not served): each element gets a behavior collection
// and a trigger collection whose items are attached to it while they are in the collection.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    /// <summary>An object that is attached to one element at a time.</summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "InteractionBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(OnCollectionChanged));

        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "InteractionTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(OnCollectionChanged));

        /// <summary>The element's behaviors (made on first use); XAML adds to it as Interaction.Behaviors.</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
                obj.SetValue(BehaviorsProperty, behaviors = new BehaviorCollection());
            return behaviors;
        }

        /// <summary>The element's triggers (made on first use); XAML adds to it as Interaction.Triggers.</summary>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
                obj.SetValue(TriggersProperty, triggers = new TriggerCollection());
            return triggers;
        }

        private static void OnCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (e.OldValue as IAttachedObject)?.Detach();
            (e.NewValue as IAttachedObject)?.Attach(d);
        }
    }

    /// <summary>
    /// A collection that attaches its items to its own associated object: items added later are
    /// attached, removed ones detached.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        private readonly List<T> _known = new List<T>();

        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnItemsChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("The collection is already attached to another element.");
            AssociatedObject = dependencyObject;
            foreach (var item in this)
                item.Attach(dependencyObject);
        }

        public void Detach()
        {
            foreach (var item in this)
                item.Detach();
            AssociatedObject = null;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var removed in _known.Except(this).ToList())
            {
                if (AssociatedObject != null)
                    removed.Detach();
                _known.Remove(removed);
            }
            foreach (var added in this.Except(_known).ToList())
            {
                if (AssociatedObject != null)
                    added.Attach(AssociatedObject);
                _known.Add(added);
            }
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
    }
}
