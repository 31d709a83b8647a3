/*
 * Describes one history row, tied by its id to a media record, for data contract serialization.
 * Only members marked DataMember are written. The constants name the row's fields, and
 * PhHistoryField.Value switches on two of them to decide how a value is displayed.
 */
using System;
using System.Runtime.Serialization;

namespace MdbHistoryBrowser.Models
{
    /// <summary>
    /// The namespace is part of the serialized contract, so changing it makes earlier serialized
    /// data fail to match.
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru")]
    public class PH_HISTORY: IPH_HISTORY
    {
        #region Properties

        /// <summary>
        /// Two of these names drive display logic: PhHistoryField turns an item named OP_Code into
        /// an action description and one named ModifyDate into a string. Two others name no
        /// property of this class: DeletedProp and PHTitleProp.
        /// </summary>
        internal const string UserNameProp = "UserName";
        internal const string HostNameProp = "HostName";
        internal const string ModifyDateProp = "ModifyDate";
        internal const string OP_CodeProp = "OP_Code";
        internal const string PHIDProp = "PH_ID";
        internal const string NameProp = "Name";
        internal const string ValueProp = "Value";
        internal const string AttrVal_IDProp = "AttrVal_ID";
        internal const string GroupIDProp = "GroupID";
        internal const string DeletedProp = "Deleted";
        internal const string PHTitleProp = "Ph_Title";

        #endregion

        #region Primitive Properties
    
        [DataMember]
        public virtual int ID
        {
            get;
            set;
        }

        [DataMember]
        public virtual string UserName
        {
            get;
            set;
        }

        [DataMember]
        public virtual string HostName
        {
            get;
            set;
        }

        [DataMember]
        public virtual System.DateTime ModifyDate
        {
            get;
            set;
        }

        /// <summary>
        /// PhHistoryField passes this code through TryGetEnum to PH_HISTORY_ACTION, which throws
        /// for a code the enum does not define.
        /// </summary>
        [DataMember]
        public virtual byte OP_Code
        {
            get;
            set;
        }

        [DataMember]
        public virtual int PH_ID
        {
            get;
            set;
        }

        [DataMember]
        public virtual string Name
        {
            get;
            set;
        }
    
        [DataMember]
        public virtual string Value
        {
            get;
            set;
        }
    
        /// <summary>
        /// Null when the row has no attribute value, as with GroupID.
        /// </summary>
        [DataMember]
        public virtual Nullable<int> AttrVal_ID
        {
            get;
            set;
        }
    
        [DataMember]
        public virtual Nullable<int> GroupID
        {
            get;
            set;
        }

        #endregion

    }
}
