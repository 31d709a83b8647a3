/*
 * Schema and data operations over WMI, addressed by a scope path and a class name. They cover
 * namespaces under a root namespace, classes in a scope, class properties (called variables here)
 * typed by System.Management.CimType, single property values, and rows of values. Rows can be
 * removed by key, by a WmiCondition, or all at once. Every operation reports success as a bool
 * instead of returning data, except GetAllQualifiers.
 */
using System.Collections.Generic;

namespace StateTree.WMISpace
{
    public interface IWmiHelper
    {
        bool AddNamespace(string rootNamespace, string nameSpace);

        bool NamespaceExists(string rootNamespace, string nameSpace);

        bool DeleteNamespace(string rootNamespace, string nameSpace);

        bool AddClass(string scope, string className);

        bool ClassExists(string scope, string className);

        bool DeleteClass(string scope, string className);

        bool AddVariable(string scope, string className, string variable, System.Management.CimType cimType);

        bool RenameVariable(string scope, string className, string oldName, string newName);

        bool DeleteVariable(string scope, string className, string variable);

        bool VariableExists(string scope, string className, string variable);

        bool UpdateVariableValue(string scope, string className, WmiVariable wmiVariable);

        /// <summary>
        /// A row is a list of WmiVariable. The subscriber builds each one from a row key, a
        /// property name and a value.
        /// </summary>
        bool InsertRow(string scope, string className, List<WmiVariable> row);
        bool UpdateRow(string scope, string className, List<WmiVariable> row);
        /// <summary>
        /// The subscriber treats each returned string as the key of a row already stored in the
        /// class.
        /// </summary>
        List<string> GetAllQualifiers(string scope, string className);

        bool DeleteRowsByCondition(string scope, string className, WmiCondition condition);

        bool DeleteRowOfValues(string scope, string className, string rowKey);

        bool ClearAllRows(string scope, string className);

        bool ClearAllVariables(string scope, string className);

    }
}
