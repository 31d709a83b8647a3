/*
 * Defines a schedule record whose child logger_Streams collection keeps each stream's SCHEDULES
 * back-reference in step with membership. The collection is created lazily as a FixupCollection,
 * and its CollectionChanged event drives Fixuplogger_Streams. That method points added streams at
 * this schedule and clears the link on removed ones. The setter moves that handler from the old
 * collection to the new one. ToString gives the name alone, or the name joined to user_name.
 */
using System;
using System.Collections.Generic;
using Solrovan;
namespace LoudnessComponent.Models
{
    // Schedules
    public class SCHEDULES
    {
        public virtual int id { get; set; }
        public virtual string name { get; set; }
        public virtual string path { get; set; }
        public virtual string skel_path { get; set; }
        public virtual Nullable<int> manual_load { get; set; }
        public virtual Nullable<int> disabled { get; set; }
        public virtual Nullable<int> network_id { get; set; }
        public virtual Nullable<int> rotate_music { get; set; }
        public virtual string user_name { get; set; }
        public virtual string advanced { get; set; }

        private ICollection<logger_Streams> _logger_Streams;
        public virtual ICollection<logger_Streams> logger_Streams
        {
            get
            {
                // Created on first read, so the getter never returns null, and the handler is
                // attached before any item can be added.
                if (_logger_Streams == null)
                {
                    var newCollection = new FixupCollection<logger_Streams>();
                    newCollection.CollectionChanged += Fixuplogger_Streams;
                    _logger_Streams = newCollection;
                }
                return _logger_Streams;
            }
            set
            {
                // Unhooking the old collection first stops it from changing this schedule's
                // streams after the swap. A value that isn't a FixupCollection, such as a List, is
                // stored without a handler, so its changes don't set back-references. A null value
                // is replaced by a fresh collection on the next read.
                if (!ReferenceEquals(_logger_Streams, value))
                {
                    var fixupCollection = _logger_Streams as FixupCollection<logger_Streams>;
                    if (fixupCollection != null)
                    {
                        fixupCollection.CollectionChanged -= Fixuplogger_Streams;
                    }
                    _logger_Streams = value;
                    fixupCollection = value as FixupCollection<logger_Streams>;
                    if (fixupCollection != null)
                    {
                        fixupCollection.CollectionChanged += Fixuplogger_Streams;
                    }
                }
            }
        }
        private void Fixuplogger_Streams(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (logger_Streams item in e.NewItems)
                {
                    item.SCHEDULES = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (logger_Streams item in e.OldItems)
                {
                    // A removed stream that already points at another schedule keeps that owner;
                    // only a link to this schedule is cleared.
                    if (ReferenceEquals(item.SCHEDULES, this))
                    {
                        item.SCHEDULES = null;
                    }
                }
            }
        }

        public override string ToString()
        {
            // With name "Main" and user_name "ops" this gives "Main:ops"; a null or empty
            // user_name gives just "Main".
            if (string.IsNullOrEmpty(user_name))
            {
                return name;
            } else
            {
                return string.Format("{0}:{1}", name, user_name);
            }            
        }
    }
}
