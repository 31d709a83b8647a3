/*
 * Wraps a callback engine, an external settings node and a database accessor behind one component
 * interface. The constructor creates the callback table, settings node and an empty spot show type
 * list. Init must run before Settings or DataAccessor is used, because both are only assigned
 * there. Alerts and messages go through the callback table, and permission checks ask it too
 * unless checking was turned off at construction.
 */
using System;
using Solrovan.Sys;
using System.Collections.Generic;
using MediaPlanner.DataAccess;
using MediaPlanner.ObjectModel;
using MediaPlanner.Utilities;

namespace MediaPlanner
{
    public class BaseMediaPlannerComponent : IMediaPlannerComponent
    {
        public bool CheckPermissions { get; private set; }

        public MediaPlanDBAccessor DataAccessor { get; private set; }

        public ExternalEngine CallbackTable { get; private set; }

        public MediaPlannerComponentSettings Settings { get; set; }

        public ExternalSettings SettingsNode { get; private set; }

        public List<SpotShowType> SpotShowTypes { get; set; }

        public BaseMediaPlannerComponent(bool check_permissions)
        {
            CheckPermissions = check_permissions;
            CallbackTable = new ExternalEngine();
            SettingsNode = new ExternalSettings();
            SpotShowTypes = new List<SpotShowType>();
        }

        public void Init(MediaPlanDBAccessor db_accessor)
        {
            DataAccessor = db_accessor;
            Settings = MediaPlannerComponentSettings.Load(DataAccessor, SettingsNode);
            DataAccessor.SetDefaultSpotTypes();
        }

        public void SendAlert(string message)
        {
            try
            {
                // Any exception from the callback table is swallowed, so sending an alert never
                // throws to the caller.
                CallbackTable.SendMessage(EVT_LOG_TYPE.DL_WARN, message);
            }
            catch (Exception)
            { }
        }

        public void SendMessage(int importance, string message)
        {
            try
            {
                CallbackTable.SendMessage(importance, message);
            }
            catch (Exception)
            { }
        }

        public void WriteLog(string log, Actions action)
        {
        }

        public bool CheckPermission(RIGHTS permission, bool silent = true)
        {
            // With CheckPermissions false this returns true without calling GetPermission;
            // otherwise the callback table decides.
            return !CheckPermissions || CallbackTable.GetPermission((int)permission);
        }
    }
}
