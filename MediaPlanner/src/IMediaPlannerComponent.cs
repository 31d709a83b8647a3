using System.Collections.Generic;
using MediaPlanner.DataAccess;
using MediaPlanner.ObjectModel;
using MediaPlanner.Utilities;
using Solrovan.Sys;

namespace MediaPlanner
{
    /// <summary>
    /// What the media planner's screens, data accessor and report processors use of the component
    /// that hosts them: the station window (MediaPlannerControl) or a component without a window
    /// (BaseMediaPlannerComponent, for tasks and report processors).
    /// </summary>
    public interface IMediaPlannerComponent
    {
        MediaPlanDBAccessor DataAccessor { get; }

        MediaPlannerComponentSettings Settings { get; set; }

        /// <summary>The host's callbacks: messages, permissions, the media base browser and player.</summary>
        ExternalEngine CallbackTable { get; }

        /// <summary>The host's settings node, where local settings are kept.</summary>
        ExternalSettings SettingsNode { get; }

        List<SpotShowType> SpotShowTypes { get; set; }

        void SendAlert(string message);

        void SendMessage(int importance, string message);

        void WriteLog(string log, Actions action);

        /// <summary>Whether rights are checked at all (a component without a window may skip them).</summary>
        bool CheckPermissions { get; }

        bool CheckPermission(RIGHTS permission, bool silent = true);
    }
}
