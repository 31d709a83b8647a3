// Stand-in for the native engine's schedule manager, schedule folders and day schedules (behind
// IScheduleManager, IScheduleFolder, ISchedule). The native engine is not in the tree: the schedules are
// read from the sample engine file and kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Solrovan;
using Solrovan.AirSchedule;

namespace SolrovanEngine
{
    /// <summary>
    /// One day of a folder; opening it again gives the same object, so Dispose keeps it.
    /// </summary>
    public class Schedule : ISchedule
    {
        internal readonly List<ScheduleBlock> BlockList = new List<ScheduleBlock>();
        readonly ScheduleFolder _folder;

        internal Schedule(ScheduleFolder folder, DateTime date)
        {
            _folder = folder;
            Date = date.Date;
        }

        public DateTime Date { get; private set; }
        public uint DbId { get; internal set; }
        public string Path { get { return System.IO.Path.Combine(_folder.Path, Date.ToString("yyyyMMdd")); } }
        public bool ReadOnly { get { return false; } }
        public uint MainScheduleId { get { return _folder.MainScheduleId; } }
        public IEnumerable Blocks { get { return BlockList.OrderBy(b => b.Time).ToArray(); } }

        internal uint NextBlockId()
        {
            return BlockList.Count == 0 ? 1 : BlockList.Max(b => b.GlobalId) + 1;
        }

        /// <summary>
        /// SCHEDULE element with DATE and its BLOCK elements.
        /// </summary>
        XElement ToXml(bool with_elements)
        {
            return new XElement("SCHEDULE", new XAttribute("DATE", Date.ToString("yyyy-MM-dd")),
                BlockList.OrderBy(b => b.Time).Select(b => b.ToBlockXml(with_elements)));
        }

        public string GetAsXML() { return ToXml(true).ToString(); }

        public string GetAsXMLSimple() { return ToXml(false).ToString(); }

        public bool SetByXML(string xml)
        {
            List<ScheduleBlock> blocks;
            try
            {
                blocks = XElement.Parse(xml).Elements("BLOCK").Select(ScheduleBlock.FromXml).ToList();
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("Schedule XML not applied", ex);
                return false;
            }
            BlockList.Clear();
            BlockList.AddRange(blocks);
            return true;
        }

        /// <summary>
        /// A broadcast block that starts before the end of the block before it (its time plus
        /// its duration) is moved to that end; other blocks keep their time, and a fixed block
        /// that overlaps is an error unless ignore_wrong_state is set.
        /// </summary>
        public void UpdateTimeValues(bool ignore_wrong_state)
        {
            int end = 0;
            foreach (ScheduleBlock blk in BlockList.OrderBy(b => b.Time))
            {
                if (blk.Time < end)
                {
                    if (blk.BlockBehaviour == EBlockBehaviour.BB_BROADAST)
                        blk.Time = end;
                    else if (!ignore_wrong_state)
                        throw new FentetorException("Block " + blk.Name + " overlaps the block before it");
                }
                end = blk.Time + blk.Size / 1000;
            }
        }

        public bool DeleteBlock(uint GlobalId, FileEditInfo reason)
        {
            return BlockList.RemoveAll(b => b.GlobalId == GlobalId) > 0;
        }

        /// <summary>
        /// The first block, in time order and after the block find_after when given, that starts
        /// at time_in_day or later and has the type and behaviour asked for (null: any).
        /// </summary>
        public IScheduleBlock FindBlock(uint? find_after, TimeSpan time_in_day, BlockType? type, EBlockBehaviour? behaviour)
        {
            IEnumerable<ScheduleBlock> blocks = BlockList.OrderBy(b => b.Time);
            if (find_after.HasValue)
                blocks = blocks.SkipWhile(b => b.GlobalId != find_after.Value).Skip(1);
            return blocks.FirstOrDefault(b => b.Time >= time_in_day.TotalSeconds
                && (type == null || b.Type == (int)type.Value)
                && (behaviour == null || b.BlockBehaviour == behaviour.Value));
        }

        public void Dispose() { }
    }

    public class ScheduleFolder : IScheduleFolder
    {
        readonly Dictionary<DateTime, Schedule> _days = new Dictionary<DateTime, Schedule>();

        public uint DbId { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public uint MainScheduleId { get; set; }
        public IValueContainer AdvancedNode { get; set; }

        /// <summary>
        /// A day that the folder does not hold yet opens as an empty schedule.
        /// </summary>
        public ISchedule OpenSchedule(DateTime date)
        {
            lock (_days)
            {
                Schedule sch;
                if (!_days.TryGetValue(date.Date, out sch))
                {
                    sch = new Schedule(this, date) { DbId = (uint)_days.Count + 1 };
                    _days.Add(date.Date, sch);
                }
                return sch;
            }
        }

        public ISchedule OpenScheduleExclusive(DateTime date) { return OpenSchedule(date); }

        public void AskOpenAhead() { }

        /// <summary>
        /// FOLDER element: ID, NAME, PATH, MAIN, its SCHEDULE elements, and its advanced settings
        /// (a NODE element, as ParamTree writes it).
        /// </summary>
        public static ScheduleFolder FromXml(XElement e)
        {
            var folder = new ScheduleFolder
            {
                DbId = (uint)e.Attribute("ID"),
                Name = (string)e.Attribute("NAME"),
                Path = (string)e.Attribute("PATH") ?? "",
                MainScheduleId = (uint?)e.Attribute("MAIN") ?? 0,
                AdvancedNode = new ParamTree("ADVANCED"),
            };
            XElement advanced = e.Element("NODE");
            if (advanced != null)
                ((ParamTree)folder.AdvancedNode).FromXml(advanced);
            foreach (XElement s in e.Elements("SCHEDULE"))
                ((Schedule)folder.OpenSchedule(DateTime.Parse((string)s.Attribute("DATE")))).SetByXML(s.ToString());
            return folder;
        }
    }

    public class EngineScheduleManager : IScheduleManager
    {
        readonly List<ScheduleFolder> _folders;

        public EngineScheduleManager(IEnumerable<ScheduleFolder> folders)
        {
            _folders = folders.ToList();
        }

        public IScheduleFolder[] GetScheduleFolders(bool only_user_available) { return _folders.ToArray(); }

        /// <summary>The first folder of the engine file.</summary>
        public IScheduleFolder GetDefaultSchedule() { return _folders.FirstOrDefault(); }

        public IScheduleFolder GetScheduleFolder(string schedule_file_path)
        {
            // A path of this machine may have '/' where the engine file writes '\'.
            return _folders.FirstOrDefault(f => string.Equals(f.Path.Replace('/', '\\'), schedule_file_path.Replace('/', '\\'), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The new block takes the elements before split_elem_id and goes before blk; blk keeps its
        /// id and name and starts at split_time_in_day with the rest.
        /// </summary>
        public IScheduleBlock SplitBlock(ISchedule schedule, IScheduleBlock blk, TimeSpan split_time_in_day, uint split_elem_id, FileEditInfo edit_info)
        {
            var sch = (Schedule)schedule;
            var src = (ScheduleBlock)blk;
            var head = new ScheduleBlock
            {
                GlobalId = sch.NextBlockId(), Name = src.Name, Time = src.Time, Type = src.Type,
                BlockBehaviour = src.BlockBehaviour, Comment = src.Comment, FileName = "", Description = src.Description,
            };
            int pos = src.ElementList.FindIndex(e => e.IdInScheduleBlock == split_elem_id);
            if (pos < 0)
                throw new FentetorException("No element " + split_elem_id + " in block " + src.Name);
            foreach (MediaElem e in src.ElementList.Take(pos).ToList())
            {
                src.ElementList.Remove(e);
                head.Add(e);
            }
            src.Time = (int)split_time_in_day.TotalSeconds;
            sch.BlockList.Insert(sch.BlockList.IndexOf(src), head);
            return head;
        }

        public IScheduleBlock CreateBlock(FileEditInfo edit_info, ISchedule schedule, EBlockBehaviour behaviour, BlockType type, TimeSpan time_in_day, string block_name = null, string template_name = null)
        {
            if (!string.IsNullOrEmpty(template_name))
                throw new FentetorException("No block template " + template_name);
            var sch = (Schedule)schedule;
            var blk = new ScheduleBlock
            {
                GlobalId = sch.NextBlockId(), Name = block_name ?? "", Time = (int)time_in_day.TotalSeconds, Type = (int)type,
                BlockBehaviour = behaviour, Comment = "", FileName = "", Description = "",
            };
            sch.BlockList.Add(blk);
            return blk;
        }

        /// <summary>The engine file holds no block templates.</summary>
        public List<string> GetAvailableBlockTemplates() { return new List<string>(); }
    }
}
