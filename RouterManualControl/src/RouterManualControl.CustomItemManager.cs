/*
 * Defines a general container of custom items that lets callers look items up by id or by
 * predicate, and carries an event type and a free-form parameter dictionary alongside them. The
 * Find and Exists methods always query the list in the current backing field, so they see any list
 * installed through the Items setter.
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
    public class CustomItemEntity : ICustomItemEntity
    {
        EventType eventType;
        /// <summary>
        /// Matches ids with ordinal string equality, so a null id matches only an item whose Id is
        /// also null.
        /// </summary>
        public virtual ICustomItem Find(string id)
        {
            return items.Find(item => item.Id == id);
        }
        public virtual bool Exists(Predicate<ICustomItem> predicate)
        {
            return items.Exists(predicate);
        }
        ThreadSafeList<ICustomItem> items = new ThreadSafeList<ICustomItem>();

        public virtual ThreadSafeList<ICustomItem> Items
        {
            get { return items; }
            set { items = value; }
        }

        public virtual EventType EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }

        Dictionary<string, object> customParams = new Dictionary<string, object>();

        public virtual Dictionary<string, object> CustomParams
        {
            get { return customParams; }
            set { customParams = value; }
        }
    }
}
