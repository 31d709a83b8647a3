/*
 * Keeps the set of meter items subscribed for updates and relays subscription requests and replies
 * through events. Items are added and removed per Id and OwnerId pair, so the same meter can be
 * held once for each owner. Subscribe raises OnSubscribeItems with this manager. When a reply
 * entity arrives, ReplyItemsLoaded copies its EventType, writes the new readings into every cached
 * item with a matching Id, and only then raises OnReplyItemsLoaded; the other Reply methods pass
 * their arguments to the matching event unchanged.
 */
using System;
using System.Collections.Generic;
using D3API.Common.Generic;
using MatrixTypes;

namespace RouterManualControl
{
    public class MeterManager : ISubscribeMeter, ICustomItemEntity, IReplyEvent 
    {
        public event CustomItemEvent OnSubscribeItems;
        public event ReplyEvent OnReplyValue;
        public event ReplyEvents OnReplyValues;
        public event ReplyEvent OnReplyTimeout;
        public event ReplyErrorEvent OnReplyError;
        public event CustomItemEvent OnReplyItemsLoaded;
        private EventType eventType;

        /// <summary>
        /// Holds ICustomItem, but the add, remove and update paths act only on items that are also
        /// IMeterItem.
        /// </summary>
        private ThreadSafeList<ICustomItem> items = new ThreadSafeList<ICustomItem>();

	private Dictionary<string, object> customParams = new Dictionary<string, object>();

        public MeterManager()
        {
            
        }

        /// <summary>
        /// The setter swaps the whole list, so code still holding the old instance no longer sees
        /// changes made through this manager.
        /// </summary>
        public ThreadSafeList<ICustomItem> Items
        {
            get { return items; }
            set { items = value; }
        }

        public Dictionary<string, object> CustomParams
        {
            get { return customParams; }
            set { customParams = value; }
        }

        public ICustomItem Find(string id)
        {
            return items.Find(item => item.Id == id);
        }

        public bool Exists(Predicate<ICustomItem> predicate)
        {
            return items.Exists(predicate);
        }

        public EventType EventType
        {
            get { return this.eventType; }
            set { this.eventType = value; }
        }

        /// <summary>
        /// Non-meter items are skipped, and an item already present with the same Id and OwnerId is
        /// not added again. Because the check runs once per item, duplicates within meters also
        /// collapse to one entry.
        /// </summary>
        public void AddToSubscribe(List<ICustomItem> meters)
        {
            foreach (ICustomItem meter in meters)
            {
                IMeterItem item = meter as IMeterItem;

                if (item != null)
                {
                    if (!items.Exists(cItem =>
                       {
                           IMeterItem cachedItem = cItem as IMeterItem;

                           if (cachedItem == null)
                           {
                               return false;
                           }

                           return (cachedItem.Id == item.Id && cachedItem.OwnerId == item.OwnerId);
                       }))
                    {
                        items.Add(meter);
                    }
                }
            }
        }

        public void RemoveFromSubscribe(List<ICustomItem> meters)
        {
            foreach (ICustomItem item in meters)
            {
                IMeterItem itemToRemove = item as IMeterItem;

                if (itemToRemove != null)
                {
                    // Removes every cached meter with the same Id and OwnerId and leaves the same
                    // meter held for other owners in place.
                    items.RemoveAll(cItem =>
                    {
                        IMeterItem cachedItem = cItem as IMeterItem;

                        if (cachedItem == null)
                        {
                            return false;
                        }

                        return (cachedItem.Id == item.Id && cachedItem.OwnerId == itemToRemove.OwnerId);
                    });
                }
            }
        }

        public void ClearSubscribers()
        {
            this.Items.Clear();
        }

        public void Subscribe()
        {
            if (OnSubscribeItems != null)
                OnSubscribeItems(this);
        }

        public void ReplyValue(ICustomItem item)
        {
            if (OnReplyValue != null)
                OnReplyValue(item);
        }

        public void ReplyValues(List<ICustomItem> items)
        {
            if (OnReplyValues != null)
                OnReplyValues(items);
        }

        public void ReplyTimeout(ICustomItem item)
        {
            if (OnReplyTimeout != null)
                OnReplyTimeout(item);
        }

        public void ReplyError(ICustomItem item, IReplyError error)
        {
            if (OnReplyError != null)
                OnReplyError(item, error);
        }

        public void ReplyItemsLoaded(ICustomItemEntity entity)
        {
            // EventType is copied and items are updated before OnReplyItemsLoaded fires, so
            // handlers see the new readings and event type.
            this.eventType = entity.EventType;

            this.UpdateItems(entity.Items);

            if (OnReplyItemsLoaded != null)
                OnReplyItemsLoaded(this);
        }

        private void UpdateItems(ThreadSafeList<ICustomItem> updatedItems)
        {
            foreach (ICustomItem upItem in updatedItems)
            {
                IMeterItem upMeterItem = upItem as IMeterItem;

                if (upMeterItem != null)
                {
                    // Matches on Id alone, so one incoming reading reaches every owner's copy:
                    // with (A, owner1) and (A, owner2) cached, an update for A with P0 = -12 sets
                    // P0 to -12 in both, and each sets its own Changed flag by comparing against
                    // its previous values.
                    List<ICustomItem> cItems = this.Items.FindAll(item => item.Id == upItem.Id);

                    foreach (ICustomItem cItem in cItems)
                    {
                        IMeterItem cMeterItem = cItem as IMeterItem;

                        if (cMeterItem != null)
                        {
                            cMeterItem.UpdateValues(upMeterItem);
                        }
                    }
                }
            }
        }
    }
}
