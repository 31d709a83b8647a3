// Stand-in for the native engine's schedule block (P_BLOCK, which 099's ScheduleBlockImpl wraps): a block
// of a day's schedule with its media elements and its values, edited in sessions, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Solrovan;
using Solrovan.AirSchedule;

namespace SolrovanEngine
{
    public class ScheduleBlock : ParamTree, IScheduleBlock, IScheduleBlockEditable
    {
        List<MediaElem> _elements = new List<MediaElem>();
        List<MediaElem> _beforeEdit;
        uint _lastElemId;

        public ScheduleBlock() : base("BLOCK") { }

        public EBlockBehaviour BlockBehaviour { get; set; }
        public int Type { get; set; }
        public uint Flags { get; set; }
        public uint RetrFlags { get; set; }
        public int ContentVersion { get; private set; }
        /// <summary>Start of the block, in seconds from the start of the day.</summary>
        public int Time { get; set; }
        public int DeltaTimeMin { get; set; }
        public int DeltaTimeMax { get; set; }
        public int Size { get; set; }
        /// <summary>The engine counts it from the plan sizes of the elements.</summary>
        public int RealSize { get { return _elements.Sum(e => e.PlanSize); } set { } }
        public string Name { get; set; }
        public string Comment { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public uint GlobalId { get; set; }
        public IBlockCloneInfo CloneInfo { get; set; }

        public IEnumerable Elements { get { return _elements.ToArray(); } }

        internal List<MediaElem> ElementList { get { return _elements; } }

        /// <summary>
        /// Elements are numbered in the block as they come in.
        /// </summary>
        internal void Add(MediaElem elem)
        {
            elem.IdInScheduleBlock = ++_lastElemId;
            _elements.Add(elem);
        }

        /// <summary>
        /// Only one session at a time; the elements as they were are kept for CancelEdit.
        /// </summary>
        public bool BeginEdit(FileEditInfo edit_info)
        {
            if (_beforeEdit != null) return false;
            _beforeEdit = new List<MediaElem>(_elements);
            return true;
        }

        public void CancelEdit()
        {
            if (_beforeEdit == null) return;
            _elements = _beforeEdit;
            _beforeEdit = null;
        }

        public void EndEdit()
        {
            if (_beforeEdit == null) return;
            _beforeEdit = null;
            ContentVersion++;
        }

        public bool IsEdit() { return _beforeEdit != null; }

        void CheckEdit()
        {
            if (_beforeEdit == null) throw new FentetorException("Block " + Name + " is not in edit session");
        }

        /// <summary>
        /// A copy of the element goes before the element with the given id, or to the end when no
        /// element has it (0 included).
        /// </summary>
        public void InsertElement(IMediaElem elem, uint before_elem_id, uint in_block_id = 0)
        {
            CheckEdit();
            var copy = (MediaElem)elem.Clone();
            copy.IdInScheduleBlock = in_block_id != 0 ? in_block_id : ++_lastElemId;
            int pos = _elements.FindIndex(e => e.IdInScheduleBlock == before_elem_id);
            _elements.Insert(pos < 0 ? _elements.Count : pos, copy);
        }

        public void RemoveElement(uint media_elem_id)
        {
            CheckEdit();
            _elements.RemoveAll(e => e.IdInScheduleBlock == media_elem_id);
        }

        public void SaveTo(IValueContainer dst, ISerializeOptions options)
        {
            dst.SetValue("ID", GlobalId);
            dst.SetValue("NAME", Name);
            dst.SetValue("TIME", Time);
            dst.SetValue("TYPE", Type);
            dst.SetValue("SIZE", Size);
            var opt = options as ScheduleSerializeOptions;
            if (opt == null || opt.SaveChildren)
            {
                int i = 0;
                foreach (MediaElem e in _elements)
                    e.SaveTo(dst.CreateNode("ELEM" + i++, ""), options);
            }
        }

        object ICloneable.Clone()
        {
            var copy = FromXml(ToBlockXml(true));
            copy.GlobalId = GlobalId;
            return copy;
        }

        /// <summary>
        /// BLOCK element: ID, NAME, TIME (hh:mm:ss), TYPE (a BlockType name), BEHAVIOUR (an
        /// EBlockBehaviour name), SIZE (ms), COMMENT, and its ELEM elements.
        /// </summary>
        public static ScheduleBlock FromXml(XElement e)
        {
            var blk = new ScheduleBlock
            {
                GlobalId = (uint?)e.Attribute("ID") ?? 0,
                Name = (string)e.Attribute("NAME") ?? "",
                Time = (int)TimeSpan.Parse((string)e.Attribute("TIME") ?? "0").TotalSeconds,
                Type = (int)(BlockType)Enum.Parse(typeof(BlockType), (string)e.Attribute("TYPE") ?? "BLK_TYPE_DEF"),
                BlockBehaviour = (EBlockBehaviour)Enum.Parse(typeof(EBlockBehaviour), (string)e.Attribute("BEHAVIOUR") ?? "BB_BROADAST"),
                Size = (int?)e.Attribute("SIZE") ?? 0,
                Comment = (string)e.Attribute("COMMENT") ?? "",
                FileName = "",
                Description = "",
            };
            foreach (XElement el in e.Elements("ELEM"))
                blk.Add(MediaElem.FromXml(el));
            return blk;
        }

        public XElement ToBlockXml(bool with_elements)
        {
            var e = new XElement("BLOCK", new XAttribute("ID", GlobalId), new XAttribute("NAME", Name ?? ""),
                new XAttribute("TIME", TimeSpan.FromSeconds(Time).ToString()), new XAttribute("TYPE", (BlockType)Type),
                new XAttribute("BEHAVIOUR", BlockBehaviour), new XAttribute("SIZE", Size), new XAttribute("COMMENT", Comment ?? ""));
            if (with_elements)
                e.Add(_elements.Select(el => el.ToXml()));
            return e;
        }
    }
}
