/*
 * Plain record of a locked media plan's id, schedule, name and owner.
 */
using D23API;


namespace MediaPlanner.ObjectModel
{
    public class LockedMediaplan
    {
        public int Id;
        public int ScheduleId;
        public string Name;
        public string Owner;
    }
}
