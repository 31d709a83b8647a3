/*
 * Mirrors changes in a state tree into WMI classes without blocking the caller. The event handlers
 * turn each node change into a queue item holding a scope, a class name and an action-specific
 * payload, and append it under a lock. A worker thread started by the constructor swaps the queue
 * out in batches and replays each item against wmiManager in enqueue order. Class names are the
 * sanitized node path plus "_" plus the node ID, so create and delete events build the same name
 * for the same node. Every handler except OnRename first checks CheckProviderEnable, and Close
 * stops the worker before calling the base Close.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using StateTree.StateTreeSpace;
using Solrovan;
using Solrovan.Sys;
using StateTree.WMISpace;

namespace StateTree
{
    namespace WMISpace
    {
        /// <summary>
        /// Реализация подписчика состояний в wmi '\\root\Solrovan\' пространство
        /// </summary>
        public class WmiStateTreeSubscriberAsync : WmiStateTreeSubscriber, IStateTreeSubscriber
        {
            /// <summary>
            /// Внутренний тип для вреппера очереди
            /// </summary>
            private enum WmiQueueItemAction
            {
                /// <summary>
                /// None has no case in ApplyWmiQueueItem, so an item with it falls to the default
                /// branch and does nothing.
                /// </summary>
                None,
                CreateNamespace,
                CreateObject,
                /// <summary>
                /// Payload is a WmiVariable whose Value holds the CimType of the new property
                /// rather than a value.
                /// </summary>
                CreateValue,
                RemoveNamespace,
                RemoveObject,
                RemoveValue,
                /// <summary>
                /// Payload Value is the new plain value, with the column or property name and a row
                /// key.
                /// </summary>
                ValueChanged,
                /// <summary>
                /// Payload Value is a CimType, cast back in ApplyWmiQueueItem just as for
                /// CreateValue.
                /// </summary>
                ObjectCreateColumn,
                /// <summary>
                /// Payload Value is a List&lt;WmiVariable&gt;, one entry per cell of the row.
                /// </summary>
                ObjectInsertRow,
                ObjectUpdateRow,
                /// <summary>
                /// Payload Value is a List&lt;string&gt; of row IDs that must survive; every other
                /// row in WMI is deleted.
                /// </summary>
                ObjectRemoveRow,
                ObjectClearValues,
                ObjectRemoveColumns,
                /// <summary>
                /// Payload Value is a WmiCondition that selects the rows to delete.
                /// </summary>
                RemoveRowByCondition
            }

            /// <summary>
            /// Внутренний тип - обертка для элемента очереди 
            /// </summary>
            private class WmiQueueItem
            {
                public string Scope = string.Empty;
                public string ClassName = string.Empty;
                /// <summary>
                /// The Value of this variable changes type with ActionType (CimType, plain value,
                /// List&lt;WmiVariable&gt;, List&lt;string&gt; or WmiCondition); ApplyWmiQueueItem
                /// casts it by action, so the producer and consumer for an action must agree on the
                /// type.
                /// </summary>
                public WmiVariable WmiVariable;
                public WmiQueueItemAction ActionType;

                /// <summary>
                /// ClassName stays empty and WmiVariable stays null with this constructor.
                /// </summary>
                public WmiQueueItem(string scope, WmiQueueItemAction actionType)
                {
                    Scope = scope;
                    ActionType = actionType;
                }
                /// <summary>
                /// Used for actions that need no payload, such as CreateObject, RemoveObject,
                /// ClearValues and RemoveColumns; WmiVariable stays null, so ApplyWmiQueueItem must
                /// not read it for these actions.
                /// </summary>
                public WmiQueueItem(string scope, string className, WmiQueueItemAction actionType)
                {
                    Scope = scope;
                    ClassName = className;
                    ActionType = actionType;
                }
                public WmiQueueItem(string scope, string className, WmiVariable wmiVariable, WmiQueueItemAction actionType)
                {
                    Scope = scope;
                    ClassName = className;
                    WmiVariable = wmiVariable;
                    ActionType = actionType;
                }
            }

            /// <summary>
            /// Очередь обработки изменений
            /// </summary>
            private object queueItemsLocker = new object();
            /// <summary>
            /// Handlers append on their own threads and the worker drains it; every add and every
            /// drain takes queueItemsLocker.
            /// </summary>
            private List<WmiQueueItem> queueItems = new List<WmiQueueItem>();
            /// <summary>
            /// Тред обработки очереди
            /// </summary>
            private Thread queueThread;
            /// <summary>
            /// Флаг работы треда обработки очереди
            /// </summary>
            private bool threadEnable;

            /// <summary>
            /// фиксируем последний раз чистки
            /// </summary>
            private DateTime autoCleanerLastExecute = DateTime.Now;
            /// <summary>
            /// Minimum number of hours between two cleanup requests for log tables.
            /// autoCleanerLastExecute starts at construction time, so the first request comes no
            /// sooner than one hour after start; the single timestamp is shared by all log nodes,
            /// so in each period the request is queued for whichever log inserts first.
            /// </summary>
            private int autoCleanerHourPeriod = 1;
            /// <summary>
            /// Список имеющихся wmi-классов
            /// </summary>
            List<string> wmiClassesList = new List<string>();

            /// <summary>
            /// threadEnable is set before Start so the loop does not exit on its first check. The
            /// thread is not marked as background, so it keeps running until Close clears the flag.
            /// </summary>
            public WmiStateTreeSubscriberAsync(IWmiSettings wmiSettings, IWmiHelper wmiHelper)
                : base(wmiSettings, wmiHelper)
            {
                threadEnable = true;
                queueThread = new Thread(QueueMonitorThread);
                queueThread.Name = "queueThread";
                queueThread.Start();
            }

            /// <summary>
            /// Returns the sanitized path with a trailing "_", or an empty string when sanitizing
            /// yields nothing, so a node at the root gets its bare ID as class name. For example,
            /// if SanitizePath gives "root_state" and the ID is "cpu", the class is
            /// "root_state_cpu".
            /// </summary>
            private string GetPrefixClassName(string namespaceName)
            {
                string result = SanitizePath(namespaceName);
                if (!string.IsNullOrEmpty(result))
                    result = result + "_";
                return result;
            }

            /// <summary>
            /// Object and matrix nodes become classes in the dynamic root and are recorded in
            /// wmiClassesList; log nodes become classes in the static root when UseStaticRoot is
            /// set; value nodes become a property on their parent's class; namespace nodes queue
            /// nothing.
            /// </summary>
            public void OnCreate(IStateTreeNode treeNode)
            {
                if (!CheckProviderEnable())
                    return;

                // Scope has the form StartNamespace\RootDynamic and is reused by most branches
                // below.
                string scope1 = string.Format("{0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootDynamic);
                string prefixClass = GetPrefixClassName(treeNode.Path);
                switch (treeNode.NodeType)
                {
                    case StateTreeNodeType.NodeObject:
                    case StateTreeNodeType.NodeMatrix:

                        string classItem = string.Format("{0}{1}", prefixClass, treeNode.ID);
                        // The name is recorded so that deleting an enclosing namespace node can
                        // later find and remove this class by prefix.
                        wmiClassesList.Add(classItem);
                        AddWmiItemToQueue(new WmiQueueItem(scope1, classItem, WmiQueueItemAction.CreateObject));
                        break;
                    case StateTreeNodeType.NodeLog:
                        {
                            // Only log classes can be placed under RootStatic; OnDelete and
                            // OnObjectChanged apply the same choice, so all three address the same
                            // scope.
                            string scope = WmiSettings.UseStaticRoot ? string.Format("{0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootStatic) : scope1;
                            AddWmiItemToQueue(new WmiQueueItem(scope, string.Format("{0}{1}", prefixClass, treeNode.ID), WmiQueueItemAction.CreateObject));
                        }
                        break;
                    case StateTreeNodeType.NodeValue:
                        // A value without a parent has no class to hold it and is ignored.
                        if (treeNode.ParentNode != null)
                        {
                            IStateTreeValue currentValue = treeNode as IStateTreeValue;
                            scope1 = string.Format("{0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootDynamic);
                            string className = string.Format("{0}{1}", GetPrefixClassName(treeNode.ParentNode.Path), treeNode.ParentNode.ID);
                            CimType varType = WmiManager.TranslateVariableTypeToCim(currentValue.ValueType);
                            // The CimType goes into the Value slot; ApplyWmiQueueItem casts it
                            // back when adding the property.
                            var variable = new WmiVariable(treeNode.ID, "", varType);
                            AddWmiItemToQueue(new WmiQueueItem(scope1, className, variable, WmiQueueItemAction.CreateValue));
                        }
                        break;
                    case StateTreeNodeType.NodeNamespace:
                        break;

                }
            }

            /// <summary>
            /// Always throws, so a rename is never mirrored into WMI.
            /// </summary>
            public void OnRename(string oldName, IStateTreeNode treeNode)
            {
                throw new FentetorException("WmiStateTreeSubscriberAsync OnRename can`t support");
            }

            /// <summary>
            /// Rebuilds the same scope and class names as OnCreate so that the queued removal
            /// targets what creation made.
            /// </summary>
            public void OnDelete(IStateTreeNode treeNode)
            {
                if (!CheckProviderEnable())
                    return;
                string scope1 = string.Format("{0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootDynamic);
                string prefixClass = GetPrefixClassName(treeNode.Path);

                StateTreeNodeType treeNodeType = treeNode.NodeType;
                switch (treeNodeType)
                {
                    case StateTreeNodeType.NodeNamespace:
                        // The prefix is built from the node's parent path and its ID. Only
                        // classes registered in wmiClassesList are found.
                        string classPrefix = prefixClass + treeNode.ID + "_";
                        // A name must be strictly longer than the prefix and start with it. With
                        // classPrefix "p_ns_", "p_ns_cpu" matches while "p_ns_" itself and
                        // "p_ns2_cpu" do not.
                        Predicate<string> findPredicate = item =>
                        {
                            if (item.Length <= classPrefix.Length)
                                return false;
                            string prefix = item.Substring(0, classPrefix.Length);
                            return classPrefix == prefix;
                        };
                        // FindAll returns a separate list, so the loop below can remove entries
                        // from wmiClassesList while iterating it.
                        List<string> resultList = wmiClassesList.FindAll(findPredicate);
                        foreach (string className in resultList)
                        {
                            AddWmiItemToQueue(new WmiQueueItem(scope1, className, WmiQueueItemAction.RemoveObject));
                            // Keeps wmiClassesList in step with the removals just queued, so a
                            // second delete of the namespace finds nothing.
                            wmiClassesList.Remove(className);
                        }
                        break;
                    case StateTreeNodeType.NodeObject:
                    case StateTreeNodeType.NodeMatrix:
                        {
                            AddWmiItemToQueue(new WmiQueueItem(scope1, string.Format("{0}{1}", prefixClass, treeNode.ID), WmiQueueItemAction.RemoveObject));
                        }
                        break;
                    case StateTreeNodeType.NodeLog:
                        {
                            string scope = WmiSettings.UseStaticRoot ? string.Format("{0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootStatic) : scope1;
                            AddWmiItemToQueue(new WmiQueueItem(scope, string.Format("{0}{1}", prefixClass, treeNode.ID), WmiQueueItemAction.RemoveObject));
                        }
                        break;
                    case StateTreeNodeType.NodeValue:
                        if (treeNode.ParentNode != null)
                        {
                            scope1 = string.Format("{0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootDynamic);
                            string className = string.Format("{0}{1}", GetPrefixClassName(treeNode.ParentNode.Path), treeNode.ParentNode.ID);
                            // Removal needs only the property name, so no type is passed.
                            var variable = new WmiVariable(treeNode.ID, "", null);
                            AddWmiItemToQueue(new WmiQueueItem(scope1, className, variable, WmiQueueItemAction.RemoveValue));
                        }
                        break;
                    default:
                        break;
                }

            }

            /// <summary>
            /// Only value nodes with a parent are mirrored. A cell of a matrix is addressed by
            /// column = the value's Tag and row = its ID; a property of an object uses its ID and
            /// the fixed row key "1".
            /// </summary>
            public void OnValueChanged(object oldValue, IStateTreeNode treeNode)
            {
                if (!CheckProviderEnable())
                    return;
                if (StateTreeNodeType.NodeValue != treeNode.NodeType)
                    return;
                if (treeNode.ParentNode == null)
                    return;
                IStateTreeValue value = treeNode as IStateTreeValue;
                string scope1 = string.Format("{0}\\{1}", WmiManager.StartNamespace, WmiSettings.RootDynamic);
                string prefixClass = GetPrefixClassName(value.ParentNode.Path);
                string className = string.Format("{0}{1}", prefixClass, value.ParentNode.ID);
                if (treeNode.ParentNode is IStateTreeMatrix)
                {
                    string rowId = treeNode.ID;
                    // The Tag of a matrix cell is expected to hold its column ID; a missing or
                    // non-string Tag gives null and the change is logged and dropped.
                    string columnId = value.Tag as string;
                    // проверяем что колонка зарегистрирована в матпанели
                    if (string.IsNullOrEmpty(columnId))
                    {
                        DebugLog.DoDbgLog("WmiStateTreeExtender", "ValueChanged",
                            string.Format("Can`t update wmi variable value: {0}\\{1} because variable is empty", scope1, className), EVT_LOG_TYPE.DL_ERROR);
                        return;
                    }
                    AddWmiItemToQueue(new WmiQueueItem(scope1, className,
                        new WmiVariable(columnId, rowId, GetValue(value)), WmiQueueItemAction.ValueChanged));
                }
                else if ((treeNode.ParentNode is IStateTreeObject))
                {
                    // Object classes are always written with the row key "1".
                    AddWmiItemToQueue(new WmiQueueItem(scope1, className, new WmiVariable(treeNode.ID, "1", GetValue(value)), WmiQueueItemAction.ValueChanged));
                }

            }

            /// <summary>
            /// Returns for None, value, object and namespace nodes, so matrix and log nodes go on.
            /// The node must also expose IStateTreeMatrixChange; its ChangeEventType picks the
            /// queued action.
            /// </summary>
            public void OnObjectChanged(IStateTreeNode treeNode)
            {
                if (!CheckProviderEnable())
                    return;
                switch (treeNode.NodeType)
                {
                    case StateTreeNodeType.None:
                    case StateTreeNodeType.NodeValue:
                    case StateTreeNodeType.NodeObject:
                    case StateTreeNodeType.NodeNamespace:
                        return;
                }
                IStateTreeMatrixChange change = treeNode as IStateTreeMatrixChange;
                if (change == null)
                    return;
                IStateTreeMatrix matrix = treeNode as IStateTreeMatrix;
                // A log node goes to RootStatic only when UseStaticRoot is set; a matrix always
                // uses RootDynamic.
                string namespaceName = (treeNode.NodeType == StateTreeNodeType.NodeLog && WmiSettings.UseStaticRoot) ? WmiSettings.RootStatic : WmiSettings.RootDynamic;
                string scope = string.Format("{0}\\{1}", WmiManager.StartNamespace, namespaceName);
                string prefixClass = GetPrefixClassName(matrix.Path);
                string className = string.Format("{0}{1}", prefixClass, matrix.ID);
                switch (change.ChangeEventType)
                {
                    case MatrixChangeEventType.CreateColumn:
                        {
                            //только последнюю добавленную колонку регистрируем в wmi
                            List<KeyValuePair<string, StateTreeVariableType>> columnsList = new List<KeyValuePair<string, StateTreeVariableType>>();
                            // Columns are copied so the last one can be indexed; whichever column
                            // enumerates last is the one registered, and earlier columns are not
                            // re-sent.
                            foreach (KeyValuePair<string, StateTreeVariableType> column in matrix.Columns)
                            {
                                columnsList.Add(column);
                            }
                            // No columns means nothing to register and nothing is queued.
                            if (columnsList.Count == 0)
                                return;
                            KeyValuePair<string, StateTreeVariableType> currentColumn = columnsList[columnsList.Count - 1];
                            CimType cimType = WmiManager.TranslateVariableTypeToCim(currentColumn.Value);
                            WmiVariable variable = new WmiVariable(currentColumn.Key, "", cimType);
                            AddWmiItemToQueue(new WmiQueueItem(scope, className, variable, WmiQueueItemAction.ObjectCreateColumn));
                            break;
                        }
                    case MatrixChangeEventType.InsertRow:
                        switch (treeNode.NodeType)
                        {
                            case StateTreeNodeType.NodeMatrix:
                                // For a matrix, Tag holds the key of the affected row in
                                // MatrixValues; an empty key or a key not present is logged and
                                // nothing is queued.
                                string key = matrix.Tag as string;
                                if (string.IsNullOrEmpty(key))
                                {
                                    DebugLog.DoDbgLog("WmiStateTreeExtender", "InsertRow",
                                        "Can`t insert row, because RowId is empty", EVT_LOG_TYPE.DL_ERROR);
                                    return;
                                }
                                if (!matrix.MatrixValues.ContainsKey(key))
                                {
                                    DebugLog.DoDbgLog("WmiStateTreeExtender", "InsertRow",
                                        "Can`t insert row, because row values can`t find", EVT_LOG_TYPE.DL_ERROR);
                                    return;
                                }
                                List<IStateTreeValue> rowValues = matrix.MatrixValues[key];
                                List<WmiVariable> valueParams = new List<WmiVariable>();
                                foreach (IStateTreeValue item in rowValues)
                                {
                                    object value = GetValue(item);
                                    // Each cell becomes (column from Tag, row from ID, value). The
                                    // (string) cast throws InvalidCastException if a Tag holds a
                                    // non-string object.
                                    valueParams.Add(new WmiVariable((string)item.Tag, item.ID, value));
                                }
                                AddWmiItemToQueue(new WmiQueueItem(scope, className, new WmiVariable("", "", valueParams), WmiQueueItemAction.ObjectInsertRow));
                                break;
                            case StateTreeNodeType.NodeLog:
                                IStateTreeLog log = treeNode as IStateTreeLog;
                                List<WmiVariable> logValues = new List<WmiVariable>();
                                // Every value of every row currently in the log is flattened into
                                // one list and sent as a single insert.
                                foreach (var item in log.MatrixValues)
                                {
                                    foreach (IStateTreeValue value in item.Value)
                                    {
                                        object val = GetValue(value);
                                        logValues.Add(new WmiVariable((string)value.Tag, value.ID, val));
                                    }
                                }
                                AddWmiItemToQueue(new WmiQueueItem(scope, className, new WmiVariable("", "", logValues), WmiQueueItemAction.ObjectInsertRow));

                                //ставим задание на автоматическую чистку таблицы
                                if ((DateTime.Now - autoCleanerLastExecute).TotalHours >= autoCleanerHourPeriod)
                                {
                                    DateTime borderTime = DateTime.Now.AddDays(-1 * WmiSettings.StaticStorageTime);
                                    WmiCondition condition = new WmiCondition("creation_time_ticks", borderTime.Ticks, Condition.Less);
                                    AddWmiItemToQueue(new WmiQueueItem(scope, className, new WmiVariable("","", condition), WmiQueueItemAction.RemoveRowByCondition));
                                    autoCleanerLastExecute = DateTime.Now;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    case MatrixChangeEventType.UpdateRow:
                        // Row updates are mirrored only for matrices; a log node with UpdateRow
                        // queues nothing.
                        if (treeNode.NodeType == StateTreeNodeType.NodeMatrix)
                        {
                            // Same lookup as InsertRow: Tag names the changed row and its values
                            // come from MatrixValues.
                            string key = matrix.Tag as string;
                            if (string.IsNullOrEmpty(key))
                            {
                                DebugLog.DoDbgLog("WmiStateTreeExtender", "UpdateRow",
                                    "Can`t update row, because RowId is empty", EVT_LOG_TYPE.DL_ERROR);
                                return;
                            }
                            if (!matrix.MatrixValues.ContainsKey(key))
                            {
                                DebugLog.DoDbgLog("WmiStateTreeExtender", "UpdateRow",
                                    "Can`t update row, because row values can`t find", EVT_LOG_TYPE.DL_ERROR);
                                return;
                            }
                            List<IStateTreeValue> rowValues = matrix.MatrixValues[key];
                            List<WmiVariable> valueParams = new List<WmiVariable>();
                            foreach (IStateTreeValue item in rowValues)
                            {
                                object value = GetValue(item);
                                valueParams.Add(new WmiVariable((string)item.Tag, item.ID, value));
                            }
                            AddWmiItemToQueue(new WmiQueueItem(scope, className, new WmiVariable("", "", valueParams), WmiQueueItemAction.ObjectUpdateRow));
                        }
                        break;
                    case MatrixChangeEventType.RemoveRow:
                        // matrix.Keys gives the row IDs still present after removal; the consumer
                        // deletes every WMI row not in this list, so one item covers any number of
                        // removed rows.
                        List<string> removedRowsId = new List<string>();
                        foreach (string item in matrix.Keys)
                        {
                            removedRowsId.Add(item);
                        }
                        AddWmiItemToQueue(new WmiQueueItem(scope, className, new WmiVariable("", "", removedRowsId), WmiQueueItemAction.ObjectRemoveRow));
                        break;
                    case MatrixChangeEventType.ClearValues:
                        // No payload is needed: every row of the class is cleared.
                        AddWmiItemToQueue(new WmiQueueItem(scope, className, WmiQueueItemAction.ObjectClearValues));
                        break;
                    case MatrixChangeEventType.RemoveColumns:
                        // Removes every property of the class, with no payload.
                        AddWmiItemToQueue(new WmiQueueItem(scope, className, WmiQueueItemAction.ObjectRemoveColumns));
                        break;
                }
            }

            
            /// <summary>
            /// Clears the flag and waits up to 3000 ms for the loop to notice it. Items still
            /// queued when the loop exits are not applied, and base.Close runs even if the worker
            /// has not finished within the wait.
            /// </summary>
            public override void Close()
            {
                //убиваем запущенный тред обработки очереди
                if (queueThread != null)
                {
                    threadEnable = false;
                    queueThread.Join(3000);
                    queueThread = null;
                }
                base.Close();
            }

            /// <summary>
            /// Обработчик очереди
            /// </summary>
            private void QueueMonitorThread()
            {
                // The emptiness check is a cheap poll with a 10 ms sleep; the actual swap of the
                // queue happens under the lock below.
                while (threadEnable)
                {
                    if (queueItems.Count == 0)
                    {
                        Thread.Sleep(10);
                        continue;
                    }
                    // Items are copied and the list cleared under the lock, so handlers wait only
                    // for the copy and never for the WMI calls that follow.
                    List<WmiQueueItem> queueCopy = new List<WmiQueueItem>();
                    lock (queueItemsLocker)
                    {
                        queueCopy.AddRange(queueItems);
                        queueItems.Clear();
                    }

                    foreach (WmiQueueItem item in queueCopy)
                    {
                        // Items run in the order they were queued; a failed item only logs and
                        // returns, and the loop goes on with the next one.
                        ApplyWmiQueueItem(item);
                    }
                }
            }

            /// <summary>
            /// Добавить изменения в очередь wmi
            /// </summary>
            /// <param name="item"></param>
            private void AddWmiItemToQueue(WmiQueueItem item)
            {
                // Same lock the worker takes when it swaps the queue, so no item is lost between
                // copy and Clear.
                lock (queueItemsLocker)
                    queueItems.Add(item);
            }

            /// <summary>
            /// Выполнить операцию из очередит
            /// </summary>
            /// <param name="queueItem"></param>
            private void ApplyWmiQueueItem(WmiQueueItem queueItem)
            {
                // Each branch calls one wmiManager operation and logs an error when it returns
                // false; return and break both end the method here, so a failure affects only this
                // item.
                string scope = queueItem.Scope;
                switch (queueItem.ActionType)
                {
                    case WmiQueueItemAction.CreateNamespace:
                        if (!wmiManager.CreateNamespace(scope))
                        {
                            WmiError.Error = true;
                            // The flag is OR-ed in, so error types recorded earlier stay set.
                            WmiError.WmiErrorType |= WmiErrorType.CreateNodeFailed;
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "CreateNamespace", string.Format("Can`t create wmi namespace: {0}", scope),
                                               EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.CreateObject:
                        if (!wmiManager.CreateObject(scope, queueItem.ClassName))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "CreateObject", string.Format("Can`t create wmi object: {0}\\{1}", scope, queueItem.ClassName),
                                               EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.CreateValue:
                        WmiVariable createWmiVariable = queueItem.WmiVariable;
                        // Value holds the boxed CimType put there by OnCreate.
                        CimType createCimType = (CimType)createWmiVariable.Value;
                        if (!wmiManager.AddVariable(scope, queueItem.ClassName, createWmiVariable.Variable, createCimType))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "AddVariable",
                                string.Format("Can`t create wmi variable: {0}\\{1}\\{2}", scope, queueItem.ClassName,
                                createWmiVariable.Variable), EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.RemoveNamespace:
                        if (!wmiManager.DeleteNamespace(scope, queueItem.ClassName))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteNamespace", string.Format("Can`t delete wmi namespace: {0}\\{1}", scope, queueItem.ClassName),
                                               EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.RemoveObject:
                        if (!wmiManager.DeleteObject(scope, queueItem.ClassName))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteObject", string.Format("Can`t delete wmi object: {0}\\{1}", scope, queueItem.ClassName),
                                               EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.RemoveValue:
                        if (!wmiManager.DeleteVariable(scope, queueItem.ClassName, queueItem.WmiVariable.Variable))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "DeleteVariable", string.Format("Can`t delete wmi variable: {0}\\{1}\\{2}", scope, queueItem.ClassName, queueItem.WmiVariable.Variable),
                                               EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.ValueChanged:
                        if (!wmiManager.SetVariableValue(scope, queueItem.ClassName, queueItem.WmiVariable))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "ValueChanged", string.Format("Can`t update wmi variable value: {0}\\{1}\\{2} = {3}",
                                scope, queueItem.ClassName, queueItem.WmiVariable.Variable, queueItem.WmiVariable.Value), EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.ObjectCreateColumn:
                        WmiVariable objectCreateWmiVariable = queueItem.WmiVariable;
                        // Value holds the CimType of the last column taken in OnObjectChanged.
                        CimType objectCreateCimType = (CimType)objectCreateWmiVariable.Value;
                        if (!wmiManager.AddVariable(scope, queueItem.ClassName, objectCreateWmiVariable.Variable, objectCreateCimType))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "AddVariable",
                                string.Format("Can`t create wmi variable: {0}\\{1}\\{2}", scope, queueItem.ClassName,
                                objectCreateWmiVariable.Variable), EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.ObjectInsertRow:
                        // Value is the List<WmiVariable> of cells built by OnObjectChanged, one
                        // list per row or, for logs, all rows together.
                        if (!wmiManager.InsertRow(scope, queueItem.ClassName, (List<WmiVariable>)queueItem.WmiVariable.Value))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "InsertRow", string.Format("Can`t insert row fro wmi class: {0}\\{1}", scope, queueItem.ClassName),
                                               EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.ObjectUpdateRow:
                        if (!wmiManager.UpdateRow(scope, queueItem.ClassName, (List<WmiVariable>)queueItem.WmiVariable.Value))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "UpdateRow", string.Format("Can`t update row for wmi class: {0}\\{1}", scope, queueItem.ClassName),
                                               EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.ObjectRemoveRow:
                        // Rows whose ID is in the surviving list are kept and all others are
                        // deleted. A failed delete is logged and the loop goes on to the remaining
                        // IDs instead of returning.
                        List<string> idExceptionList = (List<string>)queueItem.WmiVariable.Value;
                        List<string> currentIds = wmiManager.GetAllQualifiers(scope, queueItem.ClassName);
                        foreach (string id in currentIds)
                        {
                            if (!idExceptionList.Contains(id))
                            {
                                if (!wmiManager.DeleteRow(scope, queueItem.ClassName, id))
                                {
                                    DebugLog.DoDbgLog("WmiStateTreeExtender", "RemoveRow", string.Format("Can`t remove  row: {0}\\{1} with row id:{2}", scope, queueItem.ClassName, id),
                                               EVT_LOG_TYPE.DL_ERROR);
                                }
                            }
                        }
                        break;
                    case WmiQueueItemAction.ObjectClearValues:
                        if (!wmiManager.ClearAllRows(scope, queueItem.ClassName))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "ClearValues", string.Format("Can`t clear items for: {0}\\{1}", scope, queueItem.ClassName),
                                               EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.ObjectRemoveColumns:
                        if (!wmiManager.ClearAllVariables(scope, queueItem.ClassName))
                        {
                            DebugLog.DoDbgLog("WmiStateTreeExtender", "ClearAllVariables",
                                string.Format("Can`t delete wmi variable: {0}\\{1}", scope, queueItem.ClassName),
                                EVT_LOG_TYPE.DL_ERROR);
                            return;
                        }
                        break;
                    case WmiQueueItemAction.RemoveRowByCondition:
                        // The result of DeleteRowsByCondition is not checked, so a failed cleanup
                        // leaves no log entry here.
                        WmiCondition condition = (WmiCondition)queueItem.WmiVariable.Value;
                        wmiManager.DeleteRowsByCondition(scope, queueItem.ClassName, condition);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
