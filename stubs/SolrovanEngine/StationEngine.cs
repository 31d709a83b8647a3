// Stand-in for the station's native engine as a whole: it builds the stand-ins of this folder, with the
// media base and the schedule folders of a sample engine file.
using System.Linq;
using System.Xml.Linq;

namespace SolrovanEngine
{
    /// <summary>
    /// The engine file: ENGINE with an MDB element of ELEM and ATTRIBUTE elements, FOLDER elements of SCHEDULE
    /// elements (see MediaElem, ScheduleFolder, Schedule, ScheduleBlock) and DEVICE elements.
    /// </summary>
    public class StationEngine
    {
        public readonly EngineConfiguration Configuration = new EngineConfiguration();
        public readonly EngineAdministration Administration = new EngineAdministration();
        public readonly MediaBase MediaBase;
        public readonly EngineScheduleManager ScheduleManager;
        public readonly Chronos Chronos = new Chronos();
        public readonly EngineDmManager DmManager = new EngineDmManager();
        public readonly EngineMediaProcessor MediaProcessor = new EngineMediaProcessor();
        public readonly EngineFileSys FileSys = new EngineFileSys();
        public readonly EngineReports Reports;

        public StationEngine(string engine_file)
        {
            XElement root = XElement.Load(engine_file);
            MediaBase = new MediaBase(root.Elements("MDB").Elements("ELEM").Select(MediaElem.FromXml), root.Elements("MDB").Elements("ATTRIBUTE"));
            ScheduleManager = new EngineScheduleManager(root.Elements("FOLDER").Select(ScheduleFolder.FromXml));
            Reports = new EngineReports(Configuration.GetSystemPath());
            DmManager.Devices.AddRange(root.Elements("DEVICE").Select(DmDeviceInfo.FromXml));
        }
    }
}
