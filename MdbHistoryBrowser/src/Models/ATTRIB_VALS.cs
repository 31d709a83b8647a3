/*
 * Holds one attribute value and its link to the owning attribute record. Two fields must agree:
 * the ATTRIBS reference and the attr_id key. Setting ATTRIBS moves this value from the old
 * parent's collection to the new one and copies the new parent's id into attr_id. Setting attr_id
 * to an id that differs from the current parent's drops the parent reference. Reference and
 * Contains checks stop the two-way updates between this class and ATTRIBS from looping.
 */
using System;
using System.Collections.Generic;

namespace MdbHistoryBrowser.Models
{
    public class ATTRIB_VALS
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
    
        /// <summary>
        /// Example: the parent has id 5 and attr_id is set to 7. Because 7 differs from 5, ATTRIBS
        /// is set to null, which removes this value from the parent's collection, and only then is
        /// 7 stored. Setting it to 5 again changes nothing, since the value is unchanged.
        /// </summary>
        public virtual int attr_id
        {
            get { return _attr_id; }
            set
            {
                if (_attr_id != value)
                {
                    if (ATTRIBS != null && ATTRIBS.id != value)
                    {
                        ATTRIBS = null;
                    }
                    _attr_id = value;
                }
            }
        }
        private int _attr_id;
    
        public virtual int Deleted
        {
            get;
            set;
        }
    
        public virtual System.DateTime ModifyDate
        {
            get;
            set;
        }
    
        public virtual int RadioID
        {
            get;
            set;
        }
    
        public virtual string FILE_PATH
        {
            get;
            set;
        }
    
        public virtual int JM_pos
        {
            get;
            set;
        }
    
        public virtual string DDB_Owner
        {
            get;
            set;
        }
    
        public virtual int DDB_Allowed
        {
            get;
            set;
        }
    
        public virtual int DDB_ID
        {
            get;
            set;
        }
    
        public virtual int Color
        {
            get;
            set;
        }
    
        public virtual System.DateTime ActivateDate
        {
            get;
            set;
        }
    
        public virtual Nullable<int> ForNewsBrowser
        {
            get;
            set;
        }
    
        public virtual Nullable<int> SearchDepth
        {
            get;
            set;
        }
    
        public virtual byte[] TmStamp
        {
            get;
            set;
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// The reference check makes setting the same parent a no-op. Without it, the fixup would
        /// run again on every assignment.
        /// </summary>
        public virtual ATTRIBS ATTRIBS
        {
            get { return _aTTRIBS; }
            set
            {
                if (!ReferenceEquals(_aTTRIBS, value))
                {
                    var previousValue = _aTTRIBS;
                    _aTTRIBS = value;
                    FixupATTRIBS(previousValue);
                }
            }
        }
        private ATTRIBS _aTTRIBS;

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Removing from the old collection raises that parent's fixup. The parent sees that this
        /// value's ATTRIBS no longer points to itself and leaves the new link alone. Adding to the
        /// new collection sets ATTRIBS back to the same reference, which the setter ignores.
        /// </summary>
        private void FixupATTRIBS(ATTRIBS previousValue)
        {
            if (previousValue != null && previousValue.ATTRIB_VALS.Contains(this))
            {
                previousValue.ATTRIB_VALS.Remove(this);
            }
    
            if (ATTRIBS != null)
            {
                if (!ATTRIBS.ATTRIB_VALS.Contains(this))
                {
                    ATTRIBS.ATTRIB_VALS.Add(this);
                }
                // Keeps the key in line with the reference. If the parent's id is 0, attr_id
                // becomes 0 too.
                if (attr_id != ATTRIBS.id)
                {
                    attr_id = ATTRIBS.id;
                }
            }
        }

        #endregion

    }
}
