using System;
using System.Collections.Generic;

namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
    /// <summary>
    /// A named batch: the source schedules whose commercial blocks give the real sizes, and how the
    /// main schedule is adjusted to them (ScheduleBatchSerializer keeps it in a value container).
    /// </summary>
    public class ScheduleBatch : ICloneable
    {
        public string Name;
        public List<string> Schedules = new List<string>();
        public ProcessingSetup ProcSetup = new ProcessingSetup();

        public object Clone()
        {
            return new ScheduleBatch { Name = Name, Schedules = new List<string>(Schedules), ProcSetup = (ProcessingSetup)ProcSetup.Clone() };
        }
    }

    /// <summary>
    /// The adjustment of the main schedule; its name shows in the batch list and its description is
    /// the operation of the block edits in the schedule's edit log.
    /// </summary>
    public class ProcessingSetup : ICloneable
    {
        public string UID { get { return "AdjustCommercialBlkSizes"; } }
        public string Name { get { return Resource.ComponentTitle; } }
        public string Desc { get { return Resource.ComponentTitle; } }

        public string MainSchedule;
        public BlockFillItemSetup FillCommBlkWithItems = new BlockFillItemSetup();
        public bool ModifyBlockPlanSizes;
        public bool DeleteZeroPlanedBlocks;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Whether a commercial block is filled up with a pause item, and the media type of that item.
    /// Two setups are equal when both fields are.
    /// </summary>
    public class BlockFillItemSetup
    {
        public bool Enabled;
        public MediaType MediaType;

        public BlockFillItemSetup() { }

        public BlockFillItemSetup(MediaType media_type)
        {
            Enabled = media_type != MediaType.MT_UNDEFINED;
            MediaType = media_type;
        }

        public override bool Equals(object obj)
        {
            var other = obj as BlockFillItemSetup;
            return other != null && other.Enabled == Enabled && other.MediaType == MediaType;
        }

        public override int GetHashCode() { return MediaType.GetHashCode() ^ Enabled.GetHashCode(); }

        public static bool operator ==(BlockFillItemSetup a, BlockFillItemSetup b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }

        public static bool operator !=(BlockFillItemSetup a, BlockFillItemSetup b) { return !(a == b); }

        public override string ToString() { return MediaType.ToString(); }
    }
}
