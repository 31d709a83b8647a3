/*
 * Configuration access covering culture, license check, application paths and info, and saving
 * private parameters. It also gives settings nodes per type and instance id, shared settings, and
 * new serializable value containers. ISpfConfiguration supplies the shared settings container and
 * schedule info looked up by database id.
 */
using System;
using Solrovan.AirSchedule;
using Solrovan.ExtProperty;
using Solrovan.Plugins;

namespace Solrovan.Sys
{
    /// <summary>
    /// Plugin access interface to Solrovan Configuration
    /// </summary>
    public interface IConfiguration
    {
        int GetCurrentCulture();
        int CheckLicense(string license);
        string GetCurrentRootPath();
        string GetExeName();
        string GetDumpsPath();
        string GetLogsPath();
        string GetSystemPath();
        string GetAppInfo();

        void SavePrivateParameters();

        IValueContainer GetSettingsNode(Type type, string instance_id);

        ISpfConfiguration GetSharedSettings();

        IValueContainerXmlSerialize CreateValueContainer(string root_name);
    }

    public interface ISpfConfiguration
    {
        IValueContainer GetSharedSettings();
        IScheduleInfo GetScheduleInfoById(uint id);
    }
}
