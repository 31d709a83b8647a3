/*
 * Flags for schedule serialization. Ids, RMT, the gainlist and children are saved by default; the
 * other items are not.
 */
namespace Solrovan
{
    public class ScheduleSerializeOptions : ISerializeOptions
    {
        public bool PElemSaveID = true;
        public bool PElemSaveSubjectText;
        public bool PElemSaveCalculatedFields;

        public bool SaveBlockCalculatedFields;
        public bool SaveRMT = true;
        public bool BlkSaveFileName;
        public bool SaveGainlist = true;
        public bool SaveChildren = true;
    }
}
