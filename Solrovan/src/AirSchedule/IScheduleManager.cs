using System;
using System.Collections.Generic;

namespace Solrovan.AirSchedule
{
    /// <summary>
    /// How a retransmission block ends: at the next block, after its planned length, or at its
    /// planned end time.
    /// </summary>
    public enum RetrBlockEnds 
    {
        /// <summary>
        /// С началом следующего блока в эфире
        /// </summary>
        ByNextBlock = 0,

        /// <summary>
        /// по плановой длительности блока
        /// </summary>
        ByPlanDuration = 1,

        /// <summary>
        /// по плановому окончанию блока (т.е. если блок и так не в своей длительности (длинный), то он будет играть). В эфире блок может кончиться ранее планового окончания
        /// </summary>
        ByPlanEndTime = 2
    }


    /// <summary>
    /// Plugin interface to access ScheduleManager class
    /// </summary>
    public interface IScheduleManager
    {
        /// <summary>
        /// true returns only the folders available to the current user.
        /// </summary>
        IScheduleFolder[] GetScheduleFolders(bool only_user_available);

        /// <summary>
        /// Get schedule folders of applications
        /// </summary>
        IScheduleFolder GetDefaultSchedule();

        /// <summary>
        /// Get schedule folders of stations
        /// </summary>
        IScheduleFolder GetScheduleFolder(string schedule_file_path);

        /// <summary>
        /// Split block into two by elem position
        /// 
        /// Notice, that splitted block always placed before the source block in schedule.
        /// Block data moves to new splitted block but the source keeps original id and name.
        /// 
        /// Notice, that all 'detached' elements will be placed in a new block.
        /// </summary>
        IScheduleBlock SplitBlock(ISchedule schedule, IScheduleBlock blk, TimeSpan split_time_in_day, uint split_elem_id, FileEditInfo edit_info);

        /// <summary>
        /// Create new block and set its type
        /// </summary>
        IScheduleBlock CreateBlock(FileEditInfo edit_info, ISchedule schedule, EBlockBehaviour behaviour, BlockType type, TimeSpan time_in_day, string block_name = null, string template_name = null);

        /// <summary>
        /// Names of the templates that CreateBlock accepts as template_name.
        /// </summary>
        List<string> GetAvailableBlockTemplates();
    }
}
