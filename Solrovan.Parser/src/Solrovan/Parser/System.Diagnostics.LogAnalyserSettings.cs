/*
 * Default settings for a log analyser: Constants holds default expression strings whose
 * alternatives are separated by " | ". LogAnalyserSettings is a serializable holder for the log
 * directory and the exclude, error, warning and information expressions.
 */
namespace Solrovan.Parser
{
    public class Constants
    {
        public static string SETTING_PATH_DEFAULT = "";
        public static string SETTING_EXCLUDE_EXP_DEFAULT = "";
        public static string SETTING_ERROR_EXP_DEFAULT = "ERR_MSG | Error | Ошибка";
        public static string SETTING_WARNING_EXP_DEFAULT = "Get_AudioData | MAiN_THREAD_LAG | ASSERT | Query buffers timeout | LockFileEx";
        public static string SETTING_INFORMATION_EXP_DEFAULT = "";
    }

    [System.Serializable]
    public class LogAnalyserSettings
    {
        public string LogFilesDirectory;
        public string ExcludeExpression;
        public string ErrorExpression;
        public string WarningExpression;
        public string InformationExpression;
    }
}
