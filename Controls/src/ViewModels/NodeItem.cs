/*
 * Stores one tree node's cell values in a dictionary keyed by name and its children in an
 * observable collection that is created lazily. Whenever that collection changes, the node first
 * sets itself as Parent on the added, replacing or (after Reset) all current children, then
 * re-raises the same event args from its own CollectionChanged with itself as sender. The
 * column-based GetValue, SetValue and ContainsProperty reach the same dictionary as the string
 * indexer, through the column's Name. IsExpanded and Selected raise change notification through
 * SetProperty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Controls.Collections;
using Infrastructure.Prism;
using TORBEVIA.Diagnostics;

namespace Controls.ViewModels
{
    /// <summary>
    /// Tree node that stores its cell values by column name. It forwards child collection changes
    /// as its own and keeps each child's Parent set.
    /// </summary>
    public class NodeItem : NotificationObjectEx, INodeItem, IBaseNodeItem, INotifyPropertyChanged, INotifyCollectionChanged
    {
        /// <summary>
        /// Stays null until Items is first read or the list constructor runs, and HasChild relies
        /// on that to avoid creating an empty collection.
        /// </summary>
        private ObservableRangeCollection<INodeItem> _Items;
        private bool _IsExpanded;
        public NodeItem() {}

        public NodeItem(List<INodeItem> nodeItems)
        {
            if (nodeItems == null) {
                throw new ArgumentNullException();
            }
            // Children must be NodeItem instances, because SetParent casts them.
            SetParent(this, nodeItems);
            // Parent is set on the initial children before this point because the subscription on
            // the next line only sees later changes.
            _Items = new ObservableRangeCollection<INodeItem>(nodeItems);
            Subscribe(_Items);
        }

        public ISpanColumns SpanColumns { get; set; }

        /// <summary>
        /// A null or empty EntireRowColumnName means the node is not an entire row.
        /// </summary>
        public bool IsEntireRow
        {
            get { return !string.IsNullOrEmpty(EntireRowColumnName); }
        }

        public string EntireRowColumnName { get; set; }

        public bool IsNotSelectedEntireRow { get; set; }


        public object Tag { get; set; }

        /// <summary>
        /// Written by SetParent when this node appears in another NodeItem's children, and null for
        /// a node that never has.
        /// </summary>
        public INodeItem Parent { get; protected set; }

        public ObservableRangeCollection<INodeItem> Items
        {
            get
            {
                if (_Items == null)
                {
                    // The collection is subscribed on creation, so children added later get their
                    // Parent set.
                    _Items = new ObservableRangeCollection<INodeItem>();
                    Subscribe(_Items);
                }
                return _Items;
            }
        }

        /// <summary>
        /// Checks the field so the children collection is not created just to be queried.
        /// </summary>
        public bool HasChild
        {
            get
            {
                if (_Items == null) return false;
                return Items.Count > 0;
            }
        }

        public bool IsVisibleExpander { get; set; }

        private Dictionary<string, object> Props = new Dictionary<string, object>();


        /// <summary>
        /// Number of rows that this item's expanded subtree would occupy below it. Every descendant
        /// must be a NodeItem.
        /// </summary>
        public static int GetCountExpandedChildItems(NodeItem item)
        {
            // For example, an expanded node with two children, one of them expanded with three
            // children of its own, returns 2 + 3 = 5.
            int count = 0;
            if (item.IsExpanded == false || item.HasChild == false) return count;
            foreach (NodeItem child in item.Items)
            {
                count++;
                count += GetCountExpandedChildItems(child);
            }
            return count;
        }

       
        private bool _Selected;
        public bool IsExpanded
        {
            get
            {
                return _IsExpanded;
            }
            set
            {
                SetProperty(ref _IsExpanded, value);
            }
        }

        public bool Selected
        {
            get 
            {
                return _Selected;
            }
            set
            {
                SetProperty(ref _Selected, value);
            }
        }



        void Subscribe(Object target)
        {
            var ncc = target as INotifyCollectionChanged;
            if (ncc != null)
            {
                ncc.CollectionChanged += icc_CollectionChanged;
            }
        }

        void Unsubscribe(Object target)
        {
            var ncc = target as INotifyCollectionChanged;
            if (ncc != null)
            {
                ncc.CollectionChanged -= icc_CollectionChanged;
            }
        }

        void icc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Children that are removed or moved keep their old Parent value; only Add, Replace
            // and Reset assign it.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                SetParent(this, e.NewItems);
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset && _Items != null)
            {
                // Reset carries no item list, so every current child gets its Parent set again.
                SetParent(this, _Items);
            }

           // Forwarded only after the parents are assigned, so a handler that reads a child's
           // Parent already sees this node.
           OnCollectionChanged(e);
        }

        private void SetParent(INodeItem parent, IEnumerable items)
        {
            // The foreach cast throws InvalidCastException if a child is some other INodeItem
            // implementation.
            foreach (NodeItem item in items)
            {
                item.Parent = parent;
            }
        }
        
        public object this[string name]
        {
            get
            {
                return GetInnerValue(name);
            }
            set
            {
                SetInnerValue(name, value);
            }
        }

        private object GetInnerValue(string name)
        {
            // A name that was never set reads as null, the same as a stored null.
            return Props.ContainsKey(name) ? Props[name] : null;
        }

        /// <summary>
        /// A value of a different type from the stored one is converted to the stored type first.
        /// Returns false only when the value is unchanged. A new name stores the value as given.
        /// </summary>
        protected bool SetInnerValue(string name, object value)
        {
            if (Props.ContainsKey(name))
            {
                var curValue = Props[name];
                if (Equals(curValue, value))
                {
                    return false;
                }

                // When the stored value is null, the new value is stored as given, and its type
                // then decides later conversions.
                var type = curValue != null ? curValue.GetType() : null;
                if (type != null && value != null && type != value.GetType())
                {
                    var converter = System.ComponentModel.TypeDescriptor.GetConverter(type);

                    if (converter == null) {
                        throw new NullReferenceException("Type converter not found");
                    }
                    // For example, with int 5 stored and the string "7" passed, the Int32
                    // converter accepts strings and stores the int 7. If the converter cannot take
                    // the source type, Convert.ChangeType is used, and it can throw for
                    // incompatible values.
                    value = converter.CanConvertFrom(value.GetType()) ? converter.ConvertFrom(value) : Convert.ChangeType(value, type);
                }
            }
            Props[name] = value;
            // The change notification uses the column name itself as the property name.
            RaisePropertyChanged(name);

            return true;
        }

        public bool ContainsInnerProperty(string name)
        {
            return Props.ContainsKey(name);
        }

        public virtual object GetValue(IListViewColumnModel columnModel)
        {
            if (columnModel == null) {
                throw new ArgumentNullException();
            }
            // Only the column's Name is used as the key, so two columns with the same Name share
            // one value.
            var name = columnModel.Name;
            return GetInnerValue(name);
        }

        public virtual bool SetValue(IListViewColumnModel columnModel, object value)
        {
            if (columnModel == null) {
                throw new ArgumentNullException();
            }
            var name = columnModel.Name;
            return SetInnerValue(name, value);
        }

        public virtual bool ContainsProperty(IListViewColumnModel columnModel)
        {
            if (columnModel == null) {
                throw new ArgumentNullException();
            }
            var name = columnModel.Name;
            return Props.ContainsKey(name);
        }

        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot make the call fail.
            var handler = CollectionChanged;
            if (handler != null)
                handler(this, e);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
