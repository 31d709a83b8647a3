/*
 * Plain data holders for an attribute and one of its values. An Attribute is built from either its
 * database id or its name, and the other stays unset.
 */
namespace Solrovan
{
    public class Attribute
    {
        public const uint CategoryDbId = 1;
        public const uint ArtistDbId = 2;
        public const uint AuthorDbId = 3;

        public uint DbId;
        public string Name;

        public Attribute(uint id)
        {
            DbId = id;
        }

        public Attribute(string name)
        {
            Name = name;
        }
    }

    public class AttributeValue
    {
        public string Name;
        public uint DbId;
        public int SchOrder;
        /// <summary>
        /// Starts at -1, while the other numeric fields start at 0.
        /// </summary>
        public int JMPosition = -1;

        public AttributeValue()
        {
        }

        public AttributeValue(string name)
        {
            Name = name;
        }
    }
}
