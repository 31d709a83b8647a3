using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace SYLARIA
{
    /// <summary>
    /// Class used for application log
    /// </summary>
    public static class Log
    {
        #region Enums

        /// <summary>
        /// Contains log levels
        /// </summary>
        public enum LogLevel
        {
            /// <summary>
            /// Filters compare with &gt;=, so each level includes every level listed before it. The
            /// property default is Fatal (0), so only fatal messages and exceptions are written
            /// until the level is raised.
            /// </summary>
            Fatal,   // Write only fatal errors
            Error,   // Write all errors
            Warning, // Write all errors and warnigns
            Info,    // Write all errors and info
            Debug    // Write all messages
        };
        #endregion

        #region Properties

        /// <summary>
        /// Gets log file folder
        /// </summary>
        public static string LogFolder
        {
            get
            {
                // Shared Documents folder. The trailing backslash is needed because
                // GetCurrentLogFile appends the file name directly.
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\northgate\\";
            }
        }

        /// <summary>
        /// Gets real name of the log file
        /// </summary>
        public static string LogFileName
        {
            get
            {
                if (!string.IsNullOrEmpty(_logFileName))
                {
                    return _logFileName;
                }
                // A null or empty name falls back to this default.
                return "northgate.log";
            }

            set
            {
                _logFileName = value;
            }
        }

        /// <summary>
        /// Gets current log level
        /// </summary>
        public static Log.LogLevel CurrentLogLevel { get; set; }

        /// <summary>
        /// Gets full current log time
        /// </summary>
        public static string CurrentLogTime
        {
            get
            {
                // Prepended to each entry with no separator; each level label starts with a tab
                // instead.
                return DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:fff");
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Name of the log file
        /// </summary>
        private static string _logFileName;

        /// <summary>
        /// Current log level
        /// </summary>
        private static Log.LogLevel _logLevel;
        #endregion

        #region Methods

        /// <summary>
        /// Gets current log file name
        /// </summary>
        /// <returns>Returns full current log file name</returns>
        private static string GetCurrentLogFile()
        {
            // The yyyyMMdd_ prefix starts a new file for each calendar day.
            string date = DateTime.Today.ToString("yyyyMMdd_");
            return LogFolder + date + LogFileName;
        }

        /// <summary>
        /// Logs message to the current log file
        /// </summary>
        /// <param name="message">Message which hast to be logged</param>
        private static void LogMessage(string message)
        {
            // Any I/O failure drops the message silently, so logging never throws to the caller.
            try
            {
                if (!Directory.Exists(LogFolder))
                {
                    // The folder is created on demand before the first write.
                    Directory.CreateDirectory(LogFolder);
                }
                // true appends, so earlier entries from the same day are kept.
                StreamWriter stream = new StreamWriter(GetCurrentLogFile(), true);
                stream.Write(CurrentLogTime + message + "\r\n");
                stream.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs exception
        /// </summary>
        /// <param name="ex">Exception which has to be logged</param>
        public static void Exception(Exception ex)
        {
            // Get calling method by checking stack (calling method should be indexed with 1 on stack)
            MethodBase callingMethod = SYLARIA.Debug.GetCallingMethod(1);

            // Create exception message
            StringBuilder builder = new StringBuilder();
            // The outer message comes first, then each inner message on its own line.
            builder.Append(ex.Message);

            // Go through inner exceptions
            for (Exception innerEx = ex.InnerException; innerEx != null; innerEx = innerEx.InnerException)
            {
                builder.Append("\n");
                builder.Append(innerEx.Message);
            }

            // Convert to string
            string exceptionContent = builder.ToString();

            // If we got calling method, pring its info, otherwise don't care
            if (callingMethod != null)
            {
                // Entry layout: a header line "! Type in Class.Method", then the messages, the
                // source and the stack trace on separate lines.
                exceptionContent = string.Format("! {0} in {1}.{2}\r\n{3}\r\n{4}\r\n{5}",
                    ex.GetType(), callingMethod.DeclaringType.Name,
                        callingMethod.Name, exceptionContent, ex.Source, ex.StackTrace);
            }
            else
            {
                exceptionContent = string.Format("! {0} in unknown method\r\n{1}\r\n{2}\r\n{3}",
                   ex.GetType(), exceptionContent, ex.Source, ex.StackTrace);
            }

            // Exceptions always go through Fatal, so they are written at every log level.
            Log.Fatal("\r\n" + exceptionContent);
        }

        /// <summary>
        /// Logs fatal error message to current log file
        /// </summary>
        /// <param name="message">Message which has to be logged</param>
        public static void Fatal(string message)
        {
            // Fatal has no level check and is always written.
            LogMessage("\tFatal: " + message);
        }

        /// <summary>
        /// Logs error message to current log file
        /// </summary>
        /// <param name="message">Message which has to be logged</param>
        public static void Error(string message)
        {
            // Written only at Error level or above.
            if (CurrentLogLevel >= LogLevel.Error)
            {
                LogMessage("\tError: " + message);
            }
        }

        /// <summary>
        /// Logs warning message to current log file
        /// </summary>
        /// <param name="message">Message which has to be logged</param>
        public static void Warning(string message)
        {
            if (CurrentLogLevel >= LogLevel.Warning)
            {
                LogMessage("\tWarning: " + message);
            }
        }

        /// <summary>
        /// Logs information message to current log file
        /// </summary>
        /// <param name="message">Message which has to be logged</param>
        public static void Info(string message)
        {
            if (CurrentLogLevel >= LogLevel.Info)
            {
                // Info and Debug put the message on a new line after the label.
                LogMessage("\tInfo: \n" + message);
            }
        }

        /// <summary>
        /// Logs debug message to current log file
        /// </summary>
        /// <param name="message">Message which has to be logged</param>
        public static void Debug(string message)
        {
            if (CurrentLogLevel >= LogLevel.Debug)
            {
                LogMessage("\tDebug: \n" + message);
            }
        }
        #endregion
    }
}
