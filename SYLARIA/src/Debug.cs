using System.Diagnostics;
using System.Reflection;

namespace SYLARIA
{
    /// <summary>
    /// Static class defined for providing debugging capabilities for applications
    /// </summary>
    public static partial class Debug
    {
        #region (Constants)

        /// <summary>
        /// Default bytes per dump line, only 16 and 8 are supported
        /// </summary>
        private const int DefaultBytesPerDumpLine = 16;

        #endregion

        #region Fields

        /// <summary>
        /// Module name to distinguish debug messages between another modules
        /// </summary>
        public static string ModuleName
        {
            get
            {
                // Empty by default; AppendModuleName adds the prefix only when the name is
                // non-empty.
                return _moduleName;
            }
            set
            {
                _moduleName = value;
            }
        }

        /// <summary>
        /// Turn on or off printing hash values along with instance names
        /// </summary>
        public static bool DisplayHash
        {
            get
            {
                // When true, Method and Exit entries show the instance hash code in brackets after
                // the type name.
                return _displayHash;
            }
            set
            {
                _displayHash = value;
            }
        }

        /// <summary>
        /// Turn on or off printing of time stamp
        /// </summary>
        public static bool PrintTimeStamp
        {
            get
            {
                // On by default; adds an hour:minute:second.millisecond stamp to each entry.
                return _printTimeStamp;
            }
            set
            {
                _printTimeStamp = value;
            }
        }

        /// <summary>
        /// Turn on or off debug printing
        /// </summary>
        public static bool Enabled
        {
            get
            {
                // Checked only at the final write, so the message is still formatted while this is
                // false.
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        /// <summary>
        /// Specify indent depth - for printing log like tree
        /// </summary>
        public static int IndentDepth
        {
            get
            {
                // Number of spaces Line puts before the message. A negative value makes the
                // padding array fail, and Line then drops the entry.
                return _indentDepth;
            }
            set
            {
                _indentDepth = value;
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Name of module that is also added to each debug message
        /// </summary>
        private static string _moduleName = "";

        /// <summary>
        /// True then we want to include instance hash codes in debug message
        /// </summary>
        private static bool _displayHash = false;

        /// <summary>
        /// True if we want to add time stamp to debug message
        /// </summary>
        private static bool _printTimeStamp = true;

        /// <summary>
        /// True if debug log has to be enabled
        /// </summary>
        private static bool _enabled = true;

        /// <summary>
        /// Indent number of spaces at beginning of string to form panel effect
        /// </summary>
        private static int _indentDepth = 4;

        #endregion
    }
}
