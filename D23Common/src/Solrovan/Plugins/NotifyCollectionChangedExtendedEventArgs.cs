/*
 * Standard collection-change arguments with two added fields, the owning instance id and the
 * property name, which EvtMethodCaller uses to address a change in an event. Each constructor
 * forwards its action, item lists and indexes to the matching base constructor and then sets the
 * two fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Collections.Specialized;

namespace Solrovan.Plugins
{
    public class NotifyCollectionChangedExtendedEventArgs : NotifyCollectionChangedEventArgs
    {
        public string PropertyName;
        public string InstanceID;

        /// <summary>
        /// The action-only base constructor accepts only Reset.
        /// </summary>
        public NotifyCollectionChangedExtendedEventArgs(NotifyCollectionChangedAction action, string instance_id, string property_name) : base(action)
        {
            InstanceID = instance_id;
            PropertyName = property_name;
        }
        /// <summary>
        /// Used for Add and Remove: a single item list with its starting index.
        /// </summary>
        public NotifyCollectionChangedExtendedEventArgs(NotifyCollectionChangedAction action, IList changedItems, int startingIndex, string instance_id, string property_name) :
            base(action, changedItems, startingIndex)
        {
            InstanceID = instance_id;
            PropertyName = property_name;
        }

        /// <summary>
        /// Used for Move: index is the new position and oldIndex the previous one.
        /// </summary>
        public NotifyCollectionChangedExtendedEventArgs(NotifyCollectionChangedAction action, IList item, int index, int oldIndex, string instance_id, string property_name) :
            base(action, item, index, oldIndex)
        {
            InstanceID = instance_id;
            PropertyName = property_name;
        }

        /// <summary>
        /// Used for Replace: both the old and the new item lists at one index.
        /// </summary>
        public NotifyCollectionChangedExtendedEventArgs(NotifyCollectionChangedAction action, IList oldItem, IList newItem, int index, string instance_id, string property_name) :
            base(action, oldItem, newItem, index)
        {
            InstanceID = instance_id;
            PropertyName = property_name;
        }
  
    }
}
