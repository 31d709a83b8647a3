/*
 * Makes a change inside any item visible as a change of the collection. The constructor subscribes
 * to the base CollectionChanged event. That handler attaches OnPropertyChanged to added items and
 * detaches it from removed or replaced ones. ClearItems detaches it before the base clear, since
 * the Reset event it raises carries no old items. When an item changes, the handler finds the
 * item's index and raises the hiding CollectionChanged event for it, so only subscribers through
 * this type see those per-item notifications.
 */
namespace BriraVik.NewDesign.Utils
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;

    /// <summary>
    /// Raises its own CollectionChanged with a Move action whenever any item raises
    /// PropertyChanged.
    /// </summary>
    public class FullyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        #region Constructors and Destructors

        public FullyObservableCollection()
        {
            base.CollectionChanged += this.OnCollectionChanged;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Hides the base event, so subscribers through an ObservableCollection reference only get
        /// the base notifications.
        /// </summary>
        public new event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        #region Methods

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Move and Reset need no work here: a move keeps the same items, and clearing is
            // handled in ClearItems.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    foreach (object obj in e.OldItems)
                    {
                        ((INotifyPropertyChanged)obj).PropertyChanged -= this.OnPropertyChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Add:
                    foreach (object obj in e.NewItems)
                    {
                        ((INotifyPropertyChanged)obj).PropertyChanged += this.OnPropertyChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    foreach (object obj in e.OldItems)
                    {
                        ((INotifyPropertyChanged)obj).PropertyChanged -= this.OnPropertyChanged;
                    }
                    foreach (object obj in e.NewItems)
                    {
                        ((INotifyPropertyChanged)obj).PropertyChanged += this.OnPropertyChanged;
                    }
                    break;
            }
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                item.PropertyChanged -= this.OnPropertyChanged;
            }
            base.ClearItems();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs property_changed_event_args)
        {
            // With no subscribers the item's index is not looked up at all.
            if (this.CollectionChanged != null)
            {
                // The item, not the collection, is passed as the sender.
                int index = this.IndexOf((T)sender);
                // If the same item is held twice, IndexOf gives only its first position, so both
                // old and new index point there.
                this.CollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, sender, index, index));
            }
        }

        #endregion
    }
}
