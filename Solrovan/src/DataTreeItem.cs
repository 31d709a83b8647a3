/*
 * Mutable record of an integer id and parent id, a string id, a long time stamp and an XML string.
 * Each property just reads or writes its field, with no checks.
 */
namespace Solrovan
{
    public class DataTreeItem
    {
        int id;

        int parentId;

        string strId;

        long tmStamp;

        string xmlVal;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public int ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }
        public string StrId
        {
            get { return strId; }
            set { strId = value; }
        }
        public long TmStamp
        {
            get { return tmStamp; }
            set { tmStamp = value; }
        }
        public string XmlVal
        {
            get { return xmlVal; }
            set { xmlVal = value; }
        }
    }
}
