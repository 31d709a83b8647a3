/*
 * Wraps each schedule folder from ScheduleManagerImpl in a Schedule and returns them as a list,
 * moving the one equal to the default schedule to the front; the rest keep their enumeration
 * order. Name and Path read straight through to the wrapped folder.
 */
using System.Collections.Generic;

using FZ77.Properties;

using Solrovan;
using Solrovan.AirSchedule;
using static Solrovan.SolrovanEnvironment;

using TaskProgressIndication;

using NetHelpers;

using Excel = ClosedXML.Excel;
using NAudio.Wave;
using NAudio.Lame;


namespace FZ77
{
    public class Schedule
    {
        public static List<Schedule> GetSchedules()
        {
            List<Schedule> result = new List<Schedule>();

            var defaultSchedule = ScheduleManagerImpl.GetDefaultSchedule();
            foreach (var sf in ScheduleManagerImpl.GetScheduleFolders(true))
            {
                var schedule = new Schedule(sf);
                // Inserting at index 0 puts a matching default first; if several folders matched,
                // the last one would end up first.
                if (sf == defaultSchedule)
                {
                    result.Insert(0, schedule);
                }
                else
                {
                    result.Add(schedule);
                }
            }

            return result;
        }

        #region Properties

        public IScheduleFolder ScheduleFolder { get; private set; }

        public string Name
        {
            get { return ScheduleFolder.Name; }
        }

        public string Path
        {
            get { return ScheduleFolder.Path; }
        }

        #endregion

        /// <summary>
        /// Private, so instances come only from GetSchedules.
        /// </summary>
        private Schedule(IScheduleFolder scheduleFolder)
        {
            this.ScheduleFolder = scheduleFolder;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
