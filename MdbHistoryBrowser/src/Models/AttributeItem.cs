/*
 * Holds an id together with an attribute name and an attribute value name, set by the constructor
 * into public, writable fields.
 */
namespace MdbHistoryBrowser.Models
{
    public class AttributeItem
    {
        public int ID;
        public string AttributeName;
        public string AttributeValsName;

        public AttributeItem(int id, string attrName, string attrVal)
        {
            ID = id;
            AttributeName = attrName;
            AttributeValsName = attrVal;
        }
    }
}
