/*
 * Holds the service implementations a host assigns before startup. Init copies six of them into
 * the static members of Configuration, Administration, MdbEngine, MediaProcessor, FentetorChronos
 * and ScheduleManager. The remaining fields are read directly, as SmtpHelper does with
 * ConfigurationImpl.
 */
using CommonHandlers.EmailSender;
using Solrovan.AirSchedule;
using Solrovan.SolrovanMedia;
using Solrovan.FileIO;
using Solrovan.Plugins;
using Solrovan.Sys;

namespace Solrovan
{
    public static class SolrovanEnvironment
    {
        public static IConfiguration ConfigurationImpl;
        public static IAdministration AdministrationImpl;
        public static IMdbEngine MdbEngineImpl;
        public static IMediaProcessor MediaProcessorImpl;
        public static IFentetorChronos FentetorChronosImpl;
        public static IScheduleManager ScheduleManagerImpl;
        public static IDmManager DmManagerImpl;
        public static IFileSys FsImpl;
        public static IPluginManager PluginManagerImpl;
        public static IEmailSender EmailSenderImpl;

        static bool Initialized = false;

        public static void Init()
        {
            // Init runs once. Implementations assigned after the first call are not copied, so the
            // facades keep the values they received then.
            if(Initialized) return;
            // D23Environment is initialised before the facades are wired.
            D23Environment.Init();
            Configuration.Implementation = ConfigurationImpl;
            Administration.Implementation = AdministrationImpl;
            MdbEngine.Implementation = MdbEngineImpl;
            MediaProcessor.Implementation = MediaProcessorImpl;
            FentetorChronos.Implementation = FentetorChronosImpl;
            ScheduleManager.Implementation = ScheduleManagerImpl;

            Initialized = true;
        }

        
    }
}
