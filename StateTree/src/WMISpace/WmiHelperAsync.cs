/*
 * Implements IWmiHelper without doing any WMI work. Every bool member returns false at once, and
 * GetAllQualifiers returns a new empty list, whatever the arguments. Through WmiManager these
 * results read as failures or absences, so create steps report failure and existence checks find
 * nothing.
 */
using System.Collections.Generic;
using System.Management;
using StateTree.StateTreeSpace;

namespace StateTree.WMISpace
{
    public class WmiHelperAsync : CmnWmiHelper, IWmiHelper
    {
        //..ctor
        public WmiHelperAsync()
        {
        }

        // namespace
        public bool AddNamespace(string rootNamespace, string nameSpace)
        {
            // Returns false for any input. WmiManager.CreateNamespace then logs the first segment
            // after the root and stops; for root\cimv2\Applications it reports root\cimv2 as not
            // creatable.
            return false;
        }

        public bool NamespaceExists(string rootNamespace, string nameSpace)
        {
            return false;
        }

        public bool DeleteNamespace(string rootNamespace, string nameSpace)
        {
            return false;
        }

        // classes
        public bool AddClass(string scope, string className)
        {
            return false;
        }

        public bool ClassExists(string scope, string className)
        {
            // Because this reports false, WmiManager.CreateObject always falls through to
            // AddClass, which also returns false.
            return false;
        }

        public bool DeleteClass(string scope, string className)
        {
            return false;
        }

        //variables
        public bool AddVariable(string scope, string className, string variable, CimType cimType)
        {
            return false;
        }

        public bool RenameVariable(string scope, string className, string oldName, string newName)
        {
            return false;
        }

        public bool DeleteVariable(string scope, string className, string variable)
        {
            return false;
        }

        public bool VariableExists(string scope, string className, string variable)
        {
            // WmiManager.AddVariable likewise finds no column and calls AddVariable, so adding a
            // column through the manager yields false.
            return false;
        }

        public bool UpdateVariableValue(string scope, string className, WmiVariable wmiVariable)
        {
            return false;
        }

        //rows
        public bool InsertRow(string scope, string className, List<WmiVariable> row)
        {
            return false;
        }

        public bool UpdateRow(string scope, string className, List<WmiVariable> row)
        {
            return false;
        }

        //columns
        public List<string> GetAllQualifiers(string scope, string className)
        {
            // A fresh list is made on each call, so a caller may change it without affecting later
            // calls.
            return new List<string>();
        }

        public bool DeleteRowsByCondition(string scope, string className, WmiCondition condition)
        {
            return false;
        }

        public bool DeleteRowOfValues(string scope, string className, string rowKey)
        {
            return false;
        }

        public bool ClearAllRows(string scope, string className)
        {
            return false;
        }

        public bool ClearAllVariables(string scope, string className)
        {
            return false;
        }
    }
}
