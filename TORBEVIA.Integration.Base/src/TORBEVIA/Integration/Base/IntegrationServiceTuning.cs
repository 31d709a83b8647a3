/*
 * Holds the version numbers and SQL update script names for the integrator component and for
 * PH_PLAY_HISTORY, plus a debug flag.
 */
namespace TORBEVIA.Integration.Base
{
    public static class IntegrationServiceTuning
    {
        //интегратор
        public const int CURRENT_VERSION_COMPONENT = 16;
        public const string SCRIPT_UPDATE_COMPONENT = "mdb_service_integration_update.sql";

        //PH_PLAY_HISTORY
        public const string PH_PLAY_HISTORY_UPDATE = "PH_PLAY_HISTORY";
        public const int CURRENT_VERSION_PH_PLAY_HISTORY = 2;
        public const string SCRIPT_UPDATE = "mdb_update.sql";

        /// <summary>
        /// Unlike the constants, this is a mutable static field shared across the process, off by
        /// default.
        /// </summary>
        public static bool debugVariantsMode = false;
    }
}
