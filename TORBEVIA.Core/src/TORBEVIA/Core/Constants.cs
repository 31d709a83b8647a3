/*
 * Shared string constants: the DataContract namespace, settings provider and property names, log
 * message templates, setting key names, and date and time formats. Templates such as LOG_FORMAT,
 * LOG_READ_FROM_FORMAT and FORMAT_ERROR_READING are composite format strings whose {n}
 * placeholders expect that many arguments.
 */
namespace TORBEVIA.Core
{
    public class Constants
    {
        /// <summary>
        /// Used as the DataContract namespace, for example by CustomKeyValuePair, so changing it
        /// changes the serialized XML namespace.
        /// </summary>
        public const string RootNameSpace = @"http://solrovan.ru";
        public const string D3ServicesProp = @"D3Services";
        public const string FinalizeProp = @"Finalize";
        public const string DisposeProp = @"Dispose";
        public const string WasNotDisposedFormat = @"{0} was not disposed!";

        /// <summary>
        /// DateFormat, a space and TIME_FORMAT together form the exact pattern AudioLogCleaner
        /// parses from a recording's folder and file name; changing either changes which recordings
        /// it can date and delete.
        /// </summary>
        public const string DateFormat = @"yyyy-MM-dd";
        public const string D2SettingLocalizedName = @"Общие настройки D2";
        public const string D2Setting = @"D2Settings";

        public const string DbSettingsProviderName = @"DbSettings";
        public const string ShparSettingsProviderName = @"ShParSettings";
        public const string XMLSettingsProviderName = @"XMLSettings";
        public const string RemoteSettingsProviderName = @"RemoteDatSettings";
        public const string ServiceSettingsProviderName = @"ServiceSettings";

        public const string StorageValueKey = @"ShPar00000003";

        public const string RMT_DEFAULT_CONTAINER_KEY = @"RMT_LIST_DEFUALT";

        public const string LOG_FORMAT = @"{0}: {1}; ";
        public const string LOG_READ_FORMAT = @"Read {0} from file {1}.";
        /// <summary>
        /// Takes four arguments: what was read, the file, and the old and new LastWriteTime.
        /// </summary>
        public const string LOG_RE_READ_FORMAT = @"Read {0} from file {1}. LastWriteTime changed from {2} to {3}";
        public const string LOG_READ_FROM_FORMAT = @"Read from {0}: {1}";
        public const string FORMAT_ERROR_READING = @"Couldn't read {0}";

        public const string ShNameKey = @"ShName";
        public const string NameKey = @"Name";
        public const string CmdKey = @"Cmd";
        public const string AtStartKey = @"AtStart";
        public const string PrerollKey = @"Preroll";
        public const string ExtStrKey = @"ExtStr";
		public const string SYSTEM_FOLDER_NAME = @"SYSTEM";
        public const string TIME_FORMAT = "HH-mm-ss-fff";
    }
}
