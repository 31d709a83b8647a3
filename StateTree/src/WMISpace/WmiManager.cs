/*
 * Gives the plugin one entry point to WMI storage. Static properties build the namespace names,
 * and instance methods pass each table operation to the IWmiHelper given to the constructor.
 * Namespace paths, classes and columns are first checked for existence through the helper and only
 * created when absent; deletes and writes go straight through. Two static methods map
 * StateTreeVariableType to CimType and back.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using Solrovan.Sys;
using StateTree;
using StateTree.StateTreeSpace;

namespace StateTree.WMISpace
{
    /// <summary>
    /// Facade over an IWmiHelper that adds idempotent create steps and the plugin's namespace
    /// layout, whose root is SolrovanWmiRoot and which has one child per host process.
    /// </summary>
    public sealed class WmiManager
    {
        /// <summary>
        /// Set once by the constructor and used by every instance method; a null helper makes them
        /// throw NullReferenceException.
        /// </summary>
        IWmiHelper wmiHelper;
        public WmiManager(IWmiHelper helper)
        {
            wmiHelper = helper;
        }
        
        public static string SolrovanWmiRoot
        {
            get { return (@"root\cimv2\Applications\Solrovan"); }
        }
        
        public static string StartNodeName
        {
            // The process name is read on every access, so each process publishes under its own
            // node, e.g. a process named "Host" gives root\cimv2\Applications\Solrovan\Host.
            get { return Process.GetCurrentProcess().ProcessName; }
        }

        static public string StaticObjectName
        {
            get { return ("StaticObjectData"); }
        }

        /// <summary>
        /// Recomputed on each access from SolrovanWmiRoot and StartNodeName.
        /// </summary>
        public static string StartNamespace
        {
            get { return string.Format(@"{0}\{1}", SolrovanWmiRoot, StartNodeName); }
        }

        /// <summary>
        /// Returns what NamespaceExists reports for userDefinedNode as a child of StartNamespace.
        /// </summary>
        public bool CheckStartNodeIsNotEmpty(string userDefinedNode)
        {
            return wmiHelper.NamespaceExists(StartNamespace, userDefinedNode);
        }

        /// <summary>
        /// The first segment is taken as an existing root, and each later segment is checked and,
        /// if absent, created under the path built so far. For example,
        /// root\cimv2\Applications\Solrovan\Host checks cimv2 under root, then Applications under
        /// root\cimv2, and so on. The walk stops with false at the first segment that neither
        /// exists nor can be added, leaving earlier ones in place. A path without a backslash
        /// creates nothing and returns true.
        /// </summary>
        public bool CreateNamespace(string path)
        {
            var spaces = path.Split('\\');
            var parent = spaces[0];

            for (var i = 1; i < spaces.Length; i++)
            {
                // AddNamespace runs only when NamespaceExists is false, because && short-circuits.
                if (!wmiHelper.NamespaceExists(parent, spaces[i]) &&
                    !wmiHelper.AddNamespace(parent, spaces[i]))
                {
                    DebugLog.DoDbgLog("WmiStateTreeExtender", "CreateNamespace", string.Format("Can`t create wmi space: {0}\\{1}", parent, spaces[i]), EVT_LOG_TYPE.DL_TEXT);
                    return false;
                }

                parent = parent + "\\" + spaces[i];
            }

            return true;
        }

        public bool DeleteNamespace(string space, string deletedSpaceName)
        {
            return wmiHelper.DeleteNamespace(space, deletedSpaceName);
        }

        public bool CreateObject(string space, string className)
        {
            // An existing class counts as success, so a repeat call returns true without changing
            // anything.
            if (wmiHelper.ClassExists(space, className))
                return true;

            return wmiHelper.AddClass(space, className);
        }

        public bool DeleteObject(string space, string deletedObjectName)
        {
            return wmiHelper.DeleteClass(space, deletedObjectName);
        }

        //columns
        public bool AddVariable(string scope, string className, string variable, CimType cimType)
        {
            // An existing column is left as it is, even when its type differs from cimType.
            if (wmiHelper.VariableExists(scope, className, variable))
                return true;

            return wmiHelper.AddVariable(scope, className, variable, cimType);
        }

        public bool DeleteVariable(string scope, string className, string variable)
        {
            return wmiHelper.DeleteVariable(scope, className, variable);
        }

        public bool RenameVariable(string scope, string className, string oldName, string newName)
        {
            return wmiHelper.RenameVariable(scope, className, oldName, newName);
        }

        //rows
        public bool SetVariableValue(string path, string className, string variable, object val)
        {
            // Writes into the row keyed "1", so every value set through this overload shares that
            // one row.
            return wmiHelper.UpdateVariableValue(path, className, new WmiVariable(variable, "1", val));
        }

        public bool SetVariableValue(string path, string className, WmiVariable wmiVariable)
        {
            return wmiHelper.UpdateVariableValue(path, className, wmiVariable);
        }

        public bool InsertRow(string path, string className, List<WmiVariable> row)
        {
            return wmiHelper.InsertRow(path, className, row);
        }

        public bool UpdateRow(string path, string className, List<WmiVariable> row)
        {
            return wmiHelper.UpdateRow(path, className, row);
        }

        public bool DeleteRow(string scope, string className, string key)
        {
            return wmiHelper.DeleteRowOfValues(scope, className, key);
        }

       //common
        public bool DeleteRowsByCondition(string scope, string className, WmiCondition condition)
        {
            return wmiHelper.DeleteRowsByCondition(scope, className, condition);
        }

        public bool ClearAllRows(string scope, string className)
        {
            return wmiHelper.ClearAllRows(scope, className);
        }

        public bool ClearAllVariables(string scope, string className)
        {
            return wmiHelper.ClearAllVariables(scope, className);
        }

        public List<string> GetAllQualifiers(string scope, string className)
        {
            return wmiHelper.GetAllQualifiers(scope, className);
        }

        /// <summary>
        /// Six types map one to one; any other StateTreeVariableType becomes String.
        /// </summary>
        public static System.Management.CimType TranslateVariableTypeToCim(StateTreeVariableType columnType)
        {
            switch (columnType)
            {
                case StateTreeVariableType.String:
                    return System.Management.CimType.String;
                case StateTreeVariableType.Int:
                    return System.Management.CimType.SInt32;
                case StateTreeVariableType.Long:
                    return System.Management.CimType.SInt64;
                case StateTreeVariableType.Double:
                    return System.Management.CimType.Real64;
                case StateTreeVariableType.Bool:
                    return System.Management.CimType.Boolean;
                case StateTreeVariableType.DateTime:
                    return System.Management.CimType.DateTime;
                default:
                    return System.Management.CimType.String;
            }
        }

        /// <summary>
        /// Reverses TranslateVariableTypeToCim for those six types. Any other CimType, such as
        /// UInt32, becomes String, so a round trip from CIM does not keep it.
        /// </summary>
        public static StateTreeVariableType TranslateVariableTypeToColumnType(System.Management.CimType variableType)
        {
            switch (variableType)
            {
                case System.Management.CimType.String:
                    return StateTreeVariableType.String;
                case System.Management.CimType.SInt32:
                    return StateTreeVariableType.Int;
                case System.Management.CimType.SInt64:
                    return StateTreeVariableType.Long;
                case System.Management.CimType.Real64:
                    return StateTreeVariableType.Double;
                case System.Management.CimType.Boolean:
                    return StateTreeVariableType.Bool;
                case System.Management.CimType.DateTime:
                    return StateTreeVariableType.DateTime;
                default:
                    return StateTreeVariableType.String;
            }
        }
    }
}
