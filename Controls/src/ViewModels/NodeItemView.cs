/*
 * Wraps one source node as a bindable, dynamic row: member lookups by name resolve to cells of the
 * owner's columns or to the node's own values. It mirrors the node's Selected and IsExpanded state
 * and its child list, applying source notifications on the dispatcher of the thread that created
 * it. It pushes its own Selected and IsExpanded changes back to the node and to the owning
 * collection view. Child rows are created by the owner through CreateRow and torn down recursively
 * by Clear, which also detaches the row from the owner and from the node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Threading;

using Controls.Helpers;

namespace Controls.ViewModels {

    /// <summary>
    /// Элемент
    /// </summary>
    public class NodeItemView : DynamicObject, INotifyPropertyChanged {

        #region Поля

        /// <summary>
        /// Captured from the constructing thread; all source notifications are queued to it with
        /// BeginInvoke.
        /// </summary>
        protected Dispatcher Dispatcher;

        private INodeItem _Source;
        private bool _IsExpanded;
        private bool _Selected;
        private ObservableCollection<NodeItemView> _Items;

        #endregion

        #region Конструктор

        /// <summary>
        /// Элемент
        /// </summary>
        public NodeItemView(INodeItem source, INodeCollectionView owner) {
            Dispatcher = Dispatcher.CurrentDispatcher;

            if (source == null) { throw new ArgumentNullException(); }
            // Source is assigned before Owner, so OnSourceChanged overrides run while Owner is
            // still null.
            Source = source;

            // Writing the fields directly skips the setters, so construction does not call the
            // owner or write back to the source.
            _Selected = source.Selected;
            _IsExpanded = source.IsExpanded;

            if (owner == null) { throw new ArgumentNullException(); }
            Owner = owner;
        }

        #endregion

        public virtual GridViewColumnCollection Columns {
            get { return null; }
        }

        /// <summary>
        /// Always succeeds, so binding to an unknown name gives null rather than a binder error.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result) {

            var name = binder.Name;
            result = GetValue(name);			
            
            return true;
        }

        #region Свойства

        public INodeItem Source {
            get { return _Source; }
            protected set {
                // Assigning the same node is ignored; otherwise the old node is unhooked before
                // the new one is hooked.
                if (_Source == value) { return; }

                Unsubscribe(_Source);
                _Source = value;
                Subscribe(_Source);

                OnSourceChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Событие источник изменился
        /// </summary>
        protected virtual void OnSourceChanged() {
        }

        private void Subscribe(Object target) {
            if (target == null) { return; }
            WeakEventManagerHelper.SubscribeCollection(target, OnSourceCollectionChanged);
            WeakEventManagerHelper.SubscribeProperty(target, OnSourcePropertyChanged);
        }

        private void Unsubscribe(Object target) {
            if (target == null) { return; }
            WeakEventManagerHelper.UnsubscribeCollection(target, OnSourceCollectionChanged);
            WeakEventManagerHelper.UnsubscribeProperty(target, OnSourcePropertyChanged);
        }

        /// <summary>
        /// Child rows are cleared depth first before Items is emptied, so every descendant also
        /// leaves the owner and drops its source subscriptions.
        /// </summary>
        public virtual void Clear() {
            if (HasChild) {
                foreach (var item in Items) {
                    item.Clear();
                }
                Items.Clear();
            }

            Owner.RemoveSubItem(this);

            Unsubscribe(Source);
        }

        /// <summary>
        /// Наблюдение за свойствами
        /// </summary>
        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Queued rather than run inline, so the view updates on its own dispatcher whatever
            // thread raised the change. Copying IsExpanded or Selected back stops at the setters'
            // equality check, so no echo loop forms.
            Dispatcher.BeginInvoke(new Action(() => {

                switch (e.PropertyName) {
                    case "IsExpanded":
                        IsExpanded = Source.IsExpanded;
                        break;
                    case "Selected":
                        Selected = Source.Selected;
                        break;
                    default:
                        OnPropertyChanged(e.PropertyName);
                        break;
                }
            }));
        }

        /// <summary>
        /// Наблюдение за элементами
        /// </summary>
        private void OnSourceCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) {
            // A reset is rebuilt from the children the source holds at the time of the event.
            var children = e.Action == NotifyCollectionChangedAction.Reset && Source.HasChild ? Source.Items.ToArray() : null;
            Dispatcher.BeginInvoke(new Action(() => {

                switch (e.Action) {
                    case NotifyCollectionChangedAction.Add:
                        AddSubItems(e.NewItems, e.NewStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        RemoveSubItems(e.OldItems, e.OldStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        ResetSubItems(children);
                        break;
                    case NotifyCollectionChangedAction.Move:
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        break;
                }
            }));
        }

        /// <summary>
        /// Matches child rows to the removed nodes by reference and clears each row before removing
        /// it.
        /// </summary>
        private void RemoveSubItems(IEnumerable list, int index) {
        
            if (list == null) { return; }

            var objs = list.Cast<INodeItem>().ToArray();
            var items = Items.Where(c => objs.Any(m => c.Source == m)).ToArray();
            
            foreach (var item in items) {
                item.Clear();                
                Items.Remove(item);
            }
        }

        /// <summary>
        /// Empties Items through a copy, because the loop removes from the collection it walks,
        /// then adds rows for the snapshot taken when the reset was raised; a null snapshot adds
        /// nothing.
        /// </summary>
        private void ResetSubItems(IList children) {
        
            foreach (var item in Items.ToArray()) {
                item.Clear();
                Items.Remove(item);
            }

            AddSubItems(children, 0);
        }

        /// <summary>
        /// Example: three nodes at index 2 become rows at positions 2, 3 and 4. The owner is told
        /// about the new rows only while this row is expanded.
        /// </summary>
        private void AddSubItems(IEnumerable list, int index) {

            if(list == null) { return; }

            // ToArray forces the Select, so every row is inserted even if the result were unused.
            // Each item is inserted after the previous one, keeping the source order.
            var rows = list.Cast<INodeItem>()
                             .Select((m, i) => {
                                 var item = Owner.CreateRow(m);
                                 Items.Insert(index + i, item);
                                 return item;
                             })
                             .ToArray();

            if(IsExpanded) {
                Owner.AddSubItems(this, rows, index);
            }
        }

        public INodeCollectionView Owner {
            get;
            protected set;
        }

        /// <summary>
        /// Развернут
        /// </summary>
        public bool IsExpanded {
            get { return _IsExpanded; }
            set {
                // On collapse the owner's Expand runs while the row still reads as expanded; on
                // expand it runs after the flag is set and announced. The source is updated last.
                if (_IsExpanded == value) { return; }
                if (!value) { Expand(value); }

                _IsExpanded = value;
                OnPropertyChanged();

                if (value) { Expand(value); }

                Source.IsExpanded = value;
            }
        }

        /// <summary>
        /// Выбран
        /// </summary>
        public bool Selected {
            get { return _Selected; }
            set {
                if (_Selected == value) { return; }
                _Selected = value;
                // The owner's SelectItem runs after both the field and the source already hold the
                // new value.
                Source.Selected = value;
                Owner.SelectItem(this);
                OnPropertyChanged();
            }
        }

        private void Expand(bool expanded) {
            if (Owner != null) { Owner.Expand(this, expanded); }
        }

        /// <summary>
        /// Элементы
        /// </summary>
        public ObservableCollection<NodeItemView> Items {
            get {
                // Created on first access.
                if (_Items == null) { _Items = new ObservableCollection<NodeItemView>(); }
                return _Items;
            }
        }

        public bool HasChild {
            get {
                // Reads the field, so asking HasChild does not create the collection.
                return _Items == null ? false : Items.Count > 0;
            }
        }

        public bool IsVisibleExpander {
            get { return Source.IsVisibleExpander; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null) {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(name)); }
        }

        #endregion

        /// <summary>
        /// A name matching an owner column yields a CellView only if the source holds that column
        /// and never falls back to inner properties; other names return the source's inner value
        /// when present, and everything else returns null.
        /// </summary>
        protected Object GetValue(String name){
			
			var col = Owner.Columns.FirstOrDefault(m => m.Name == name);
			if(col != null){
				
				if(Source.ContainsProperty(col)){
					return new CellView(this, col);
				}
			}
			else if(Source.ContainsInnerProperty(name)){
				
				return Source[name];
			}
			
			return null;
		}
    }
}
