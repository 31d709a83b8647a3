/*
 * Converts a ScheduleBatch to and from a value-container tree that holds a Name value, a Schedules
 * node and a Processing node. SaveBatch writes the keys that LoadBatch reads back; it also writes
 * UID, which LoadBatch does not read.
 */
using System.Collections.Generic;
using D3API.Common.ValueContainer;

namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
    public static class ScheduleBatchSerializer
    {
        /// <summary>
        /// When the Schedules node is missing, result.Schedules is not assigned, and the same holds
        /// for ProcSetup when the Processing node is missing.
        /// </summary>
        public static ScheduleBatch LoadBatch(IValueContainer vc_batch)
        {
            ScheduleBatch result = new();

            result.Name = vc_batch.Load("Name", null as string);

            IValueContainer vc_sch_list = vc_batch.FindNode("Schedules");
            if (vc_sch_list!=null)
            {
                result.Schedules = new List<string>();
                // The keys inside the node are ignored: each value is taken in enumeration order
                // and converted with ToString.
                foreach (IValue item in vc_sch_list.Values)
                {
                    result.Schedules.Add(item.Value.ToString()!);
                }
            }

            IValueContainer vc_proc = vc_batch.FindNode("Processing");
            if (vc_proc is not null)
            {
                result.ProcSetup = new()
                {
                    MainSchedule = vc_proc.Load("MainSchedule", "")
                };

                // The fill flag is on if either IncreaseCommBlkWithPauses or FillCommBlk.On is
                // true, so a container holding only IncreaseCommBlkWithPauses=true loads as
                // enabled.
                var fillComBlk = new BlockFillItemSetup();
                fillComBlk.Enabled = vc_proc.Load("IncreaseCommBlkWithPauses", false);
                if (!fillComBlk.Enabled)
                    fillComBlk.Enabled = vc_proc.Load("FillCommBlk.On", false);

                // The stored integer is cast straight to MediaType, and a missing key gives 0.
                fillComBlk.MediaType = (MediaType)vc_proc.Load("FillCommBlk.MediaType", 0);
                result.ProcSetup.FillCommBlkWithItems = fillComBlk;

                result.ProcSetup.ModifyBlockPlanSizes = vc_proc.Load("ModifyBlockPlanSizes", false);
            }

            return result;
        }

        /// <summary>
        /// Schedules and ProcSetup must be non-null, because the ! operators do no check and a null
        /// there throws NullReferenceException.
        /// </summary>
        public static void SaveBatch(ScheduleBatch batch, IValueContainer vc_batch)
        {
            vc_batch.SetValue("Name", batch.Name ?? "");

            var vc_sched_node = vc_batch.CreateNode("Schedules", null);
            if (vc_sched_node!=null)
            {
                // Values are keyed by position: ["A","B"] is written as sch0=A, sch1=B, since the
                // post-increment makes the first key sch0.
                int i = 0;
                foreach (var sched in batch.Schedules!)
                {
                    vc_sched_node.SetValue("sch"+i++, sched);
                }
            }

            IValueContainer vc_proc_node = vc_batch.CreateNode("Processing", null);
            if (vc_proc_node is not null )
            {
                vc_proc_node.SetValue("UID", batch.ProcSetup!.UID);
                vc_proc_node.SetValue("MainSchedule", batch.ProcSetup.MainSchedule);

                vc_proc_node.SetValue("FillCommBlk.On", batch.ProcSetup.FillCommBlkWithItems.Enabled);
                vc_proc_node.SetValue("FillCommBlk.MediaType", (int)batch.ProcSetup.FillCommBlkWithItems.MediaType);

                vc_proc_node.SetValue("ModifyBlockPlanSizes", batch.ProcSetup.ModifyBlockPlanSizes);
            }
        }
    }
}
