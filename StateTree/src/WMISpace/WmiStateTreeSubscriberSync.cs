/*
 * Mirrors state tree changes into WMI inside each subscriber callback. Namespaces become WMI
 * namespaces; objects, matrices and logs become classes; values become class properties; matrix
 * and log rows become rows of values. Each handler first calls CheckProviderEnable and stops if it
 * fails. It then builds a scope from WmiManager.StartNamespace, a root from WmiSettings and the
 * node's Path, and passes the work to the inherited wmiManager. Most false results are written to
 * DebugLog as errors. CreateAllTree replays OnCreate and OnValueChanged over a subtree, and
 * OnRename uses it to rebuild a renamed namespace, object or matrix.
 */
using Solrovan.Sys;
using StateTree.StateTreeSpace;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StateTree.WMISpace
{
    /// <summary>
    /// Синхронный подписчик для webmanagement. 
    /// Необходимо использовать для скриптов, сервисов и тому подобное
    /// </summary>
    public class WmiStateTreeSubscriberSync : WmiStateTreeSubscriber, IStateTreeSubscriber
    {
        /// <summary>
        /// Settings and helper go straight to the base class. WmiSettings, wmiManager, GetValue and
        /// CheckProviderEnable, used throughout, are inherited from it.
        /// </summary>
        public WmiStateTreeSubscriberSync(IWmiSettings wmiSettings, IWmiHelper wmiHelper)
            : base(wmiSettings, wmiHelper)
        {
        }

        #region IStateTreeSubscriber

        /// <summary>
        /// Creates the WMI counterpart of one new node. The scope locates the node's container:
        /// Path is appended to the root with no separator added, and the node's own ID then names
        /// the namespace or class inside it. For example, root Dyn, Path \Site and ID Pump give
        /// class Pump in StartNamespace\Dyn\Site. A node of type None matches no case, so nothing
        /// is created.
        /// </summary>
        public void OnCreate(IStateTreeNode treeNode)
        {
            if (!CheckProviderEnable())
                return;

            string wmiScope = $"{WmiManager.StartNamespace}\\{WmiSettings.RootDynamic}{treeNode.Path}";

            switch (treeNode.NodeType)
            {
                case StateTreeNodeType.NodeNamespace:
                    // A namespace name is joined onto the scope with a backslash. An object or
                    // matrix instead passes its ID as a separate class-name argument.
                    bool resultCreateNamespace = wmiManager.CreateNamespace($"{wmiScope}\\{treeNode.ID}");
                    if (!resultCreateNamespace)
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "CreateNamespace",
                            $"Can`t create wmi namespace: {wmiScope}\\{treeNode.ID}", EVT_LOG_TYPE.DL_ERROR);
                    break;
                case StateTreeNodeType.NodeObject:
                // Objects and matrices both become a WMI class. Matrix columns are added to it
                // later as properties, through OnObjectChanged with CreateColumn.
                case StateTreeNodeType.NodeMatrix:
                    bool resultCreateObject = wmiManager.CreateObject(wmiScope, treeNode.ID);
                    if (!resultCreateObject)
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "CreateObject",
                            $"Can`t create wmi object: {wmiScope}\\{treeNode.ID}", EVT_LOG_TYPE.DL_ERROR);
                    break;
                case StateTreeNodeType.NodeLog:
                    // Logs go under RootStatic when UseStaticRoot is set. OnDelete and
                    // OnObjectChanged make the same choice so that they find the same class again.
                    string logWmiScopeSimple = WmiSettings.UseStaticRoot
                        ? $"{WmiManager.StartNamespace}\\{WmiSettings.RootStatic}{treeNode.Path}"
                        : wmiScope;

                    bool resultCreateLogObject = wmiManager.CreateObject(logWmiScopeSimple, treeNode.ID);
                    if (!resultCreateLogObject)
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "CreateObject",
                            $"Can`t create wmi object: {logWmiScopeSimple}\\{treeNode.ID}", EVT_LOG_TYPE.DL_ERROR);
                    break;
                case StateTreeNodeType.NodeValue:
                    // A value becomes a property of its parent's class, so the scope comes from
                    // the parent's Path and the class name is the parent's ID. A value with no
                    // parent is skipped without logging.
                    if (treeNode.ParentNode != null)
                    {
                        // The cast throws if a node reporting NodeValue does not implement
                        // IStateTreeValue.
                        IStateTreeValue value = (IStateTreeValue)treeNode;
                        wmiScope = $"{WmiManager.StartNamespace}\\{WmiSettings.RootDynamic}{treeNode.ParentNode.Path}";
                        // Only the property and its CIM type, translated from ValueType, are
                        // created here. The value itself is written by OnValueChanged.
                        bool resultCreateValue = wmiManager.AddVariable(wmiScope, treeNode.ParentNode.ID, treeNode.ID,
                            WmiManager.TranslateVariableTypeToCim(value.ValueType));
                        if (!resultCreateValue)
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "AddVariable",
                                $"Can`t create wmi variable: {wmiScope}\\{treeNode.ParentNode.ID}\\{treeNode.ID}", EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;
            }
        }

        /// <summary>
        /// Создание всех объектов. Нужно чтобы создать сразу все объекты при старте. А не частями. А так же для обновления при переименовании.
        /// </summary>
        /// <param name="startNode"></param>
        private void CreateAllTree(IStateTreeNode startNode)
        {
            // Walks the subtree depth first. OnCreate runs on each node before its children, so
            // every WMI namespace or class exists before anything is added inside it.
            switch (startNode.NodeType)
            {
                case StateTreeNodeType.NodeNamespace:
                    IStateTreeSpace treeSpace = (IStateTreeSpace)startNode;
                    OnCreate(treeSpace);
                    // SetEnumeratorType changes what foreach over the space yields. Objects are
                    // walked first and child namespaces second, and the space is left set to
                    // NodeNamespace afterwards. Only these two kinds of child are walked here.
                    treeSpace.SetEnumeratorType(StateTreeNodeType.NodeObject);
                    foreach (IStateTreeObject obj in treeSpace)
                        CreateAllTree(obj);

                    treeSpace.SetEnumeratorType(StateTreeNodeType.NodeNamespace);
                    foreach (IStateTreeSpace innerSpace in treeSpace)
                        CreateAllTree(innerSpace);
                    break;
                case StateTreeNodeType.NodeObject:
                    OnCreate(startNode);
                    // The first pass adds every property to the class. The second pass, with null
                    // as the old value, writes each current value, so all properties exist before
                    // any value is set.
                    foreach (IStateTreeValue value in (IStateTreeObject)startNode)
                        CreateAllTree(value);

                    //инициализация все значений
                    foreach (IStateTreeValue value in (IStateTreeObject)startNode)
                        OnValueChanged(null, value);
                    break;
                case StateTreeNodeType.NodeValue:
                    OnCreate(startNode);
                    break;
                case StateTreeNodeType.NodeMatrix:
                    // Matrix nodes follow the same two passes as objects, enumerating the node as
                    // an IStateTreeObject.
                    OnCreate(startNode);
                    foreach (IStateTreeValue value in (IStateTreeObject)startNode)
                        CreateAllTree(value);

                    //инициализация все значений
                    foreach (IStateTreeValue value in (IStateTreeObject)startNode)
                        OnValueChanged(null, value);
                    break;
            }
        }

        /// <summary>
        /// Namespaces, objects and matrices are renamed by deleting them under oldName and
        /// rebuilding the whole subtree under the new ID with CreateAllTree. Only a value is
        /// renamed in place. Log and None nodes match no case and change nothing.
        /// </summary>
        public void OnRename(string oldName, IStateTreeNode treeNode)
        {
            if (!CheckProviderEnable())
                return;

            string wmiScope = $"{WmiManager.StartNamespace}\\{WmiSettings.RootDynamic}{treeNode.Path}";
            switch (treeNode.NodeType)
            {
                case StateTreeNodeType.NodeNamespace:
                    // The rebuild below runs whether or not this delete succeeds.
                    if (!wmiManager.DeleteNamespace(wmiScope, oldName))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "OnRename",
                            $"Can`t delete wmi namespace: {wmiScope}\\{oldName}", EVT_LOG_TYPE.DL_ERROR);
                    }
                    CreateAllTree(treeNode);
                    break;
                case StateTreeNodeType.NodeObject:
                case StateTreeNodeType.NodeMatrix:
                    if (!wmiManager.DeleteObject(wmiScope, oldName))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "OnRename",
                            $"Can`t delete wmi object: {wmiScope}\\{oldName}", EVT_LOG_TYPE.DL_ERROR);
                    }
                    CreateAllTree(treeNode);
                    break;
                case StateTreeNodeType.NodeValue:
                    // A value without a parent has no class to rename the property in, so nothing
                    // is done.
                    if (treeNode.ParentNode == null)
                        break;

                    wmiScope = $"{WmiManager.StartNamespace}\\{WmiSettings.RootDynamic}{treeNode.ParentNode.Path}";
                    // Renames only the property inside the parent's class, keeping the old and new
                    // names under the same scope and class.
                    if (!wmiManager.RenameVariable(wmiScope,
                        treeNode.ParentNode.ID, oldName, treeNode.ID))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "OnRename",
                            $"Can`t rename wmi variable from {wmiScope}\\{treeNode.ParentNode.ID}\\{oldName} to {wmiScope}\\{treeNode.ParentNode.ID}\\{treeNode.ID}",
                            EVT_LOG_TYPE.DL_ERROR);
                    }
                    //Если в этом классе есть значения для этого свойства - мы их обновляем.
                    //Если не найдет переменную для значения то мы обновим свойства на нет поэтому следующая проверка просто не пройдет.
                    foreach (IStateTreeValue value in (IStateTreeObject)treeNode.ParentNode)
                    {
                        // Every value of the parent is written again, not only the renamed one.
                        // Each write uses the value's ID as the property name and GetValue for the
                        // stored data, so the renamed property is filled under its new name.
                        if (!wmiManager.SetVariableValue(wmiScope, treeNode.ParentNode.ID, value.ID, GetValue(value)))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "OnRename",
                                $"Can`t update wmi variable value: {wmiScope}\\{treeNode.ParentNode.ID}\\{value.ID} = {value.Value.ToString()}",
                                EVT_LOG_TYPE.DL_ERROR);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes the WMI counterpart of a node, using the same scope rules as OnCreate. The
        /// container scope comes from Path and the node's ID names the namespace or class. Logs use
        /// the static root when UseStaticRoot is set, and a value maps to a property of its
        /// parent's class.
        /// </summary>
        public void OnDelete(IStateTreeNode treeNode)
        {
            if (!CheckProviderEnable())
                return;

            string wmiScope = $"{WmiManager.StartNamespace}\\{WmiSettings.RootDynamic}{treeNode.Path}";

            switch (treeNode.NodeType)
            {
                case StateTreeNodeType.NodeNamespace:
                    if (!wmiManager.DeleteNamespace(wmiScope, treeNode.ID))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteNamespace",
                            $"Can`t delete wmi namespace: {wmiScope}\\{treeNode.ID}", EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;
                case StateTreeNodeType.NodeObject:
                case StateTreeNodeType.NodeMatrix:
                    if (!wmiManager.DeleteObject(wmiScope, treeNode.ID))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteObject",
                            $"Can`t delete wmi object: {wmiScope}\\{treeNode.ID}", EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;
                case StateTreeNodeType.NodeLog:
                    // This must match the root choice in OnCreate, or the log class would be
                    // looked for under the other root.
                    string logWmiScopeSimple = WmiSettings.UseStaticRoot
                        ? $"{WmiManager.StartNamespace}\\{WmiSettings.RootStatic}{treeNode.Path}"
                        : wmiScope;
                    if (!wmiManager.DeleteObject(logWmiScopeSimple, treeNode.ID))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteObject",
                            $"Can`t delete wmi object: {logWmiScopeSimple}\\{treeNode.ID}", EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;
                case StateTreeNodeType.NodeValue:
                    // Deleting a value removes only its property from the parent's class. A
                    // parentless value is ignored.
                    if (treeNode.ParentNode != null)
                    {
                        wmiScope = $"{WmiManager.StartNamespace}\\{WmiSettings.RootDynamic}{treeNode.ParentNode.Path}";
                        if (!wmiManager.DeleteVariable(wmiScope, treeNode.ParentNode.ID, treeNode.ID))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteVariable",
                                $"Can`t delete wmi variable: {wmiScope}\\{treeNode.ParentNode.ID}\\{treeNode.ID}", EVT_LOG_TYPE.DL_ERROR);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the current value of one value node into its parent's WMI class. Non-value nodes
        /// and values with no parent are ignored. A matrix parent gets a cell addressed by row key
        /// and column, an object parent gets a plain property, and a parent of any other kind gets
        /// nothing.
        /// </summary>
        public void OnValueChanged(object oldValue, IStateTreeNode treeNode)
        {
            if (!CheckProviderEnable())
                return;

            if (StateTreeNodeType.NodeValue != treeNode.NodeType)
                return;

            if (treeNode.ParentNode == null)
                return;

            IStateTreeValue value = (IStateTreeValue)treeNode;
            string wmiScope = $"{WmiManager.StartNamespace}\\{WmiSettings.RootDynamic}{value.ParentNode.Path}";
            string wmiClass = value.ParentNode.ID;

            // The matrix test comes first, so a parent implementing both interfaces is handled as
            // a matrix.
            if (treeNode.ParentNode is IStateTreeMatrix)
            {
                // For a matrix cell, the value's ID is the column and its Tag holds the row key.
                // For example, ID Temp with Tag row7 under matrix M writes column Temp of row row7
                // in class M. A Tag that is not a non-empty string is logged, and the write is
                // skipped.
                string columnKey = treeNode.ID;
                string rowKey = value.Tag as string;

                if (string.IsNullOrEmpty(rowKey))
                {
                    DebugLog.DoDbgLog("WmiStateTreeExtender", "ValueChanged",
                            $"Can`t update wmi variable value: {wmiScope}\\{wmiClass} because variable is empty",
                            EVT_LOG_TYPE.DL_ERROR);
                    return;
                }

                if (!wmiManager.SetVariableValue(wmiScope, wmiClass, 
                    new WmiVariable(
                        rowKey,
                        columnKey, 
                        GetValue(value))))
                {
                    DebugLog.DoDbgLog("WmiStateTreeExtender", "ValueChanged",
                           $"Can`t update wmi variable value: {wmiScope}\\{wmiClass}\\{rowKey} = {value.Value.ToString()}",
                           EVT_LOG_TYPE.DL_ERROR);
                }
            }
            else if (treeNode.ParentNode is IStateTreeObject)
            {
                // Object values use the overload that takes the property name directly rather than
                // a WmiVariable.
                if (!wmiManager.SetVariableValue(wmiScope, wmiClass,
                    treeNode.ID, GetValue(value)))
                {
                    DebugLog.DoDbgLog("WmiStateTreeExtender", "ValueChanged",
                           $"Can`t update wmi variable value: {wmiScope}\\{wmiClass}\\{treeNode.ID} = {value.Value.ToString()}",
                           EVT_LOG_TYPE.DL_ERROR);
                }
            }
        }

        /// <summary>
        /// Applies a matrix or log change to its WMI class, reading which change happened from
        /// IStateTreeMatrixChange.ChangeEventType. The node itself carries the details: for a
        /// matrix, Tag names the affected row, and Columns lists the newest column last. Nodes that
        /// do not implement IStateTreeMatrixChange are ignored.
        /// </summary>
        public void OnObjectChanged(IStateTreeNode treeNode)
        {
            if (!CheckProviderEnable())
                return;

            //this call only between nodes 
            switch (treeNode.NodeType)
            {
                // Only matrix and log nodes get past this switch.
                case StateTreeNodeType.None:
                case StateTreeNodeType.NodeValue:
                case StateTreeNodeType.NodeObject:
                case StateTreeNodeType.NodeNamespace:
                    return;
            }

            IStateTreeMatrixChange changeTree = treeNode as IStateTreeMatrixChange;

            if (changeTree == null)
                return;

            // Both matrices and logs are read through this reference below, so a log node is
            // expected to implement IStateTreeMatrix as well.
            IStateTreeMatrix matrix = treeNode as IStateTreeMatrix;
            // Same root rule as OnCreate: only a log with UseStaticRoot set uses RootStatic.
            string logStaticRoot = treeNode.NodeType == StateTreeNodeType.NodeLog && WmiSettings.UseStaticRoot
                ? WmiSettings.RootStatic
                : WmiSettings.RootDynamic;

            string wmiScope = $"{WmiManager.StartNamespace}\\{logStaticRoot}{matrix.Path}";

            string wmiClass = matrix.ID;

            switch (changeTree.ChangeEventType)
            {
                case MatrixChangeEventType.CreateColumn:
                    //если свойство добавилось - добавить его и обновить ему все значения
                    List<KeyValuePair<string, StateTreeVariableType>> collection = new List<KeyValuePair<string, StateTreeVariableType>>();
                    // Columns is non-generic, so the foreach casts each item to KeyValuePair of
                    // string and StateTreeVariableType. The enumeration must yield that type.
                    foreach (KeyValuePair<string, StateTreeVariableType> item in matrix.Columns)
                        collection.Add(item);

                    if (collection.Count == 0)
                        return;

                    // The newest column is taken to be the last one enumerated. For example, after
                    // AddColumn Count on a matrix with columns Name and Count, only Count is added
                    // as a property. A matrix with no columns ends the handler.
                    KeyValuePair<string, StateTreeVariableType> kvp = collection[collection.Count - 1];
                    if (!wmiManager.AddVariable(wmiScope, wmiClass,
                        kvp.Key, WmiManager.TranslateVariableTypeToCim(kvp.Value)))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "CreateColumn",
                            $"Can`t add wmi variable: {wmiScope}\\{wmiClass}\\{kvp.Key}", EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;

                case MatrixChangeEventType.InsertRow:
                    switch (treeNode.NodeType)
                    {
                        case StateTreeNodeType.NodeMatrix:
                            // For a matrix, Tag holds the key of the row just inserted. An empty
                            // or non-string Tag is logged and the event is dropped.
                            string rowKey = matrix.Tag as string;

                            if (string.IsNullOrEmpty(rowKey))
                            {
                                DebugLog.DoDbgLog("WmiStateTreeExtender", "InsertRow",
                                    "Can`t insert row, because RowId is empty", EVT_LOG_TYPE.DL_ERROR);
                                return;
                            }
                            // The row must already be in MatrixValues, since the Dictionary
                            // indexer throws KeyNotFoundException for a missing key. Each cell
                            // becomes a WmiVariable with the row key from its Tag, the column from
                            // its ID and the value from GetValue. Tag must be a string, or the
                            // cast throws.
                            List<IStateTreeValue> vals = matrix.MatrixValues[rowKey];
                            List<WmiVariable> variables = new List<WmiVariable>();
                            foreach (IStateTreeValue val in vals)
                            {
                                object realVal = GetValue(val);
                                variables.Add(new WmiVariable((string)val.Tag, val.ID, realVal));
                            }
                            if (!wmiManager.InsertRow(
                                wmiScope,
                                wmiClass,
                                variables))
                            {
                                DebugLog.DoDbgLog("WmiStateTreeExtender", "InsertRow",
                                    $"Can`t insert row for wmi class: {wmiScope}\\{wmiClass}", EVT_LOG_TYPE.DL_ERROR);
                            }
                            break;

                        case StateTreeNodeType.NodeLog:
                            IStateTreeLog log = treeNode as IStateTreeLog;

                            List<WmiVariable> logVariables = new List<WmiVariable>();
                            // For a log, every entry of MatrixValues goes into a single InsertRow
                            // call, and each variable keeps the row key from its own Tag.
                            foreach (KeyValuePair<string, List<IStateTreeValue>> items in log.MatrixValues)
                            {
                                foreach (IStateTreeValue val in items.Value)
                                {
                                    object realVal = GetValue(val);
                                    logVariables.Add(new WmiVariable((string)val.Tag, val.ID, realVal));
                                }
                            }
                            if (!wmiManager.InsertRow(
                                wmiScope, 
                                wmiClass, 
                                logVariables))
                            {
                                DebugLog.DoDbgLog("WmiStateTreeExtender", "InsertRow",
                                    $"Can`t insert row fro wmi class: {wmiScope}\\{wmiClass}", EVT_LOG_TYPE.DL_ERROR);
                            }

                            //delete old values 
                            DateTime now = DateTime.Now.AddDays(-1 * WmiSettings.StaticStorageTime);

                            // After each log insert, old rows are pruned. The cutoff is the
                            // current time minus StaticStorageTime days, and rows whose
                            // creation_time_ticks is below the cutoff's Ticks are deleted. For
                            // example, with 7 the rows created more than a week ago go.
                            WmiCondition oldValues = new WmiCondition("creation_time_ticks", now.Ticks, Condition.Less);

                            wmiManager.DeleteRowsByCondition(wmiScope, wmiClass, oldValues);

                            break;
                    }
                    break;
                case MatrixChangeEventType.UpdateRow:
                    // Only matrices handle UpdateRow. Tag selects the row, and its presence in
                    // MatrixValues is checked first, so a missing row is logged rather than
                    // thrown.
                    if (treeNode.NodeType == StateTreeNodeType.NodeMatrix)
                    {
                        string rowKey = matrix.Tag as string;

                        if (string.IsNullOrEmpty(rowKey))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "UpdateRow",
                                    "Can`t update row, because RowId is empty", EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }

                        if (!matrix.MatrixValues.ContainsKey(rowKey))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "UpdateRow",
                                    "Can`t update row, because row values can`t find", EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }

                        List<IStateTreeValue> vals = matrix.MatrixValues[rowKey];
                        // Built cell by cell like the matrix InsertRow list, then sent as an
                        // update of that row.
                        List<WmiVariable> variables = new List<WmiVariable>();
                        foreach (IStateTreeValue val in vals)
                        {
                            object realVal = GetValue(val);
                            variables.Add(new WmiVariable((string)val.Tag, val.ID, realVal));
                        }

                        if(!wmiManager.UpdateRow(wmiScope, wmiClass, variables))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "InsertRow",
                                   $"Can`t update row for wmi class: {wmiScope}\\{wmiClass}", EVT_LOG_TYPE.DL_ERROR);
                        }
                    }
                    break;
                case MatrixChangeEventType.RemoveRow:
                    //delete all rows that is not exists in this matrix
                    List<string> rows = wmiManager.GetAllQualifiers(wmiScope, wmiClass);
                    // Each string from GetAllQualifiers is treated as a stored row key, and every
                    // key the matrix no longer has is deleted, so one event can remove any number
                    // of rows. For example, stored keys a, b and c against matrix keys a and c
                    // delete only b.
                    foreach (string row in rows)
                    {
                        if (!matrix.KeyExists(row))
                        {
                            //delete
                            if (!wmiManager.DeleteRow(wmiScope, wmiClass, row))
                            {
                                DebugLog.DoDbgLog("WmiStateTreeExtender", "RemoveRow",
                                   $"Can`t remove  row: {wmiScope}\\{wmiClass} with row id:{row}", EVT_LOG_TYPE.DL_ERROR);
                            }
                        }
                    }

                    break;
                // ClearValues clears the rows of the class through ClearAllRows, while
                // RemoveColumns below drops its properties through ClearAllVariables.
                case MatrixChangeEventType.ClearValues:
                    //remove all in class and rows
                    if (!wmiManager.ClearAllRows(wmiScope, wmiClass))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "ClearValues",
                                $"Can`t clear items for: {wmiScope}\\{wmiClass}", EVT_LOG_TYPE.DL_ERROR);
                        return;
                    }

                    break;
                case MatrixChangeEventType.RemoveColumns:
                    //delete all variables
                    if (!wmiManager.ClearAllVariables(wmiScope, wmiClass))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "ClearAllVariables",
                                $"Can`t delete wmi variable: {wmiScope}\\{wmiClass}", EVT_LOG_TYPE.DL_ERROR);
                    }

                    break;
            }
        }

        public override void Close()
        {
            base.Close();
        }

        #endregion

    }
}
