/*
 * Holds one row with an integer id, a name, a string vers and a nullable integer veri, as plain
 * settable properties with no behaviour.
 */
using System;

namespace MdbHistoryBrowser.Models
{
    public class components
    {
        #region Primitive Properties
    
        public virtual int id
        {
            get;
            set;
        }
    
        public virtual string name
        {
            get;
            set;
        }
    
        public virtual string vers
        {
            get;
            set;
        }
    
        public virtual Nullable<int> veri
        {
            get;
            set;
        }

        #endregion

    }
}
