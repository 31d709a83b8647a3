/*
 * Keeps a local item list and connects it to outside handlers through events. Load, save and
 * execute requests are passed straight to their events. Replies come back through
 * ReplyItemsLoaded, which applies them to the list. The entity's event type picks how: a Reply
 * entity replaces the whole list and raises OnReplyItemsLoaded, and a Notify entity merges its
 * items one at a time and raises OnReplyValue for each. Find, NotifyCheck and ReplyCheck all act
 * on the list currently held in the backing field.
 */
using System;
using System.Collections.Generic;
using Solrovan.Plugins;
using MatrixTypes;
using D3API.Common.ValueContainer;
using D3API.Common.Generic;
using Solrovan;

namespace RouterManualControl
{
    public class CustomItemManager : ICustomItemManager
    {
        EventType eventType;
        #region ICustomItemManager Members

        public event CustomItemEvent OnTryLoadItems;

        public event UpdateCustomEvent OnTrySaveItem;

        public event UpdateCustomEvents OnTrySaveItems;

        public event ExecuteCustomItem OnExecute;

        public event ReplyEvent OnReplyValue;

        public event ReplyEvents OnReplyValues;

        public event ReplyEvent OnReplyTimeout;

        public event ReplyErrorEvent OnReplyError;

        public event CustomItemEvent OnReplyItemsLoaded;

        ThreadSafeList<ICustomItem> items = new ThreadSafeList<ICustomItem>();

        public virtual ThreadSafeList<ICustomItem> Items
        {
            get { return items; }
            set { items = value; }
        }

        Dictionary<string, object> customParams = new Dictionary<string, object>();

        public virtual Dictionary<string, object> CustomParams
        {
            get { return customParams; }
            set { customParams = value; }
        }

        #endregion

        #region ICustomItemEntity Members

        public virtual ICustomItem Find(string id)
        {
            return items.Find(item => item.Id == id);
        }

        public virtual bool Exists(Predicate<ICustomItem> predicate)
        {
            return items.Exists(predicate);
        }

        public virtual EventType EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }

        #endregion

        #region IReplyEvent Members

        /// <summary>
        /// The list is cleared before OnTryLoadItems is raised, so a handler can fill it through
        /// Items. With no handler, the list simply stays empty.
        /// </summary>
        public virtual void LoadItems()
        {
            items.Clear();
            if (OnTryLoadItems != null)
                OnTryLoadItems(this);
        }

        public virtual void TrySaveItem(ICustomItem item)
        {
            if (OnTrySaveItem != null)
                OnTrySaveItem(item);
        }

        public virtual void TrySaveItems(List<ICustomItem> items)
        {
            if (OnTrySaveItems != null)
                OnTrySaveItems(items);
        }

        public virtual void ExecuteItem(ICustomItem item)
        {
            if (OnExecute != null)
                OnExecute(item);
        }

        public virtual void ReplyValue(ICustomItem item)
        {
        }

        public void ReplyValues(List<ICustomItem> items)
        {
        }

        public virtual void ReplyTimeout(ICustomItem item)
        {
            if (OnReplyTimeout != null)
                OnReplyTimeout(item);
        }

        public virtual void ReplyError(ICustomItem item, IReplyError error)
        {
            if (OnReplyError != null)
                OnReplyError(item, error);
        }

        /// <summary>
        /// Stores the entity's event type before dispatching on it, so EventType reports the kind
        /// of the last reply. Event types other than Reply and Notify are recorded but change
        /// nothing.
        /// </summary>
        public virtual void ReplyItemsLoaded(ICustomItemEntity entity)
        {
            eventType = entity.EventType;
            switch (eventType)
            {
                case EventType.Reply:
                    ReplyCheck(entity);
                    break;
                case EventType.Notify:
                    NotifyCheck(entity);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Full refresh: the list is emptied and then filled from the entity's items, so items
        /// missing from the reply are dropped. OnReplyItemsLoaded is raised with this manager, not
        /// with the entity.
        /// </summary>
        private void ReplyCheck(ICustomItemEntity entity)
        {
            items.Clear();
            items.AddRange(entity.Items.Collections());
            if (OnReplyItemsLoaded != null)
                OnReplyItemsLoaded(this);
        }
        /// <summary>
        /// Incremental merge keyed by Id: an unknown, non-deleted item is added; a known, deleted
        /// one is removed; a known, non-deleted one replaces the stored item in its position; an
        /// unknown, deleted one is ignored. For example, with stored ids A and B, incoming B
        /// (deleted) and C (not deleted) leave A and C.
        /// </summary>
        private void NotifyCheck(ICustomItemEntity entity)
        {
            foreach (ICustomItem item in entity.Items)
            {
                // Every incoming item must implement ICustomItemDeleted. The exception is thrown
                // partway through the loop, so changes made for earlier items stay in place.
                ICustomItemDeleted deletedItem = item as ICustomItemDeleted;
                if (deletedItem == null)
                    throw new FentetorAssException("ICustomItemDeleted could not be null");
                ICustomItem foundItem = Find(item.Id);
                if (foundItem == null && !deletedItem.Deleted)
                    items.Add(item);
                else if (foundItem != null && deletedItem.Deleted)
                    items.Remove(foundItem);
                else if (foundItem != null && !deletedItem.Deleted)
                {
                    int index = items.IndexOf(foundItem);
                    if (index != -1)
                        items[index] = item;
                }
                // Raised for every incoming item, including ones the merge ignored.
                if (OnReplyValue != null)
                    OnReplyValue(item);
            }
        }

        #endregion
    }
}
