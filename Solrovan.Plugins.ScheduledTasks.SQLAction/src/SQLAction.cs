/*
 * Provides one scheduled-task action that runs SQL text over ODBC. On creation the plugin
 * registers its log event. GetActionsFor offers a single action whose arguments come from
 * CreateArgs as a fresh SQLActionArgs. That object is saved, loaded, cloned and validated through
 * its interface methods, and at run time it is passed to DoSQL. DoSQL chooses the SQL text and
 * connection string, splits the text into commands, and runs each one in order on a single
 * connection. In every case it then releases the ODBC pool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

// BasePlugin
using D3API.Common.Plugin;

// ActionExtender
using Solrovan.Actions;
using D3API.PropertyGrid;
using D3API.Common.Action;

using System.Data.Odbc;
using Solrovan.Sys;

using System.Reflection; // Missing.Value
using System.Text.RegularExpressions;
using NetHelpers.Localized;
using D3API.Common.ValueContainer;
using Solrovan.Helpers;
// D3API.PropertyGrid has attributes of these names too (keyed by id): these take resource types.
using LocalizedCategoryAttribute = Solrovan.Helpers.LocalizedCategoryAttribute;
using LocalizedDescriptionAttribute = Solrovan.Helpers.LocalizedDescriptionAttribute;


namespace Solrovan.Plugins.ScheduledTasks {
    /// <summary>
    /// The display name, description, icon and category are looked up by key in the Resources
    /// class, so these keys must match resource names there.
    /// </summary>
    [
    Extender("ScheduledTasks")
    , LocalizedDisplayName("ComponentTitle", typeof(global::Solrovan.Plugins.ScheduledTasks.Properties.Resources))
    , LocalizedDescription("txt_ActionDesctiption", typeof(global::Solrovan.Plugins.ScheduledTasks.Properties.Resources))
    , LocalizedHelpURI("HelpUri", typeof(Solrovan.Plugins.ScheduledTasks.Properties.Resources))
    , ResourceImageAttribute("SqlComponentIcon", typeof(Solrovan.Plugins.ScheduledTasks.Properties.Resources))
    , LocalizedCategory("txt_Task_automation", typeof(Solrovan.Plugins.ScheduledTasks.Properties.Resources))
    ]
    public class SQLAction : BasePlugin, IActionExtender {
        /// <summary>
        /// The base runs first, and then the log event is registered under LogEventID with its
        /// localized display name.
        /// </summary>
        protected override void OnCreate() {
            base.OnCreate();

            DebugLog.Register(LogEventID, Solrovan.Plugins.ScheduledTasks.Properties.Resources.txt_LogEventName, true);
        }

        #region IActionExtender Members

        /// <summary>
        /// This is set at construction, so it already holds its value when OnCreate registers it.
        /// </summary>
        private string LogEventID = "SQLAction";

        /// <summary>
        /// The argument is ignored, so every object gets the same one-element list, and with a null
        /// predicate the action is never filtered out.
        /// </summary>
        public IEnumerable<IAction> GetActionsFor(object any_object) {
            List<IAction> acts = new List<IAction>();

            acts.Add(new DelegateAction(
                null // Delegate to determine whether action can be executed. Can be null if there is no corresponding method.
                , DoSQL // Action implemetation. 
                , CreateArgs // For preporing arg of action.

                , "SQLAction.DoSQL" // name of action used in conditional expression language.

                , Solrovan.Plugins.ScheduledTasks.Properties.Resources.txt_ActionTitle // Title. This title publish in "Add Action" popup menu in Extender. 

                , Solrovan.Plugins.ScheduledTasks.Properties.Resources.txt_ActionDesctiption // Short (or long) description publish into help.									
            )
            );

            return acts;
        }
        #endregion

        /// <summary>
        /// Fabric of custom action arguments.
        /// Used for generate GUI when some action clicked.
        /// </summary>
        /// <param name="act"></param>
        /// <returns></returns>
        private ICloneable CreateArgs(IAction act) {
            // Each call returns new arguments holding the constructor defaults, for example the
            // separator "GO" and a timeout of 30.
            return new SQLActionArgs();
        }

        /// <summary>
        /// Execute action.
        /// </summary>
        /// <param name="act"></param>
        /// <param name="obj">Action execution context thas can be used for generating macros.</param>
        /// <param name="param"></param>
        private void DoSQL(IAction act, object obj, object param) {
            // param must be an SQLActionArgs, otherwise the cast throws InvalidCastException
            // before any work starts.
            SQLActionArgs s = (SQLActionArgs) param;

            /// Read SQL from file or from editbox
            string sql = null;

            // The file wins only if its path is set and the file exists, so a path to a missing
            // file silently falls back to the SQL property.
            if (!string.IsNullOrEmpty(s.SQLFromFile) && System.IO.File.Exists(s.SQLFromFile)) {
                sql = System.IO.File.ReadAllText(s.SQLFromFile);
            }
            else {
                sql = s.SQL;
            }

            // This fails before any connection is made, for example when the file is missing and
            // SQL is empty.
            if (string.IsNullOrEmpty(sql)) {
                throw new ActionResultException("The SQL expression is not set.", null);
            }

            /// Get connection string
            string connstr = null;

            // The standard ODBC connection string is taken from MdbEngine, and ConnectionString is
            // ignored while this flag is true.
            if (s.UsedStandartConnectionString) {
                connstr = MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ODBC);
            }
            else {
                connstr = s.ConnectionString;
            }

            if (string.IsNullOrEmpty(connstr)) {
                throw new ActionResultException("The connection string is not set.", null);
            }

            try {
                // The using block disposes the connection even when a command throws, before the
                // finally block runs.
                using (OdbcConnection conn = new OdbcConnection(connstr)) {

                    // Regex.Escape makes the separator match literally. For "SELECT 1\nGO\nSELECT
                    // 2\nGO", the split gives "SELECT 1\n", "SELECT 2\n" and "", and the empty
                    // last piece is dropped, leaving two commands.
                    string[] scripts = null;
                    // Separate SQL to between commands
                    if (!string.IsNullOrEmpty(s.SeparatorToScript)) {
                        // The separator only splits when followed by a line break (CRLF or LF)
                        // or the end of the text, so with the default "GO" a script splits on
                        // lines ending in "GO". Blank chunks between separators are dropped.
                        scripts = Regex.Split(sql, Regex.Escape(s.SeparatorToScript.Trim()) + @"(?:\r?\n|$)").Where(x => x.Length > 0).ToArray();
                    }
                    else {
                        // With an empty separator, the whole text goes to the server as a single
                        // command.
                        scripts = new string[] { sql };
                    }

                    // Splitting happens before opening, so the connection is only opened once the
                    // commands are ready, and Open throws if the connection string is bad.
                    conn.Open();

                    /// SQL execution
                    if (conn.State != System.Data.ConnectionState.Open) {
                        // This guards the loop below, so no command runs on a connection that is
                        // not open.
                        throw new System.Exception("Connection not opened");
                    }

                    // A single command object is reused for every chunk, so only CommandText
                    // changes between executions.
                    using (OdbcCommand cmd = conn.CreateCommand()) {
                        // The timeout is in seconds and applies to each chunk separately. A value
                        // of 0 means no limit, and a negative value makes the setter throw
                        // ArgumentException.
                        if (cmd.CommandTimeout != s.CommandTimeout) {
                            cmd.CommandTimeout = s.CommandTimeout;
                        }

                        // Chunks run in script order, and the first one that throws stops the
                        // rest. No transaction is opened here, so chunks that already ran are not
                        // rolled back by this code.
                        foreach (string script in scripts) {
                            // Line breaks are normalised to LF before execution, so a "--" line
                            // comment ends at its own line.
                            cmd.CommandText = script.Replace("\r\n", "\n");
                            // Any result sets are discarded, and only the side effects of each
                            // chunk matter.
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            finally {
                // This runs on success and on failure, after the using block has closed the
                // connection.
                OdbcConnection.ReleaseObjectPool();
            }
        }

        /// <summary>
        /// Argument object edited and stored for each configured action. The constructor, the
        /// DefaultValue attributes and the LoadFrom fallbacks all carry the same defaults, so a new
        /// property must be added to the constructor, SaveTo, LoadFrom and Clone together.
        /// </summary>
        private class SQLActionArgs : IVCSerializable, IVCDeserializable, ICloneable, IValidable {
            public SQLActionArgs() {
                // The standard connection is on by default, so a new action needs no connection
                // string to pass Validate.
                UsedStandartConnectionString = true;
                ConnectionString = string.Empty;
                SQL = string.Empty;
                SQLFromFile = string.Empty;
                SeparatorToScript = "GO";
                CommandTimeout = 30;
            }

            #region Connect
            /// <summary>
            /// When this is true, DoSQL and Validate both ignore ConnectionString.
            /// </summary>
            [
            LocalizedDisplayName("UsedStandartConnectionString", typeof(Properties.Resources))
            , LocalizedCategory("Category_Connect", typeof(Properties.Resources))
            , DefaultValue(true)
            , TypeConverter(typeof(BooleanTypeConverter))
            ]
            public bool UsedStandartConnectionString { get; set; }

            [
            LocalizedDisplayName("ConnectionString", typeof(Properties.Resources))
            , LocalizedCategory("Category_Connect", typeof(Properties.Resources))
            ]
            public string ConnectionString { get; set; }
            #endregion

            #region SQLQuery
            /// <summary>
            /// DoSQL uses this text only when SQLFromFile is empty or names a missing file.
            /// </summary>
            [
            LocalizedDisplayName("SQL", typeof(Properties.Resources))
            , LocalizedCategory("Category_SQLQuery", typeof(Properties.Resources))
            , Editor(typeof(TextEditor), typeof(System.Drawing.Design.UITypeEditor))
            , TypeConverter(typeof(EmptyStringTypeConverter))
            ]
            public string SQL { get; set; }

            /// <summary>
            /// SqlFileEditor supplies the file picker for this path.
            /// </summary>
            [
            Editor(typeof(SqlFileEditor), typeof(System.Drawing.Design.UITypeEditor))
            , LocalizedDisplayName("SQLFromFile", typeof(Properties.Resources))
            , LocalizedCategory("Category_SQLQuery", typeof(Properties.Resources))
            , TypeConverter(typeof(EmptyStringTypeConverter))
            ]
            public string SQLFromFile { get; set; }

            #endregion

            #region SQL params
            /// <summary>
            /// DoSQL trims the value before matching, so "GO " behaves like "GO".
            /// </summary>
            [
            LocalizedDisplayName("SeparatorToScript", typeof(Properties.Resources))
            , LocalizedCategory("Category_SQLParams", typeof(Properties.Resources))
            , DefaultValue("GO")
            , TypeConverter(typeof(EmptyStringTypeConverter))
            ]
            public string SeparatorToScript { get; set; }

            [
            LocalizedDisplayName("CommandTimeout", typeof(Properties.Resources))
            , LocalizedCategory("Category_SQLParams", typeof(Properties.Resources))
            , DefaultValue(30)
            ]
            public int CommandTimeout { get; set; }
            #endregion

            #region Serialization / Deserialization / Clonning / Validation
            /// <summary>
            /// SaveTo implementation of IVCSerialize.
            /// </summary>
            /// <param name="dst"></param>
            /// <param name="options"></param>
            public void SaveTo(IValueContainer dst, ISerializeOptions options) {
                // These keys must match the ones LoadFrom reads, otherwise saved tasks reload with
                // default values.
                dst.SetValue("UsedStandartConnectionString", UsedStandartConnectionString);
                dst.SetValue("ConnectionString", ConnectionString);
                dst.SetValue("SQL", SQL);
                dst.SetValue("SQLFromFile", SQLFromFile);
                dst.SetValue("SeparatorToScript", SeparatorToScript);
                dst.SetValue("CommandTimeout", CommandTimeout);
            }

            /// <summary>
            /// LoadFrom implementation of IVCDeserialize.
            /// </summary>
            /// <param name="src"></param>
            public void LoadFrom(IValueContainer src) {
                // Any missing key takes the same default as the constructor, so older saved data
                // still loads.
                UsedStandartConnectionString = VCLoader.Load<bool>(src, "UsedStandartConnectionString", true);
                ConnectionString = VCLoader.Load(src, "ConnectionString", string.Empty);
                SQL = VCLoader.Load(src, "SQL", string.Empty);
                SQLFromFile = VCLoader.Load(src, "SQLFromFile", string.Empty);
                SeparatorToScript = VCLoader.Load(src, "SeparatorToScript", "GO");
                CommandTimeout = VCLoader.Load<int>(src, "CommandTimeout", 30);
            }

            /// <summary>
            /// IClonable implementation.
            /// </summary>
            /// <returns></returns>
            public object Clone() {
                // A field-by-field copy is enough because every field is a string or a value type.
                SQLActionArgs res = new SQLActionArgs();

                res.ConnectionString = ConnectionString;
                res.SeparatorToScript = SeparatorToScript;
                res.SQL = SQL;
                res.SQLFromFile = SQLFromFile;
                res.UsedStandartConnectionString = UsedStandartConnectionString;
                res.CommandTimeout = CommandTimeout;

                return res;
            }

            /// <summary>
            /// IValidable implementation 
            /// </summary>
            /// <param name="message"></param>
            public bool Validate(out string message) {
                // The checks run in order, and only the first failing one sets the message.
                message = null;

                if ((!UsedStandartConnectionString) && (string.IsNullOrEmpty(ConnectionString))) {
                    message = global::Solrovan.Plugins.ScheduledTasks.Properties.Resources.msg_valid_ConnectionStringIsNotSet;
                    return false;
                }

                // A set file path passes this check even if the file does not exist, in which case
                // DoSQL falls back to SQL and throws when that is empty.
                if ((string.IsNullOrEmpty(SQL)) && (string.IsNullOrEmpty(SQLFromFile))) {
                    message = global::Solrovan.Plugins.ScheduledTasks.Properties.Resources.msg_valid_SQLNotSet;
                    return false;
                }

                // A separator is required only when a file path is set. Inline SQL with an empty
                // separator runs as one command.
                if ((!string.IsNullOrEmpty(SQLFromFile)) && (string.IsNullOrEmpty(SeparatorToScript))) {
                    message = global::Solrovan.Plugins.ScheduledTasks.Properties.Resources.msg_valid_NotSpecifiedSeparator;
                    return false;
                }

                return true;
            }


            /// <summary>
            /// Property-grid editor that opens a file dialog for SQLFromFile.
            /// </summary>
            private class SqlFileEditor : System.Windows.Forms.Design.FileNameEditor {
               
                protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog) {
                    // This allows a path to a file that does not exist yet, and DoSQL falls back
                    // to the SQL property while the file is absent.
                    openFileDialog.CheckFileExists = false;
                    // The filter pairs a label with a pattern, separated by "|", which gives two
                    // entries: .sql files and all files.
                    openFileDialog.Filter =
                        global::Solrovan.Plugins.ScheduledTasks.Properties.Resources.txt_SQLfiles + " (*.sql)|*.sql|" +
                        global::Solrovan.Plugins.ScheduledTasks.Properties.Resources.txt_AllFiles + " (*.*)|*.*";
                }
            }



            #endregion
        }
    }
}
