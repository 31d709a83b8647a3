/*
 * Plain data carriers for media database records: named entities with partition, modify date and
 * count, plus attribute values, attributes and request parameters. MediaAttributeValue and Attrib
 * extend the shared base. The request classes default to the category attribute.
 */
using System;
using System.Runtime.Serialization;
using TORBEVIA.Core;
using D3.Types.NetHelpers;

namespace TORBEVIA.Schedule.Types
{
   public class PREDEFINED_MDB_ATTRS_NAMES
    {
        public const string Artists = "Artists";
        public const string Authors = "Authors";
        public const string Categories = "Categories";

    }
    public class MdbEntity
    {
        public int          Id { get; set; }
        public string       Name { get; set; }
        public PartitionEnum  Partition { get; set; }
        /// <summary>
        /// Integer view of Partition for storage or transport. Neither direction checks the range,
        /// so setting 99 stores an enum value with no named member.
        /// </summary>
        public int          PartitionAsInt { get { return (int)Partition; } set { Partition = (PartitionEnum)value; } }
        public DateTime     ModifyDate { get; set; }
        public int          Count { get; set; }
    }

    public class MediaAttributeValue : MdbEntity
    {
        /// <summary>
        /// Идентификатор атрибута по которому происходит обращение к БД
        /// </summary>
        public int AttribId { get; set; }

        /// <summary>
        /// Определяет является ли объект категорией
        /// </summary>
        public bool IsCategory { get { return AttribId == (int)AttrsAsId.category; } }
        /// <summary>
        /// Yields "Id,Name", e.g. "12,News" for Id 12 and Name "News".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1}", Id, Name);
        }
    }

    public class Attrib : MdbEntity
    {
		public const string CATEGORY_CONTAINER = "Categories";
        public String Nick;
    }

    public class AttributeValueRequest
    {
        [DataMember]
        public int AttribId { get; set; }
        [DataMember]
        public int AttribValueId { get; set; }

        /// <summary>
        /// Defaults to the category attribute with value id -1, which the shown code never matches
        /// to a real record.
        /// </summary>
        public AttributeValueRequest()
        {
            AttribId = (int)AttrsAsId.category;
            AttribValueId = -1;
        }
        public AttributeValueRequest(int attrib_id, int attrib_value_id)
        {
            AttribId = attrib_id;
            AttribValueId = attrib_value_id;
        }
    }

    public class UserPropertyValueRequest
    {
        public string Name { get; set; }
        public string ValStr { get; set; }
    }
}
