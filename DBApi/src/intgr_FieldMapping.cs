/*
 * Serializable mapping between one external field and one library field for a station. The two
 * flags choose the sync direction. The library side is an id string such as "DB_ATTRIB:Genre".
 * IsAttribute, IsCategory and AttributeDbName read that id, and Equals compares both these derived
 * values and the stored ones. Every derived property dereferences SolrovanFieldId, so it must be
 * non-null before they are read.
 */
using Datas = TORBEVIA.Schedule.Types.Interfaces;
using System;
using System.Runtime.Serialization;
using NetHelpers;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class intgr_FieldMapping : Datas.IFieldMapping, ICopyFrom<Datas.IFieldMapping>, IEquatable<Datas.IFieldMapping>
    {
        public const string ATTRIB_PREFIX = "DB_ATTRIB";

        /// <summary>
        /// Shared, read-only separator array, so Split does not allocate a new array on every call.
        /// </summary>
        private static readonly char[] _splitSolrovanFieldSeparator = new char[] { ':' };

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int StationId { get; set; }
        [DataMember]
        public string ExternalFieldId { get; set; }
        [DataMember]
        public string SolrovanFieldId { get; set; }
        [DataMember]
        public bool SyncToMdb { get; set; }
        [DataMember]
        public bool SyncToExternal { get; set; }

        public virtual intgr_Stations intgr_Stations { get; set; }

        public bool IsAttribute
        {
            // Throws if SolrovanFieldId is null.
            get { return SolrovanFieldId.StartsWith(ATTRIB_PREFIX); }
        }

        public bool IsCategory
        {
            // An exact, case-sensitive match. Because the value begins with ATTRIB_PREFIX, a
            // category mapping is always an attribute mapping too.
            get { return SolrovanFieldId.Equals("DB_ATTRIB:Categories"); }
        }

        public string AttributeDbName
        {
            get
            {
                // Returns only the second segment: "DB_ATTRIB:Genre" gives "Genre" and
                // "DB_ATTRIB:a:b" gives "a". An id with no colon gives "".
                var parts = SolrovanFieldId.Split(_splitSolrovanFieldSeparator);
                if (parts.Length < 2)
                    return "";
                return parts[1];
            }
        }

        // Конструктор копирования
        public intgr_FieldMapping()
        {
        }

        public intgr_FieldMapping(Datas.IFieldMapping item)
        {
            CopyFrom(item);
        }

        //Реализация ICopyFrom<FieldMapping>
        public void CopyFrom(Datas.IFieldMapping item)
        {
            CopyFromHelper<Datas.IFieldMapping>.CopyFrom(this, item);
        }

        public bool Equals(Datas.IFieldMapping other)
        {
            if (other == null) return false;
            // The derived AttributeDbName and IsAttribute are also compared, and they call into
            // SolrovanFieldId. If this instance's id is null, the comparison throws there, after
            // the plain string comparison.
            return string.Equals(ExternalFieldId, other.ExternalFieldId) &&
                   string.Equals(SolrovanFieldId, other.SolrovanFieldId) && 
                   string.Equals(AttributeDbName, other.AttributeDbName) && 
                   Id == other.Id &&
                   StationId == other.StationId &&
                   SyncToMdb == other.SyncToMdb &&
                   SyncToExternal == other.SyncToExternal &&
                   IsAttribute == other.IsAttribute;
        }

        public override string ToString()
        {
            var direction = string.Empty;
            // The order matters. Both flags set gives "Two-way", neither gives "Not used", and
            // only then does the single flag pick a direction. Example: Id 5, Station 2, SyncToMdb
            // only gives "Id: 5 Station 2 E_Field x D_Field DB_ATTRIB:Genre Way: From External DB
            // to MDB".
            if (SyncToMdb && SyncToExternal)
                direction = "Two-way";
            else if (!SyncToMdb && !SyncToExternal)
                direction = "Not used";
            else if (SyncToMdb)
                direction = "From External DB to MDB";
            else if (SyncToExternal)
                direction = "From MDB to External DB";
            return string.Format("Id: {0} Station {1} E_Field {2} D_Field {3} Way: {4}", Id, StationId, ExternalFieldId, SolrovanFieldId, direction);
        }
    }
}
