namespace TORBEVIA.Core
{
    /// <summary>
    /// Names of the WCF services: the key of each service's URL setting and the path of its endpoint.
    /// </summary>
    public static class ServicesNames
    {
        public const string PlayerService = "PlayerService";
        public const string ScheduleService = "ScheduleService";
        public const string AudioMeterService = "AudioMeterService";
        public const string LORVIROService = "LORVIROService";
        public const string DbgLogService = "DbgLogService";
        public const string SubstitutionService = "SubstitutionService";
        public const string IntegrationService = "IntegrationService";
        public const string AdministrationService = "AdministrationService";
        public const string DBService = "DBService";
        public const string LicenceService = "LicenceService";
        public const string SettingsService = "SettingsService";
        public const string MediaStreamService = "MediaStreamService";
    }
}
