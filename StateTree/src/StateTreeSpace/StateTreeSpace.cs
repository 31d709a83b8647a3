/*
 * Builds an in-memory tree of named nodes and raises change notifications as nodes are created,
 * renamed, deleted or updated. Namespaces (StateTreeSpace) hold child namespaces, objects,
 * matrices and logs. Objects hold key/value entries, and matrices hold named, typed columns of
 * row-keyed values. Lookups take '/'-separated paths: PathManager peels off the first segment, and
 * each level passes the rest to the matching child's Find. Each node's parent link feeds both its
 * Path and the duplicate-name check that runs before a rename.
 */
using D3API.Common.Generic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#region StateTree.StateTreeSpace
namespace StateTree.StateTreeSpace
{
    #region StateTreeElements
    /// <summary>
    /// Namespace node. It keeps a separate child list per node kind and routes path lookups down
    /// through its child namespaces and objects.
    /// </summary>
    public class StateTreeSpace : StateTreeChange, IStateTreeSpace
    {
        /// <summary>
        /// Public field that also backs ParentNode. The Delete methods set it to null on the
        /// removed child, and Path stops climbing at the first null.
        /// </summary>
        public IStateTreeNode Parent;

        string id = string.Empty;
        /// <summary>
        /// Each kind has its own list, and names are unique only within one list, so a child
        /// namespace and an object may share a name.
        /// </summary>
        ThreadSafeList<IStateTreeSpace> ChildSpaces = new ThreadSafeList<IStateTreeSpace>();
        ThreadSafeList<IStateTreeObject> StateObjects = new ThreadSafeList<IStateTreeObject>();
        ThreadSafeList<IStateTreeMatrix> StateMatrixList = new ThreadSafeList<IStateTreeMatrix>();
        ThreadSafeList<IStateTreeLog> StateLogList = new ThreadSafeList<IStateTreeLog>();

        /// <summary>
        /// Chooses which list GetEnumerator walks. It starts as NodeNamespace and is changed only
        /// through SetEnumeratorType.
        /// </summary>
        StateTreeNodeType nodeEnumeratorType = StateTreeNodeType.NodeNamespace;

        #region ctor
        public StateTreeSpace(string name)
        {
            this.id = name;
        }
        /// <summary>
        /// The parent is what the ID setter asks for duplicates and what Path climbs through.
        /// </summary>
        public StateTreeSpace(string name, IStateTreeSpace parent)
        {
            this.Parent = parent;
            this.id = name;
        }
        #endregion

        #region IStateTreeElement Impl

        public string ID
        {
            get
            {
                return this.id;
            }
            set
            {
                // An empty or null name is ignored silently, with no rename event.
                if (string.IsNullOrEmpty(value)) return;
                // If the parent is not an IStateTreeFinder (for example a root with no parent),
                // the duplicate check is skipped. Otherwise the rename is refused when the parent
                // already has a namespace with that name.
                IStateTreeFinder parentFinder = Parent as IStateTreeFinder;
                if (parentFinder != null && parentFinder.Find(value, StateTreeNodeType.NodeNamespace) != null) return;

                string oldName = this.id;
                this.id = value;
                // Handlers receive the previous name, and the node already carries the new one.
                OnRename(oldName, this);
            }
        }

        public string Path
        {
            get
            {
                // Only ancestor IDs are collected, not this node's own ID, and they are joined
                // with a backslash. Example: a node under space "b", which sits under root "a",
                // gets "a\b". A root space gets an empty string.
                IStateTreeNode currParent = ParentNode;
                List<string> space = new List<string>();
                while (currParent != null)
                {
                    space.Insert(0, currParent.ID);
                    currParent = currParent.ParentNode;
                }
                if (space.Count > 0)
                    return string.Join("\\", space.ToArray());
                return string.Empty;
            }
        }

        public StateTreeNodeType NodeType
        {
            get
            {
                return StateTreeNodeType.NodeNamespace;
            }
        }
        #endregion

        #region IStateTreeNode Impl
        public IStateTreeNode ParentNode
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }

        }

        #endregion

        #region IStateTreeParent Impl
        /// <summary>
        /// Idempotent. An existing child with that name is returned without raising OnCreate, and
        /// an empty name returns null. The other Create methods follow the same pattern for their
        /// own kinds.
        /// </summary>
        public IStateTreeSpace CreateSpace(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            IStateTreeSpace space = FindSpace(name);
            if (space != null)
                return space;

            // Passing this as the parent lets the new child compute its Path and run rename checks
            // against this space.
            IStateTreeSpace stateNamespace = new StateTreeSpace(name, this);
            this.ChildSpaces.Add(stateNamespace);
            OnCreate(stateNamespace);
            return stateNamespace;
        }

        public IStateTreeObject CreateObject(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            IStateTreeObject stateObj = FindStateObject(name);
            if (stateObj != null)
                return stateObj;

            IStateTreeObject stateObject = new StateTreeObject(name, this);
            this.StateObjects.Add(stateObject);
            OnCreate(stateObject);
            return stateObject;
        }

        public IStateTreeMatrix CreateMatrix(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            IStateTreeMatrix stateMatrix = FindStateMatrix(name);
            if (stateMatrix != null)
                return stateMatrix;

            IStateTreeMatrix treeMatrix = new StateTreeMatrix(name, this);
            this.StateMatrixList.Add(treeMatrix);
            OnCreate(treeMatrix);
            return treeMatrix;
        }

        public IStateTreeLog CreateLog(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            IStateTreeLog stateLog = FindStateLog(name);
            if (stateLog != null)
                return stateLog;

            IStateTreeLog treeLog = new StateTreeLog(name, this);
            this.StateLogList.Add(treeLog);
            OnCreate(treeLog);
            return treeLog;
        }
        #endregion

        #region IStateTreeFinder Impl
        /// <summary>
        /// Resolves a '/' path relative to this space. A single segment is looked up in the list
        /// for nodeType. Longer paths descend through a child namespace, except that a two-segment
        /// NodeValue path goes through a child object. Example: "a/b" with NodeObject calls
        /// FindSpace("a"), then that space's Find("b"), which returns its object "b".
        /// </summary>
        public IStateTreeNode Find(string path, StateTreeNodeType nodeType)
        {
            PathManager pathManager = new PathManager(path);
            // Empty paths and paths made only of slashes produce no segments and resolve to
            // nothing.
            if (pathManager.DeepItemsCount == 0) return null;

            if (pathManager.DeepItemsCount == 1)
            {
                switch (nodeType)
                {
                    case StateTreeNodeType.NodeNamespace:
                        return FindSpace(pathManager.CurrentItem);
                    case StateTreeNodeType.NodeObject:
                        return FindStateObject(pathManager.CurrentItem);
                    case StateTreeNodeType.NodeMatrix:
                        return FindStateMatrix(pathManager.CurrentItem);
                    case StateTreeNodeType.NodeLog:
                        return FindStateLog(pathManager.CurrentItem);
                    default:
                        // A single segment with NodeValue lands here, because values live in
                        // objects, not directly in a space.
                        return null;
                }
            }
            else if (pathManager.DeepItemsCount == 2)
            {
                // With exactly two segments, the first one names a namespace for container kinds,
                // or an object for NodeValue. Example: "obj/key" with NodeValue returns key "key"
                // from object "obj".
                switch (nodeType)
                {
                    case StateTreeNodeType.NodeNamespace:
                    case StateTreeNodeType.NodeObject:
                    case StateTreeNodeType.NodeMatrix:
                    case StateTreeNodeType.NodeLog:
                        IStateTreeSpace space = FindSpace(pathManager.CurrentItem);
                        if (space == null)
                            return null;
                        return space.Find(pathManager.LastPath, nodeType);
                    case StateTreeNodeType.NodeValue:
                        IStateTreeObject stateObject = FindStateObject(pathManager.CurrentItem);
                        if (stateObject == null)
                            return null;
                        return stateObject.Find(pathManager.LastPath, nodeType);
                    default:
                        return null;
                }
            }
            else
            {
                // Three or more segments always descend into a child namespace and recurse with
                // the remaining path. Example: "a/b/c" becomes FindSpace("a").Find("b/c").
                IStateTreeSpace space = FindSpace(pathManager.CurrentItem);
                if (space == null)
                    return null;
                return space.Find(pathManager.LastPath, nodeType);
            }
        }
        #endregion

        #region Delete Função Genérica
        /// <summary>
        /// Removes a child namespace by exact name and does nothing if it is absent. The removed
        /// node keeps its own children.
        /// </summary>
        public void DeleteNode(string name)
        {
            IStateTreeSpace stateTreeNode = FindSpace(name);
            if (stateTreeNode == null)
                return;

            this.ChildSpaces.Remove(stateTreeNode);
            // OnDelete runs before the parent link is cleared, so handlers still see the node
            // attached and its Path intact.
            OnDelete(stateTreeNode);
            stateTreeNode.ParentNode = null;
        }

        public void DeleteObject(string name)
        {
            IStateTreeObject stateObject = FindStateObject(name);
            if (stateObject == null)
                return;

            this.StateObjects.Remove(stateObject);
            OnDelete(stateObject);
            stateObject.ParentNode = null;
        }

        public void DeleteMatrix(string name)
        {
            IStateTreeMatrix matrix = FindStateMatrix(name);
            if (matrix == null)
                return;

            this.StateMatrixList.Remove(matrix);
            OnDelete(matrix);
            matrix.ParentNode = null;
        }

        public void DeleteLog(string name)
        {
            IStateTreeLog logMatrix = FindStateLog(name);
            if (logMatrix == null)
                return;

            this.StateLogList.Remove(logMatrix);
            OnDelete(logMatrix);
            logMatrix.ParentNode = null;
        }
        #endregion

        /// <summary>
        /// Returns child namespaces when the type is NodeNamespace. Any other type, including
        /// NodeMatrix and NodeLog, enumerates the object list.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (nodeEnumeratorType == StateTreeNodeType.NodeNamespace)
                return ChildSpaces.GetEnumerator();
            else
                return StateObjects.GetEnumerator();

        }

        /// <summary>
        /// NodeValue and unknown types fall back to NodeNamespace, because a space holds no values
        /// directly.
        /// </summary>
        public void SetEnumeratorType(StateTreeNodeType nodeType)
        {
            switch (nodeType)
            {
                case StateTreeNodeType.NodeNamespace:
                case StateTreeNodeType.NodeObject:
                case StateTreeNodeType.NodeMatrix:
                case StateTreeNodeType.NodeLog:
                    this.nodeEnumeratorType = nodeType;
                    break;

                case StateTreeNodeType.NodeValue:
                default:
                    this.nodeEnumeratorType = StateTreeNodeType.NodeNamespace;
                    break;
            }
        }

        #region Private Functions

        /// <summary>
        /// Exact, case-sensitive string comparison. Returns the first match, or null.
        /// </summary>
        IStateTreeSpace FindSpace(string name)
        {
            return ChildSpaces.Find(space => space.ID == name);
        }

        IStateTreeObject FindStateObject(string name)
        {
            return StateObjects.Find(stateObject => stateObject.ID == name);
        }

        IStateTreeMatrix FindStateMatrix(string name)
        {
            return StateMatrixList.Find(stateMatrix => stateMatrix.ID == name);
        }

        IStateTreeLog FindStateLog(string name)
        {
            return StateLogList.Find(stateLog => stateLog.ID == name);
        }

        /// <summary>
        /// Returns a new list in the order spaces, objects, matrices, logs. Entries whose
        /// ParentNode no longer points to this instance are left out.
        /// </summary>
        public List<IStateTreeNode> GetChildren()
        {
            List<IStateTreeNode> stateTreeNodeList = new List<IStateTreeNode>();
            stateTreeNodeList.AddRange(ChildSpaces.Where(x => x.ParentNode == this).ToList());
            stateTreeNodeList.AddRange(StateObjects.Where(x => x.ParentNode == this).ToList());
            stateTreeNodeList.AddRange(StateMatrixList.Where(x => x.ParentNode == this).ToList());
            stateTreeNodeList.AddRange(StateLogList.Where(x => x.ParentNode == this).ToList());
            return stateTreeNodeList;
        }

        #endregion
    }

    /// <summary>
    /// Object node. It holds a flat list of keyed values and is the level where NodeValue lookups
    /// end.
    /// </summary>
    public class StateTreeObject : StateTreeChange, IStateTreeObject
    {
        IStateTreeNode Parent;
        string id = string.Empty;
        ThreadSafeList<IStateTreeValue> TreeValues = new ThreadSafeList<IStateTreeValue>();

        #region ctor
        public StateTreeObject(string name)
        {
            id = name;
        }

        public StateTreeObject(string name, IStateTreeSpace parent)
        {
            id = name;
            Parent = parent;
        }
        #endregion

        #region IStateTreeElement Impl
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                // The cast requires Parent to be set and to implement IStateTreeFinder. A
                // single-segment Find on a parent space looks only among that space's objects.
                IStateTreeFinder stateTreeNode = (IStateTreeFinder)Parent;
                if (stateTreeNode.Find(value, StateTreeNodeType.NodeObject) != null) return;
                if (string.IsNullOrEmpty(value)) return;

                string oldName = id;
                id = value;
                OnRename(oldName, this);
            }

        }

        public string Path
        {
            get
            {
                IStateTreeNode currParent = ParentNode;
                List<string> space = new List<string>();
                while (currParent != null)
                {
                    space.Insert(0, currParent.ID);
                    currParent = currParent.ParentNode;
                }
                if (space.Count > 0)
                    return string.Join("\\", space.ToArray());

                return string.Empty;
            }
        }

        public StateTreeNodeType NodeType
        {
            get
            {
                return StateTreeNodeType.NodeObject;
            }
        }
        #endregion

        #region IStateTreeNode Impl
        public IStateTreeNode ParentNode
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }
        #endregion

        #region IStateTreeParent Impl
        /// <summary>
        /// The type is applied only to a newly created value. An existing key is returned with its
        /// current ValueType unchanged and no event.
        /// </summary>
        public IStateTreeValue CreateProperty(string name, StateTreeVariableType variableType)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            IStateTreeValue treeKey = FindTreeValue(name);
            if (treeKey != null)
                return treeKey;

            IStateTreeValue stateProperty = new StateTreeValue(name, this);
            stateProperty.ValueType = variableType;
            TreeValues.Add(stateProperty);
            OnCreate(stateProperty);
            return stateProperty;
        }
        #endregion

        #region IStateTreeFinder Impl
        /// <summary>
        /// Objects contain only values, so container kinds return null. Only the first segment of
        /// the path is used as the key.
        /// </summary>
        public IStateTreeNode Find(string path, StateTreeNodeType nodeType)
        {
            switch (nodeType)
            {
                case StateTreeNodeType.NodeNamespace:
                case StateTreeNodeType.NodeObject:
                case StateTreeNodeType.NodeMatrix:
                case StateTreeNodeType.NodeLog:
                    return null;

                case StateTreeNodeType.NodeValue:
                default:
                    PathManager pathManager = new PathManager(path);
                    if (pathManager.DeepItemsCount == 0) return null;
                    return FindTreeValue(pathManager.CurrentItem);
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Key and ID both return the same field, so this lookup and the ID-based one in
        /// DeleteProperty match the same entries.
        /// </summary>
        IStateTreeValue FindTreeValue(string name)
        {
            return TreeValues.Find(treeValue => treeValue.Key == name);
        }

        /// <summary>
        /// Remove uma Property/Key/Value deste StateObject
        /// </summary>
        /// <param name="name">Nome ou Chave</param>
        public void DeleteProperty(string name)
        {
            IStateTreeValue stateProperty = TreeValues.Find(treeValue => treeValue.ID == name);
            if (stateProperty == null)
                return;
            // The value is removed and OnDelete is raised before the parent link is cleared, as in
            // the space's delete methods.
            TreeValues.Remove(stateProperty);
            OnDelete(stateProperty);
            stateProperty.ParentNode = null;
        }
        #endregion

        /// <summary>
        /// Enumerates the IStateTreeValue entries in insertion order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return TreeValues.GetEnumerator();
        }
    }

    /// <summary>
    /// Leaf node pairing a key (also its ID) with an object value. It is used both as an object
    /// property and as a single matrix cell.
    /// </summary>
    public class StateTreeValue : StateTreeChange, IStateTreeValue, IStateTreeNode, IStateTreeChange, IStateTreeParent
    {
        string treeKey;
        object treeValue;
        IStateTreeNode Parent;

        public StateTreeValue(string keyName, IStateTreeNode parent)
        {
            treeKey = keyName;
            this.Parent = parent;
        }

        /// <summary>
        /// Setting the value through the constructor raises no OnValueChanged.
        /// </summary>
        public StateTreeValue(string keyName, object value, IStateTreeNode parent)
        {
            this.treeKey = keyName;
            this.treeValue = value;
            this.Parent = parent;
        }

        #region IStateTreeNode Impl
        public IStateTreeNode ParentNode
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }
        #endregion

        #region IStateTreeElement Impl
        public string ID
        {
            get
            {
                return treeKey;
            }
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                // Duplicate keys are checked through the parent's Find with NodeValue. The cast
                // requires Parent to be set and to implement IStateTreeFinder.
                IStateTreeFinder stateTreeNode = (IStateTreeFinder)Parent;
                if (stateTreeNode.Find(value, StateTreeNodeType.NodeValue) != null) return;

                string oldName = treeKey;
                treeKey = value;
                OnRename(oldName, this);
            }
        }

        public string Path
        {
            get
            {
                IStateTreeNode currParent = ParentNode;
                List<string> space = new List<string>();
                while (currParent != null)
                {
                    space.Insert(0, currParent.ID);
                    currParent = currParent.ParentNode;
                }
                if (space.Count > 0)
                    return string.Join("\\", space.ToArray());

                return string.Empty;
            }
        }

        public StateTreeNodeType NodeType
        {
            get
            {
                return StateTreeNodeType.NodeValue;
            }
        }
        #endregion

        #region IStateTreeProperty Impl
        public string Key
        {
            get
            {
                return treeKey;
            }
        }
        public object Value
        {
            get
            {
                return treeValue;
            }
            // OnValueChanged fires only when the stored reference changes. The != is a reference
            // comparison on object, so assigning a freshly boxed number always fires, even if the
            // number is equal.
            set
            {
                object oldValue = treeValue;
                treeValue = value;
                if (oldValue != treeValue)
                    OnValueChanged(oldValue, this);
            }
        }

        /// <summary>
        /// Free-form slot. Matrix cells store their column name here.
        /// </summary>
        public object Tag
        {
            get;
            set;
        }

        public StateTreeVariableType ValueType
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Replaces the value without raising OnValueChanged. The matrix row update uses it so that
        /// only one matrix-level event is raised.
        /// </summary>
        public void UpdateValueSoftly(object value)
        {
            treeValue = value;
        }
    }

    /// <summary>
    /// Table of named, typed columns. Each column keeps its own list of row-keyed values, and
    /// structural changes are announced through OnObjectChanged while ChangeEventType holds what
    /// happened.
    /// </summary>
    public class StateTreeMatrix : StateTreeChange, IStateTreeMatrix
    {
        protected class Column
        {
            public string Name;
            public StateTreeVariableType ColumnType;
            /// <summary>
            /// Cells of this column, one per row key, in insertion order. A row exists only in the
            /// columns that were given a value for it.
            /// </summary>
            public List<IStateTreeValue> Values = new List<IStateTreeValue>();

            public Column()
            { }

            public Column(string name, StateTreeVariableType columnType)
            {
                Name = name;
                ColumnType = columnType;
            }
        }

        protected IStateTreeNode Parent;
        /// <summary>
        /// Set just before OnObjectChanged so handlers can read it through ChangeEventType.
        /// </summary>
        protected MatrixChangeEventType changeEventType;

        protected Column FindColumn(string name)
        {
            return ColumnsList.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// Returns null for an index past the end instead of throwing.
        /// </summary>
        protected Column GetColumn(int colIndex)
        {
            if (colIndex >= ColumnsList.Count)
                return null;
            return ColumnsList[colIndex];
        }

        /// <summary>
        /// Matches the row by key with exact string comparison. Returns the first match, or null.
        /// </summary>
        protected IStateTreeValue FindValue(Column column, string row)
        {
            return column.Values.FirstOrDefault(x => x.Key == row);
        }

        protected string id = string.Empty;
        protected ThreadSafeList<Column> ColumnsList = new ThreadSafeList<Column>();

        #region ctor
        public StateTreeMatrix(string name)
        {
            this.id = name;
        }

        public StateTreeMatrix(string name, IStateTreeSpace parent)
        {
            this.id = name;
            this.Parent = parent;
        }
        #endregion

        #region IStateTreeElement Impl
        public virtual string ID
        {
            get
            {
                return id;
            }
            set
            {
                IStateTreeFinder stateTreeNode = (IStateTreeFinder)Parent;
                if (stateTreeNode.Find(value, StateTreeNodeType.NodeMatrix) != null) return;
                if (string.IsNullOrEmpty(value)) return;

                string oldName = id;
                id = value;
                OnRename(oldName, this);
            }

        }

        public virtual string Path
        {
            get
            {
                IStateTreeNode currParent = ParentNode;
                List<string> space = new List<string>();
                while (currParent != null)
                {
                    space.Insert(0, currParent.ID);
                    currParent = currParent.ParentNode;
                }
                if (space.Count > 0)
                    return string.Join("\\", space.ToArray());

                return string.Empty;
            }
        }

        public virtual StateTreeNodeType NodeType
        {
            get
            {
                return StateTreeNodeType.NodeMatrix;
            }
        }
        #endregion

        #region IStateTreeNode Impl
        public virtual IStateTreeNode ParentNode
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }
        #endregion

        #region IStateTreeFinder
        public virtual IStateTreeNode Find(string path, StateTreeNodeType nodeType)
        {
            switch (nodeType)
            {
                case StateTreeNodeType.NodeNamespace:
                case StateTreeNodeType.NodeObject:
                case StateTreeNodeType.NodeMatrix:
                case StateTreeNodeType.NodeLog:
                    return null;

                case StateTreeNodeType.NodeValue:
                default:
                    PathManager pathManager = new PathManager(path);
                    if (pathManager.DeepItemsCount == 0) return null;
                    return null;
            }
        }
        #endregion

        #region IStateTreeMatrix Impl
        public virtual object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Apenas para leitura, por troca de dados
        /// </summary>
        public virtual IEnumerable Columns
        {
            get
            {
                // A fresh snapshot of (name, type) pairs in column order. Changing it does not
                // affect the matrix.
                List<KeyValuePair<string, StateTreeVariableType>> cols = new List<KeyValuePair<string, StateTreeVariableType>>();
                foreach (Column column in ColumnsList)
                {
                    cols.Add(new KeyValuePair<string, StateTreeVariableType>(column.Name, column.ColumnType));
                }
                return cols;
            }
        }

        /// <summary>
        /// Apenas para leitura, por troca de dados
        /// </summary>
        public virtual IEnumerable Keys
        {
            get
            {
                // Row keys come from the first column only, so rows that have no value in column 0
                // are not listed.
                List<string> keys = new List<string>();
                if (ColumnsList.Count == 0)
                    return keys;
                if (ColumnsList[0].Values.Count == 0)
                    return keys;
                foreach (IStateTreeValue value in ColumnsList[0].Values)
                {
                    keys.Add(value.ID);
                }
                return keys;
            }
        }

        /// <summary>
        /// Apenas para leitura, por troca de dados
        /// </summary>
        public virtual Dictionary<string, List<IStateTreeValue>> MatrixValues
        {
            get
            {
                // Groups cells by row key across columns, in column order. Example: columns A and
                // B with rows r1 in both and r2 only in B give r1 → [A cell, B cell] and r2 → [B
                // cell].
                Dictionary<string, List<IStateTreeValue>> rows = new Dictionary<string, List<IStateTreeValue>>();
                if (ColumnsList.Count == 0)
                    return rows;
                foreach (Column col in ColumnsList)
                {
                    if (col.Values.Count == 0)
                        continue;
                    foreach (IStateTreeValue value in col.Values)
                    {
                        if(!rows.ContainsKey(value.Key))
                            rows.Add(value.Key, new List<IStateTreeValue>());
                        rows[value.Key].Add(value);
                    }
                }
                return rows;
            }
        }

        /// <summary>
        /// A name that already exists is ignored with no event. Otherwise one CreateColumn event is
        /// raised.
        /// </summary>
        public virtual void AddColumn(string name, StateTreeVariableType columnType)
        {
            Column column = FindColumn(name);
            if (column != null)
                return;
            column = new Column(name, columnType);
            ColumnsList.Add(column);
            // The type is set, handlers run, and then the type goes back to None, so it is only
            // meaningful during the event.
            changeEventType = MatrixChangeEventType.CreateColumn;
            OnObjectChanged(this);
            ResetChangeEvent();
        }

        /// <summary>
        /// Writes one cell and creates it if the row is new. Returns false only when the column
        /// does not exist. No matrix-level event is raised; only the cell's own OnValueChanged can
        /// fire.
        /// </summary>
        public virtual bool SetValue(string col, string row, object value)
        {
            Column column = FindColumn(col);
            if (column == null)
                return false;
            IStateTreeValue treeVal = FindValue(column, row);
            if (treeVal == null)
            {
                treeVal = new StateTreeValue(row, this);
                column.Values.Add(treeVal);
            }
            // Tag, Value and ValueType are set on every write, so a reused cell takes the column's
            // current type.
            treeVal.Tag = col;
            treeVal.Value = value;
            treeVal.ValueType = column.ColumnType;
            return true;
        }

        /// <summary>
        /// Writes a whole row. Only columns that have a matching key in values are touched, and
        /// extra keys are ignored. One OnObjectChanged is raised at the end, whatever happened.
        /// </summary>
        public virtual bool SetValue(string row, Dictionary<string, object> values)
        {
            for (int i = 0; i < ColumnsList.Count; i++)
            {
                Column col = ColumnsList[i];
                if (values.ContainsKey(col.Name))
                {
                    IStateTreeValue value = FindValue(col, row);
                    if(value == null)
                    {
                        // New cells get their value through the constructor and no ValueType is
                        // assigned. changeEventType ends up describing the last column processed.
                        value = new StateTreeValue(row, values[col.Name], this);
                        value.Tag = col.Name;
                        col.Values.Add(value);
                        changeEventType = MatrixChangeEventType.InsertRow;
                    }
                    else
                    {
                        ((StateTreeValue)value).UpdateValueSoftly(values[col.Name]);
                        changeEventType = MatrixChangeEventType.UpdateRow;
                    }
                }
            }
            // Handlers find the written row key in Tag while the event runs.
            this.Tag = row;
            OnObjectChanged(this);
            return false;
        }

        /// <summary>
        /// Returns null both for an unknown column or row and for a cell whose stored value is
        /// null.
        /// </summary>
        public virtual object GetValue(string col, string row)
        {
            Column column = FindColumn(col);
            if (column == null)
                return null;
            IStateTreeValue treeVal = FindValue(column, row);
            if (treeVal == null)
                return null;
            return treeVal.Value;
        }

        /// <summary>
        /// Returns StateTreeVariableType.None for an unknown column.
        /// </summary>
        public virtual StateTreeVariableType GetColumnType(string col)
        {
            Column column = FindColumn(col);
            if (column == null)
                return StateTreeVariableType.None;
            return column.ColumnType;
        }

        /// <summary>
        /// Looks only in the first column, the same column Keys reads.
        /// </summary>
        public virtual bool KeyExists(string key)
        {
            if (ColumnsList.Count == 0)
                return false;
            Column column = ColumnsList[0];
            IStateTreeValue value = FindValue(column, key);
            return value != null;
        }

        /// <summary>
        /// Removes the key from every column and raises RemoveRow even if no cell matched.
        /// </summary>
        public virtual void DeleteRow(string key)
        {
            foreach (Column col in ColumnsList)
            {
                col.Values.RemoveAll(treeVal => treeVal.ID == key);
            }
            changeEventType = MatrixChangeEventType.RemoveRow;
            OnObjectChanged(this);
            ResetChangeEvent();
        }

        /// <summary>
        /// Keeps the columns and their types and empties every column's cells.
        /// </summary>
        public virtual void ClearRows()
        {
            foreach (Column col in ColumnsList)
            {
                col.Values.Clear();
            }
            changeEventType = MatrixChangeEventType.ClearValues;
            OnObjectChanged(this);
            ResetChangeEvent();
        }

        /// <summary>
        /// Drops the columns along with their cells. Afterwards Keys and MatrixValues are empty and
        /// SetValue has no columns to write.
        /// </summary>
        public virtual void ClearAll()
        {
            ColumnsList.Clear();
            changeEventType = MatrixChangeEventType.RemoveColumns;
            OnObjectChanged(this);
            ResetChangeEvent();
        }
        #endregion

        #region IStateTreeMatrixChange
        public virtual MatrixChangeEventType ChangeEventType
        {
            get
            {
                return this.changeEventType;
            }
        }
        #endregion

        /// <summary>
        /// Called after each event that uses it, so a later handler does not see a stale type.
        /// </summary>
        private void ResetChangeEvent()
        {
            changeEventType = MatrixChangeEventType.None;
        }
    }

    /// <summary>
    /// Matrix whose rows are stamped with a creation time and passed on only through the change
    /// event. No rows are kept afterwards.
    /// </summary>
    public class StateTreeLog : StateTreeMatrix, IStateTreeLog
    {
        /// <summary>
        /// Name of the column that receives DateTime.Now.Ticks as a long on each write.
        /// </summary>
        string creationTimeColumn = "creation_time_ticks";

        #region ctor
        public StateTreeLog(string name) : base(name)
        {
        }

        public StateTreeLog(string name, IStateTreeSpace parent) : base(name, parent)
        {
        }
        #endregion

        #region IStateTreeElement Impl
        public override string ID
        {
            get
            {
                return id;
            }
            set
            {
                IStateTreeFinder stateTreeNode = (IStateTreeFinder)Parent;
                if (stateTreeNode.Find(value, StateTreeNodeType.NodeLog) != null) return;
                if (string.IsNullOrEmpty(value)) return;

                string oldName = id;
                id = value;
                OnRename(oldName, this);
            }

        }

        public override StateTreeNodeType NodeType
        {
            get
            {
                return StateTreeNodeType.NodeLog;
            }
        }
        #endregion

        #region IStateTreeMatrix Impl

        // não verifica se col exite, método não utilizado neste tipo de estrutura
        public override bool SetValue(string col, string row, object value)
        {
            return false;
        }

        public override bool SetValue(string row, Dictionary<string, object> values)
        {
            // This adds to the caller's dictionary. Dictionary.Add throws if the caller already
            // supplied this key.
            values.Add(creationTimeColumn, DateTime.Now.Ticks);
            bool rValue = base.SetValue(row, values);
            // The row exists only while the base method raises OnObjectChanged. Afterwards every
            // column is emptied, so Keys, MatrixValues and GetValue report nothing between writes.
            foreach (Column col in ColumnsList)
            {
                col.Values.Clear();
            }
            return rValue;
        }

        public override void AddColumn(string name, StateTreeVariableType columnType)
        {
            // On the first call the creation-time column is added before the requested one, so it
            // becomes column 0 and two CreateColumn events are raised.
            Column column = FindColumn(creationTimeColumn);
            if(column == null)
                base.AddColumn(creationTimeColumn, StateTreeVariableType.Long);

            base.AddColumn(name, columnType);
        }
        #endregion
    }

    /// <summary>
    /// Splits a '/' path into non-empty segments so each Find can take the head and pass on the
    /// tail.
    /// </summary>
    public class PathManager
    {
        List<string> PathItems = new List<string>();

        public PathManager(string path)
        {
            PathItems = SplitPathItems(path);
        }

        public string CurrentItem
        {
            get
            {
                // An empty path gives an empty CurrentItem and a DeepItemsCount of 0, which the
                // Find methods treat as not found.
                if (PathItems.Count == 0) return string.Empty;
                return PathItems[0];
            }
        }

        public int DeepItemsCount
        {
            get
            {
                return PathItems.Count;
            }
        }

        public string LastPath
        {
            get
            {
                // Joins the remaining segments with '/'. Example: "/a//b/c/" splits into [a, b,
                // c], so CurrentItem is "a" and LastPath is "b/c".
                if (PathItems.Count <= 1) return string.Empty;
                return string.Join("/", PathItems.GetRange(1, (PathItems.Count - 1)).ToArray());
            }
        }

        List<string> SplitPathItems(string path)
        {
            List<string> rValue = new List<string>();

            // path must not be null, because Split would throw. Empty segments from doubled,
            // leading or trailing slashes are dropped.
            string[] paths = path.Split(new char[] { '/' });
            foreach (string p in paths)
            {
                if (string.IsNullOrEmpty(p))
                    continue;
                rValue.Add(p);
            }
            return rValue;
        }
    }

    /// <summary>
    /// Static-only converter. The private constructor prevents instances.
    /// </summary>
    public class TimeConverter
    {
        /// <summary>
        /// Reference point whose tick count separates the two scales.
        /// </summary>
        static DateTime startDate = new DateTime(1601, 1, 1);
        private TimeConverter() { }

        public static long FromTicksToFileTimeTicks(long ticks)
        {
            // Subtracts the reference date's DateTime ticks. Example: startDate.Ticks maps to 0,
            // and one tick later maps to 1.
            return ticks - startDate.Ticks;
        }

        public static long FromFileTimeTicksToTicks(long ticks)
        {
            // Inverse of FromTicksToFileTimeTicks. Adding the same offset back restores DateTime
            // ticks.
            return ticks + startDate.Ticks;
        }
    }
    #endregion

    #region StateTreeExtensions
    public static class StateTreeHelper
    {
        public static bool IsEnable
        {
            get
            {
                // True when either of the two extender classes reports itself enabled, and false
                // only when both are off.
                return StateTree.SaymonSpace.SaymonStateTreeExtender.IsSaymonEnable || StateTree.WMISpace.WmiStateTreeExtender.IsWmiEnable;
            }
        }
    }
    #endregion
}
#endregion
