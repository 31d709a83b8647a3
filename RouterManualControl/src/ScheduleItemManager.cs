using System;
using System.Collections.Generic;
using D3API.Common.Generic;
using MatrixTypes;

namespace RouterManualControl
{
    /// <summary>
    /// The switching schedule of the period Begin-End as the matrix sends it: each reply and each
    /// schedule notice replaces the whole list, with the period it covers in CustomParams.
    /// </summary>
    public class ScheduleItemManager : IClippedManager, IScheduleBase
    {
        public event CustomItemEvent OnTryLoadItems;
        public event UpdateCustomEvent OnTrySaveItem;
        public event ReplyEvent OnReplyValue;
        public event ReplyEvents OnReplyValues;
        public event ReplyEvent OnReplyTimeout;
        public event ReplyErrorEvent OnReplyError;
        public event CustomItemEvent OnReplyItemsLoaded;

        private ThreadSafeList<ICustomItem> items = new ThreadSafeList<ICustomItem>();
        private Dictionary<string, object> customParams = new Dictionary<string, object>();

        public DateTime Begin { get; set; }
        public DateTime End { get; set; }

        public ThreadSafeList<ICustomItem> Items
        {
            get { return items; }
            set { items = value; }
        }

        public EventType EventType { get; set; }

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

        public void LoadItems()
        {
            items.Clear();
            if (OnTryLoadItems != null)
                OnTryLoadItems(this);
        }

        public void TrySaveItem(ICustomItem item)
        {
            if (OnTrySaveItem != null)
                OnTrySaveItem(item);
        }

        public void ReplyValue(ICustomItem item)
        {
            if (OnReplyValue != null)
                OnReplyValue(item);
        }

        public void ReplyValues(List<ICustomItem> replied)
        {
            if (OnReplyValues != null)
                OnReplyValues(replied);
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
            EventType = entity.EventType;
            customParams = new Dictionary<string, object>(entity.CustomParams);
            items.Clear();
            items.AddRange(entity.Items.Collections());
            if (OnReplyItemsLoaded != null)
                OnReplyItemsLoaded(this);
        }
    }
}
