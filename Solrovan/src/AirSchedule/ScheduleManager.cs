/*
 * Finds schedule folders by name through an IScheduleManager. It also exposes static members that
 * forward to the Implementation assigned at startup.
 */
using System.Linq;

namespace Solrovan.AirSchedule
{
    public static class IScheduleManagerExtension
    {
        public static IScheduleFolder GetScheduleFolderByName(this IScheduleManager mngr, string name, bool user_available=false)
        {
            // The name must match exactly, case included. Returns null when nothing matches and
            // the first folder when several share the name.
            return mngr.GetScheduleFolders(user_available).FirstOrDefault(x => x.Name == name);
        }
    }

    /// <summary>
    /// Static facade; Implementation is assigned by SolrovanEnvironment.Init, and every call throws
    /// NullReferenceException before that.
    /// </summary>
    public static class ScheduleManager
    {
        /// <summary>
        /// Internal, so it can be assigned only from within this assembly, as
        /// SolrovanEnvironment.Init does.
        /// </summary>
        internal static IScheduleManager Implementation;

        public static IScheduleFolder[] GetScheduleFolders(bool only_user_available)
        {
            return Implementation.GetScheduleFolders(only_user_available);
        }

        public static IScheduleFolder GetDefaultSchedule()
        {
            return Implementation.GetDefaultSchedule();
        }

        public static IScheduleFolder GetScheduleFolder(string schedule_folder)
        {
            return Implementation.GetScheduleFolder(schedule_folder);
        }

    }
}
