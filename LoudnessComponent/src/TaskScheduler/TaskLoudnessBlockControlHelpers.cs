/*
 * Defines AirBlock, a plain record of one element of an air block, and extension methods on
 * PH_PLAY_HISTORY that work out when a played element stopped. GetStopTime adds PlaySize, taken as
 * milliseconds, to PlayTime. It throws unless IsFullStopTimeAvailable holds.
 */
using System;
using System.Threading.Tasks;
using Solrovan;
using Solrovan.AirSchedule;
using LoudnessComponent.Models;
using D23API;

namespace LoudnessComponent.TaskScheduler
{
    /// <summary>
    ///  Запись это одного элемента эфирного блока
    /// </summary>
    public class AirBlock
    {
        public int ScheduleDbId;
        public string ScheduleName;
        public string BlockId;
        public DateTime PlanStartTime;
        public DateTime PlaybackStartTime;
        public DateTime PlaybackEndTime;
    }

    public static class PH_PLAY_HISTORY_Extension
    {
        public static bool IsFullStopTimeAvailable(this PH_PLAY_HISTORY el)
        {
            // All three must hold: PlaySize and ElemInBlockId non-null and BlockId non-empty.
            return el.PlaySize != null
                && el.ElemInBlockId != null
                && !string.IsNullOrEmpty(el.BlockId);
        }

        /// <summary>
        /// Use IsFullStopTimeAvailable to verify method input parameter
        /// </summary>
        public static DateTime GetStopTime(this PH_PLAY_HISTORY el)
        {
            if (!IsFullStopTimeAvailable(el))
            {
                throw new FentetorAssException("This record can not be used for end time calculcation");
            }
            // A PlayTime of 12:00:00 with a PlaySize of 90000 gives 12:01:30.
            return el.PlayTime + TimeSpan.FromMilliseconds(el.PlaySize.Value);      
        }        
    }   
}
