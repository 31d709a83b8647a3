/*
 * Keeps table-like data in WMI through System.Management. Namespaces are created as __Namespace
 * instances and a WMI class acts as a table, with its properties as columns (called variables) and
 * its instances as rows keyed by the string property named by QualifierName. Each table operation
 * binds a ManagementClass from a scope path and class name, then reads or changes the class
 * definition, its instances, or both. UpdateVariable is the shared single-cell write behind
 * UpdateVariableValue, InsertRow and UpdateRow, and DeleteVariable rebuilds rows through
 * UpdateVariableValue. No exception leaves a public method: failures become false (or the list
 * gathered so far) and are logged through DebugLog, except in the three existence checks.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Solrovan.Sys;
using StateTree.StateTreeSpace;

namespace StateTree.WMISpace
{
    public class WmiHelperSync : CmnWmiHelper, IWmiHelper
    {
        //..ctor
        public WmiHelperSync()
        {
        }

        // namespace
        public bool AddNamespace(string rootNamespace, string nameSpace)
        {
            try
            {
                // Null or empty names fail early with false, and nothing is logged.
                if (string.IsNullOrEmpty(rootNamespace) || string.IsNullOrEmpty(nameSpace))
                    return false;

                // The class path has the form root:__Namespace, e.g. root\cimv2:__Namespace. An
                // instance of it whose Name is set and which is Put becomes the child namespace,
                // here root\cimv2\<nameSpace>.
                ManagementClass newNamespace = new ManagementClass(string.Format("{0}:__Namespace", rootNamespace));
                ManagementObject createdClass = newNamespace.CreateInstance();

                createdClass["Name"] = nameSpace;
                createdClass.Put();
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "AddNamespace", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        public bool NamespaceExists(string rootNamespace, string nameSpace)
        {
            try
            {
                if (string.IsNullOrEmpty(rootNamespace) || string.IsNullOrEmpty(nameSpace))
                    return false;

                // Building the object only forms the path __Namespace.Name='<nameSpace>' under the
                // root. Get is what contacts WMI and throws when the namespace is missing, and the
                // catch turns that into false.
                ManagementObject ns = new ManagementObject(string.Format("{0}:__Namespace.Name='{1}'", rootNamespace, nameSpace));
                if (ns == null)
                    return false;

                ns.Get();
            }
            catch (Exception)
            {
                // Any failure, including a bad root path or missing access, reads as not existing
                // and is not logged.
                return false;
            }
            return true;
        }

        public bool DeleteNamespace(string rootNamespace, string nameSpace)
        {
            try
            {
                if (string.IsNullOrEmpty(rootNamespace) || string.IsNullOrEmpty(nameSpace))
                    return false;

                // Binds the same __Namespace instance path that NamespaceExists uses and deletes
                // it; a failure yields a logged false.
                ManagementObject age = new ManagementObject(string.Format("{0}:__Namespace.Name='{1}'", rootNamespace, nameSpace));
                age.Delete();
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteNamespace", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        // classes
        public bool AddClass(string scope, string className)
        {
            try
            {
                // An empty class path gives a new, unsaved class in the given scope. Setting
                // __Class names it, and Put writes the definition.
                ManagementClass generic = new ManagementClass(scope, string.Empty, null);

                generic["__Class"] = className;
                // There is no existence check here; WmiManager.CreateObject calls ClassExists
                // before this.
                generic.Put();

            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "AddClass", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        public bool ClassExists(string scope, string className)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());

                if (mangClass == null)
                    return false;

                // The constructor does not reach WMI. Get binds the class and throws if it is not
                // defined in the scope, which gives false.
                mangClass.Get();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public bool DeleteClass(string scope, string className)
        {
            try
            {

                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());
                // Deletes the class definition from the scope; a failure gives a logged false.
                mangClass.Delete();
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteClass", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        //variables
        public bool AddVariable(string scope, string className, string variable, CimType cimType)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());

                // The new column is a scalar (not an array) of the given CIM type.
                mangClass.Properties.Add(variable, cimType, false);
                // The key column is added together with every new variable and marked with the key
                // qualifier. Instances are then told apart by its string value, which
                // UpdateVariable and the row methods read as the row key.
                mangClass.Properties.Add(QualifierName, CimType.String, false);
                mangClass.Properties[QualifierName].Qualifiers.Add("key", true);

                // Put writes the changed definition to the repository; until then the added
                // properties exist only in this in-memory class.
                mangClass.Put();
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "AddVariable", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        public bool VariableExists(string scope, string className, string variable)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());
                // Reading the property on the class throws when no such property is defined. The
                // value itself is unused; only whether an exception occurs matters.
                mangClass.GetPropertyValue(variable);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool UpdateVariableValue(string scope, string className, WmiVariable wmiVariable)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());

                // UpdateVariable catches its own errors, so this catch only sees failures raised
                // before it runs.
                return UpdateVariable(mangClass, wmiVariable);
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "UpdateVariableValue", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }
        }

        /// <summary>
        /// Writes one cell, the variable named in wmiVariable, into the row whose key text equals
        /// wmiVariable.KeyValue, and creates that row when it is absent. For example, with rows
        /// keyed "1" and "2", a KeyValue of "3" creates row "3" holding only that variable and its
        /// key, while "2" sets the variable on row "2". Setting a property the class does not
        /// define throws and gives a logged false.
        /// </summary>
        private bool UpdateVariable(ManagementClass mc, WmiVariable wmiVariable)
        {
            try
            {
                ManagementObjectCollection managementObjectCollection = mc.GetInstances();
                var count = managementObjectCollection.Count;

                ManagementObject newValues;
                // An empty table needs no key search, so the first write always creates a new row.
                if (managementObjectCollection.Count == 0)
                {
                    newValues = mc.CreateInstance();

                    newValues.Properties[wmiVariable.Variable].Value = wmiVariable.Value;
                    newValues.Properties[QualifierName].Value = wmiVariable.KeyValue;
                    newValues.Put();
                    return true;
                }

                // When KeyExists reports no row with this key, a new instance is created exactly
                // as in the empty case.
                if (!KeyExists(wmiVariable.KeyValue, managementObjectCollection))
                {
                    newValues = mc.CreateInstance();
                    newValues.Properties[wmiVariable.Variable].Value = wmiVariable.Value;
                    newValues.Properties[QualifierName].Value = wmiVariable.KeyValue;

                    newValues.Put();
                    return true;
                }

                // Every instance whose key text matches is updated and saved with its own Put, so
                // rows sharing a key would all receive the value.
                foreach (ManagementObject values in managementObjectCollection)
                {
                    var key = values.Properties[QualifierName].Value?.ToString();

                    // The key is compared by its text form, so a numeric key matches its digits as
                    // KeyExists does.
                    if (key != wmiVariable.KeyValue)
                        continue;

                    values.Properties[wmiVariable.Variable].Value = wmiVariable.Value;
                    values.Properties[QualifierName].Value = wmiVariable.KeyValue;
                    values.Put();
                }
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "UpdateVariableValue", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }
            return true;
        }

        //rows
        public bool InsertRow(string scope, string className, List<WmiVariable> row)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());

                // Each cell carries its own KeyValue, so one list may touch several rows.
                // UpdateVariable's result is not checked and it catches its own exceptions, so
                // this returns true even when a cell fails; only an exception raised here, such as
                // from a null row, gives false.
                foreach (var wmiVariable in row)
                {
                    UpdateVariable(mangClass, wmiVariable);
                }
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "InsertRow", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        public bool UpdateRow(string scope, string className, List<WmiVariable> row)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());

                // Works exactly as InsertRow: each cell is an upsert, so a missing key creates the
                // row instead of failing.
                foreach (var wmiVariable in row)
                {
                    UpdateVariable(mangClass, wmiVariable);
                }
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "UpdateRow", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        //columns
        public bool RenameVariable(string scope, string className, string oldName, string newName)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());
                // Every existing row is deleted in the loop below, so after the rename the table
                // holds no rows.
                ManagementObjectCollection managementObjectCollection = mangClass.GetInstances();

                if (managementObjectCollection == null)
                    return true;

                // The new column's type is taken from the old one as seen on the last instance
                // enumerated; with no instances it falls back to String.
                var type = CimType.String;
                foreach (ManagementObject values in managementObjectCollection)
                {
                    type = values.Properties[oldName].Type;
                    values.Properties.Remove(oldName);
                    values.Delete();
                }

                // Removes the old column from the definition and saves it before the new column is
                // added under a separate binding.
                mangClass.Properties.Remove(oldName);
                mangClass.Put();

                // AddVariable binds the class again and adds the new column along with the key
                // property. Its result is not checked, so the rename reports true once the old
                // column is gone.
                AddVariable(scope, className, newName, type);
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "RenameVariable", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes a column while keeping the rows' other data. First each row's remaining cells
        /// (neither the deleted column nor the key) and its key text are saved. Then the instances
        /// are deleted, the column is dropped and the class is saved. Finally each saved cell is
        /// written back.
        /// </summary>
        public bool DeleteVariable(string scope, string className, string variable)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());
                ManagementObjectCollection managementObjectCollection = mangClass.GetInstances();

                if (managementObjectCollection == null)
                    return true;

                //if are any values delete them
                List<List<PropertyData>> rows = new List<List<PropertyData>>();
                // Keys are added in the same order as rows, so keys[i] is the key of rows[i].
                List<string> keys = new List<string>();
                foreach (ManagementObject values in managementObjectCollection)
                {
                    var newRow = new List<PropertyData>();
                    foreach (PropertyData prop in values.Properties)
                    {
                        if (prop.Name == variable || prop.Name == QualifierName)
                            continue;
                        newRow.Add(prop);
                    }
                    values.Properties.Remove(variable);
                    values.Delete();
                    rows.Add(newRow);
                    keys.Add(values.Properties[QualifierName].Value?.ToString());
                }

                mangClass.Properties.Remove(variable);
                mangClass.Put();

                // Each saved row is rewritten cell by cell. The first UpdateVariableValue for a
                // key finds no such row and creates it, and later ones update it. For example, row
                // "1" with A=5 and B=7, when B is deleted, saves [A] with key "1" and rewrites A=5
                // into a new row "1". A row that held only the key and the deleted column saves no
                // cells and is not recreated.
                foreach (var newRow in rows)
                {
                    var values = mangClass.CreateInstance();
                    // IndexOf finds the saved list by reference, so each list maps to its own key
                    // even when two rows hold equal values.
                    foreach (PropertyData prop in newRow)
                    {
                        // The key is taken from the deleted row, and each write rebinds the class
                        // through UpdateVariableValue.
                        var newVariable = new WmiVariable(prop.Name, keys[rows.IndexOf(newRow)], prop.Value);
                        UpdateVariableValue(scope, className, newVariable);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteVariable", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the key text of every row in enumeration order. On an exception the entries
        /// gathered so far are returned; for example, a row whose key is null stops the scan there.
        /// </summary>
        public List<string> GetAllQualifiers(string scope, string className)
        {
            List<string> result = new List<string>();
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());
                ManagementObjectCollection managementObjectCollection = mangClass.GetInstances();

                if (managementObjectCollection == null)
                    return result;

                foreach (ManagementObject values in managementObjectCollection)
                {
                    result.Add(values.Properties[QualifierName].Value.ToString());
                }
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "GetAllQualifiers", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);

                return result;
            }

            return result;
        }

        public bool DeleteRowsByCondition(string scope, string className, WmiCondition condition)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                // The WQL text is built by plain formatting, and the value goes in unquoted as its
                // ToString text. For example, Count, > and 5 give SELECT * FROM <class> where
                // Count > 5. A null condition throws and gives false.
                string strQuery = string.Format("SELECT * FROM {0} where {1} {2} {3}", className, condition.Variable, condition.ConditionSign, condition.Value.ToString());
                ObjectQuery objQuery = new ObjectQuery(strQuery);
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scopeV1, objQuery);

                ManagementObjectCollection objectCollection = searcher.Get();
                foreach (ManagementObject values in objectCollection)
                {
                    // Matching instances are deleted one by one, so an error partway leaves the
                    // earlier deletions in place and returns false.
                    values.Delete();
                }
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteRowsByCondition", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }
            return true;
        }

        public bool DeleteRowOfValues(string scope, string className, string rowKey)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());
                ManagementObjectCollection managementObjectCollection = mangClass.GetInstances();

                if (managementObjectCollection == null)
                    return true;

                foreach (ManagementObject values in managementObjectCollection)
                {
                    // The inner loop only repeats the same key test: a matching row is deleted on
                    // the first pass and break leaves the loop. A row with a null key throws and
                    // ends the whole call with false, keeping rows already deleted.
                    foreach (PropertyData prop in values.Properties)
                    {
                        if (values.Properties[QualifierName].Value.ToString() == rowKey)
                        {
                            values.Delete();
                            break;
                        }
                    }
                }
                mangClass.Put();
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteRowOfValues", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes every instance but keeps the class and its columns, unlike ClearAllVariables.
        /// </summary>
        public bool ClearAllRows(string scope, string className)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());
                ManagementObjectCollection managementObjectCollection = mangClass.GetInstances();

                if (managementObjectCollection == null)
                    return true;

                foreach (ManagementObject values in managementObjectCollection)
                {
                    values.Delete();
                }
                mangClass.Put();
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteRowOfValues", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Empties the table completely. All rows are deleted, then the class is deleted and
        /// written back by Put from the in-memory copy stripped of its properties, so it returns
        /// with no columns and no key property. AddVariable must run again before any row can be
        /// written.
        /// </summary>
        public bool ClearAllVariables(string scope, string className)
        {
            try
            {
                ManagementScope scopeV1 = new ManagementScope(scope);
                ManagementPath path = new ManagementPath(className);

                ManagementClass mangClass = new ManagementClass(scopeV1, path, new ObjectGetOptions());
                ManagementObjectCollection managementObjectCollection = mangClass.GetInstances();

                if (managementObjectCollection == null)
                    return true;

                foreach (ManagementObject values in managementObjectCollection)
                {
                    values.Delete();
                }

                // Names are copied into a separate list first, so properties are removed outside
                // the enumeration of the collection.
                var remad = new List<string>();
                foreach (PropertyData prop in mangClass.Properties)
                {
                    remad.Add(prop.Name);
                }
                foreach (var name in remad)
                {
                    mangClass.Properties.Remove(name);
                }

                mangClass.Delete();
                mangClass.Put();
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteRowOfValues", string.Format("Exception: {0}", ex.Message), EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }
    }
}
