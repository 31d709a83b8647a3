/*
 * Lets the user pick schedules by name in a checked list. The list is filled from
 * ScheduleManager's schedule folders in the constructor. The Schedules property reads back the
 * checked names and checks matching names on set.
 */
using Solrovan.AirSchedule;
using System.Collections.Generic;

namespace D3API.Common.Forms
{
    /// <summary>
    /// Форма выбора расписаний
    /// </summary>
    public partial class ScheduleSelectorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ScheduleSelectorForm()
        {
            InitializeComponent();
            // The list must be filled before the Schedules setter runs, because the setter only
            // matches existing items.
            FillSchedulesList();
        }

        /// <summary>
        /// Список выбранных расписаний
        /// </summary>
        public List<string> Schedules
        {
            get
            {
                List<string> selectedSchedules = new List<string>();
                foreach (var scheduleName in SchedulesCheckedList.CheckedItems)
                {
                    // Items are the folder name strings added in FillSchedulesList, so the cast
                    // holds.
                    selectedSchedules.Add((string)scheduleName);
                }

                return selectedSchedules;
            }

            // The setter only checks items and never unchecks them. Names that are not in the list
            // are ignored. If two folders share a name, both items get checked.
            set
            {
                List<string> schedules = value;
                for (int i = 0; i < SchedulesCheckedList.Items.Count; ++i)
                {
                    string scheduleName = (string)SchedulesCheckedList.Items[i];
                    if (schedules.Contains(scheduleName))
                    {
                        SchedulesCheckedList.SetItemChecked(i, true);
                    }
                }
            }
        }

        void FillSchedulesList()
        {
            IScheduleFolder[] scheduleFolders = ScheduleManager.GetScheduleFolders(false);
            foreach (IScheduleFolder folder in scheduleFolders)
            {
                SchedulesCheckedList.Items.Add(folder.Name);
            }
        }        
    }
}
