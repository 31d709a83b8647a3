/*
 * Holds one attribute record together with its collection of attribute values, and keeps both
 * sides of that link consistent. Adding a value to the collection points the value's ATTRIBS back
 * at this object. Removing a value clears that back-reference, but only if it still points here.
 * The fixup runs through the collection's CollectionChanged event, so it works only while the
 * collection is a FixupCollection that this object has subscribed to.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace MdbHistoryBrowser.Models
{
    public class ATTRIBS
    {
        #region Primitive Properties
    
        public virtual int id
        {
            get;
            set;
        }
    
        public virtual string Name
        {
            get;
            set;
        }
    
        public virtual int Type
        {
            get;
            set;
        }
    
        public virtual int RadioID
        {
            get;
            set;
        }
    
        public virtual string DDB_Owner
        {
            get;
            set;
        }
    
        public virtual int DDB_ID
        {
            get;
            set;
        }
    
        public virtual System.DateTime ModifyDate
        {
            get;
            set;
        }
    
        public virtual Nullable<int> ForNewsBrowser
        {
            get;
            set;
        }
    
        public virtual Nullable<int> ToolBar
        {
            get;
            set;
        }
    
        public virtual string NICK
        {
            get;
            set;
        }
    
        /// <summary>
        /// The setter stores the caller's array reference, so later changes to that array's
        /// elements show through here.
        /// </summary>
        public virtual byte[] TmStamp
        {
            get;
            set;
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Created lazily on first read, with the fixup handler attached, so a new object never
        /// returns null for this collection.
        /// </summary>
        public virtual ICollection<ATTRIB_VALS> ATTRIB_VALS
        {
            get
            {
                if (_aTTRIB_VALS == null)
                {
                    var newCollection = new FixupCollection<ATTRIB_VALS>();
                    newCollection.CollectionChanged += FixupATTRIB_VALS;
                    _aTTRIB_VALS = newCollection;
                }
                return _aTTRIB_VALS;
            }
            // The handler moves from the old collection to the new one so that the old collection
            // no longer updates this object. A value that is not a FixupCollection is stored but
            // gets no handler, and adds or removes on it then leave the back-references untouched.
            set
            {
                if (!ReferenceEquals(_aTTRIB_VALS, value))
                {
                    var previousValue = _aTTRIB_VALS as FixupCollection<ATTRIB_VALS>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupATTRIB_VALS;
                    }
                    _aTTRIB_VALS = value;
                    var newValue = value as FixupCollection<ATTRIB_VALS>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += FixupATTRIB_VALS;
                    }
                }
            }
        }
        private ICollection<ATTRIB_VALS> _aTTRIB_VALS;

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Trace of an add: a value is added, so NewItems holds it and its ATTRIBS is set to this.
        /// Its setter then finds it already in the collection, skips the second Add, and copies
        /// this id into attr_id.
        /// </summary>
        private void FixupATTRIB_VALS(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ATTRIB_VALS item in e.NewItems)
                {
                    item.ATTRIBS = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ATTRIB_VALS item in e.OldItems)
                {
                    // The check keeps a value that has already moved to another parent from being
                    // detached from its new one.
                    if (ReferenceEquals(item.ATTRIBS, this))
                    {
                        item.ATTRIBS = null;
                    }
                }
            }
        }

        #endregion

    }
}
