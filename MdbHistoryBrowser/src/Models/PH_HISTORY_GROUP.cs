/*
 * Folds PH_HISTORY rows into one group record, keyed by name in PhItems. The constructor takes the
 * GroupID from its first row and seeds PhItems by reflection with one field per column. It then
 * passes that row to Add, which also merges every later row. Add stores attribute rows under their
 * AttrVal_ID and property rows under their Name, and may rewrite the shared OP_Code entry as it
 * goes. RootNode builds a display tree from PhItems on demand. Name, Type and PhID cache lookups
 * into PhItems, while CheckStateInDB and LoadTitle query PH_History_Provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Solrovan.Helpers;
using Solrovan.Sys;
using ICSharpCode.TreeView;
using MdbHistoryBrowser.ViewModels;

namespace MdbHistoryBrowser.Models
{
    public class PH_HISTORY_GROUP
    {
        #region Fields

        private const string _addMethodProp = "PH_HISTORY_GROUP Add";
        private const string _changeStateMethod = "ChangeStateUpdateToMoveTrash";

        internal const string TypeProperty = "Type";

        public readonly int GroupID;
        
        /// <summary>
        /// Static, so the reflected property list is computed once and shared by every group.
        /// </summary>
        private static PropertyInfo[] _cachedPropInfo;

        /// <summary>
        /// Stays null until LoadRootNode runs; RootNode triggers that on first read.
        /// </summary>
        private PhItemTreeNode _rootNode;

        /// <summary>
        /// Return Name element from PhItems
        /// </summary>
        private string _name;
        /// <summary>
        /// Return Type element from PhItems
        /// </summary>
        private string _type;
        /// <summary>
        /// Chached value;
        /// </summary>
        private int _phID;
        /// <summary>
        /// Fields tell about PI document.
        /// </summary>
        private static readonly string[] _keyOrder = { "PH_ID", "OP_Code", "ModifyDate", "HostName",
			"UserName","Type", "Name" };

        #endregion

        #region Public methods and propeties

        /// <summary>
        /// Holds fields keyed by PH_HISTORY property name, properties keyed by row Name, and
        /// attributes keyed by AttrVal_ID text. LoadRootNode sorts entries into tree groups by
        /// their PhType.
        /// </summary>
        public Dictionary<string, PhHistoryItem> PhItems { get; private set; }


        public PH_HISTORY_GROUP(PH_HISTORY item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("PH_HISTORY can not be a null or empty");
            }

            // The dictionary is sized for the reflected fields; rows added later grow it.
            int length = CachedPropInfo.Length;
            this.PhItems = new Dictionary<string, PhHistoryItem>(length);
            
            for (int i = 0; i < length; i++)
            {
                PropertyInfo item_0 = CachedPropInfo[i];

                PhHistoryField atrib =  new PhHistoryField(item_0.Name, item_0.GetValue(item, null));
                
                this.PhItems.Add(item_0.Name, atrib);
            }
            // GroupID.Value throws InvalidOperationException when the row has no GroupID. Add runs
            // after the fields are seeded, so a row whose Name equals a field name replaces that
            // field entry and logs.
            GroupID = item.GroupID.Value;
            Add(item);
        }


        private static PropertyInfo[] CachedPropInfo
        {
            get
            {
                if (_cachedPropInfo == null)
                {
                    // These columns are not stored as fields. Name, Value and AttrVal_ID feed Add,
                    // and GroupID has its own member.
                    string[] skipedProperty = { "Name", "Value", "AttrVal_ID", "GroupID" };

                    // DeclaredOnly keeps base-class properties out of the field list.
                    _cachedPropInfo = typeof (PH_HISTORY)
                        .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                        .Where(o => !(skipedProperty.Contains(o.Name)))
                        .ToArray();
                }
                return _cachedPropInfo;
            }
        }


        /// <summary>
        /// Built once. Entries added to PhItems afterwards appear in the tree only if LoadRootNode
        /// is called again.
        /// </summary>
        public PhItemTreeNode RootNode
        {
            get
            {
                if (!(IsLoadedRootNode))
                {
                    this.LoadRootNode();
                }
                return this._rootNode;
            }
        }

        public bool IsLoadedRootNode
        {
            get
            {
                return !(_rootNode == null);
            }
        }

        /// <summary>
        /// Rebuilds the whole tree on each call. The root has a null item, and there is one group
        /// node per PhHistoryType in enum order. Each group node is headed by an item named after
        /// the enum description, and its children are the PhItems entries of that type.
        /// </summary>
        public void LoadRootNode()
        {
            //Корневой элемент должен быть обшим для всех эл
            this._rootNode = new PhItemTreeNode(null); //element => node

            foreach (PhHistoryType phType in Enum.GetValues(typeof(PhHistoryType)))
            {
                PhHistoryItem attr = null;
                string phName = phType.GetDescription();
                
                switch (phType)
                {
                    case PhHistoryType.Fields:
                        attr = new PhHistoryField(phName, null);
                        break;
                    case PhHistoryType.Properties:
                        attr = new PhHistoryProperties(phName, null);
                        break;
                    case PhHistoryType.Attributes:
                        attr = new PhHistoryAttribute(phName, null);
                        break;
                    
                }

                var groupNode = new PhItemTreeNode(attr);
                foreach (KeyValuePair<string, PhHistoryItem> onePair in PhItems.Where(o => (o.Value.PhType == phType)).ToArray())
                {
                    PhItemTreeNode whatAttrToUse;
                    if (phType == PhHistoryType.Attributes)
                    {
                        // Attribute entries can be folded under a shared attribute-name node. A
                        // null result means the entry went into an existing child, or was not a
                        // PhHistoryAttribute, so nothing new is added here.
                        whatAttrToUse = CreatePhAttributeTree(groupNode, onePair);
                        if (whatAttrToUse == null)
                        {
                            continue;
                        }
                    }
                    else
                    { 
                        whatAttrToUse = new PhItemTreeNode(onePair.Value); 
                    }
                    
                    groupNode.Children.Add(whatAttrToUse);
                }
                _rootNode.Children.Add(groupNode);
            }
        }

        /// <summary>
        /// Returns a plain node when the attribute has no AttributeItem. Otherwise it finds or
        /// creates the child of groupNode named after AttributeName and hangs a value leaf under
        /// it. Only a newly created parent is returned, and the lookup sees it only after the
        /// caller adds it to groupNode. Example: two entries with AttributeName "Color". The first
        /// returns a new "Color" node holding one leaf, and the second adds its leaf under it and
        /// returns null.
        /// </summary>
        private static PhItemTreeNode CreatePhAttributeTree(PhItemTreeNode groupNode, KeyValuePair<string, PhHistoryItem> onePair)
        {
            PhItemTreeNode newNode = null;
            var currentAttr = onePair.Value as PhHistoryAttribute;
            if (currentAttr == null)
            {
                return newNode;
            }

            AttributeItem attrItem = currentAttr.AttributeItem;
            if (attrItem == null)
            {
                return    newNode = new PhItemTreeNode(onePair.Value);
            }

            // SingleOrDefault throws if more than one child already carries this SystemName.
            var gettedNode = groupNode.Children
                .Cast<PhItemTreeNode>()
                .SingleOrDefault(o => o.Current.SystemName == attrItem.AttributeName);           
            if (gettedNode == null)
            {
                var createAttribute = new PhHistoryAttribute(attrItem.AttributeName, null);
                gettedNode = new PhItemTreeNode(createAttribute);
                newNode = gettedNode;
            }
            // The leaf is labelled with AttributeValsName and carries the entry's SystemValue.
            var attrVals = new PhHistoryAttribute(attrItem.AttributeValsName, onePair.Value.SystemValue);
            var wich = new PhItemTreeNode(attrVals);
            gettedNode.Children.Add(wich);
            return newNode;
        }

        /// <summary>
        /// Способ идентификации группы. Параметры неизменные в течении жизни группы.
        /// PhItems["Name"] i = PhItems["Type"]
        /// </summary>
        public string Name
        {
            // An empty or missing value is not cached, so each read repeats the lookup.
            get { return this.GetValue("Name", ref this._name); }
        }

        public string Type
        {
            get { return this.GetValue(TypeProperty, ref this._type); }

        }

        /// <summary>
        /// Reads the "PH_ID" entry and unboxes it as int, which throws InvalidCastException for any
        /// other boxed type. A missing entry yields 0, and 0 is never cached.
        /// </summary>
        public int PhID
        {
            get
            {
                if (_phID == 0)
                {
                    PhHistoryItem phIDAttr;
                    if (!(PhItems.TryGetValue("PH_ID", out phIDAttr)))
                    {
                        return this._phID;
                    }
                    _phID = (int)phIDAttr.SystemValue;
                }
                return _phID;
            }
        }

        /// <summary>
        /// Set by CheckStateInDB, and also through the out parameter of GetTitle in LoadTitle.
        /// </summary>
        public PhStateInDB StateInDB;

        /// <summary>
        /// Queries the provider only while the state is still NoCheked and PhID is known
        /// (non-zero).
        /// </summary>
        public void CheckStateInDB()
        {
            if (StateInDB != PhStateInDB.NoCheked)
            {
                return;
            }

            if (PhID == 0)
            {
                return;
            }

            StateInDB = PH_History_Provider.ExistsElem(PhID);
        }

        public bool TitleIsLoaded;

        /// <summary>
        /// The flag is set before the early exits, so the method runs its checks at most once even
        /// when it loads nothing. Groups that already have a Name entry or no PhID skip the query.
        /// A non-empty title is stored as the "Ph_Title" field.
        /// </summary>
        public void LoadTitle()
        {
            if (TitleIsLoaded)
            {
                return;
            }

            TitleIsLoaded = true;

            if (PhItems.ContainsKey("Name"))
            {
                return;
            }

            if (PhID == 0)
            {
                return;
            }
            string title = PH_History_Provider.GetTitle(PhID, out this.StateInDB);
            if (string.IsNullOrEmpty(title))
            {
                return;
            }
            this.PhItems["Ph_Title"] = new PhHistoryField("Ph_Title", title);            
        }


        #region Internal Correct Action

        /// <summary>
        /// Do this attribute correct section
        /// </summary>
        private bool _actionIsCorrect;

        /// <summary>
        /// Reconciles the group's OP_Code with the action of each incoming attribute. Example: the
        /// group OP_Code is attr_inserted and an attribute row arrives with attr_deleted; OP_Code's
        /// SystemValue becomes attrs_changed and the flag is set. When the opposite action is not
        /// seen, the flag stays false so later rows can still match. Any other group action sets
        /// the flag at once.
        /// </summary>
        private void CorrectAction(PhHistoryItem attr)
        {
            if (_actionIsCorrect)
            {
                return;
            }


            PhHistoryItem opCode;
            if (!(PhItems.TryGetValue("OP_Code", out opCode)))
            {
                return;
            }

            PH_HISTORY_ACTION oldAction = opCode.TryGetEnum<PH_HISTORY_ACTION>();
            PH_HISTORY_ACTION attrTryEnum = attr.TryGetEnum<PH_HISTORY_ACTION>();

            switch (oldAction)
            {
                case PH_HISTORY_ACTION.attr_inserted:
                    if (attrTryEnum != PH_HISTORY_ACTION.attr_deleted)
                    {
                        return;
                    }

                    _actionIsCorrect = true;
                    opCode.SystemValue = PH_HISTORY_ACTION.attrs_changed;
                    break;

                case PH_HISTORY_ACTION.attr_deleted:
                    if (attrTryEnum != PH_HISTORY_ACTION.attr_inserted)
                    {
                        return;
                    }

                    _actionIsCorrect = true;
                    opCode.SystemValue = PH_HISTORY_ACTION.attrs_changed;
                    break;
                default:
                    _actionIsCorrect = true; //do not need more compares
                    break;
            }
        }
        #endregion Internal Correct Action

        /// <param name="propertyName">Имя пропорти класса PH_HISTORY</param>
        /// <param name="name">Кеширующие значение</param>
        /// <returns>Результат возвращается из кеша</returns>
        private string GetValue(string propertyName, ref string name)
        {

            if (!(string.IsNullOrEmpty(name)))
            {
                return name;
            }

            PhHistoryItem type;

            //Обрабатывает ситуацию пустой строки.
            if (!(PhItems.TryGetValue(propertyName, out type)))
            {
                return name = null;
            }

            return name = type.ToString();
        }

        /// <summary>
        /// Add History Value to History item.
        /// </summary>
        /// <param name="item">Истрическое значение</param>
        public void Add(PH_HISTORY item)
        {
            if (item == null)
            {
                throw new ArgumentNullException();
            }

            // Attribute rows are keyed by AttrVal_ID text and all others by Name; a row with
            // neither is ignored.
            bool isAttr = item.AttrVal_ID != null;
            string keyAttr = isAttr ? item.AttrVal_ID.ToString() : item.Name;

            if (string.IsNullOrEmpty(keyAttr))
            {
                return;
            }

            PhHistoryItem value;

            if (isAttr)
            {
                // CorrectAction runs before the attribute is stored, so it compares against the
                // group's existing OP_Code.
                value = new PhHistoryAttribute(keyAttr, item.OP_Code);
                this.CorrectAction(value);
            }
            else
            {
                value = new PhHistoryProperties(keyAttr, item.Value);
                //For choose icon 
                this.ChangeStateUpdateToMoveTrash(value);
            }


            // On a duplicate key the newer row wins, and the old and new values are logged.
            if (this.PhItems.ContainsKey(keyAttr))
            {
                string log = string.Format("Can not add item with the same Key {0} \r\n" +
                                           "                      oldValue {1} \r\n" +
                                           "                      newValue {2}. \r\n" +
                                           "                      More information: PH ID = {3} GroupID = {4}",
                                           keyAttr, PhItems[keyAttr], item.Value, item.PH_ID,item.GroupID );
                DebugLog.DoDbgLog("MdbHistoryBrowser", _addMethodProp, log);

                this.PhItems[keyAttr] = value;
            }
            else
            {
                this.PhItems.Add(keyAttr, value);
            }
        }
        

        /// <summary>
        /// Acts only on a property named "Deleted" (case-insensitive) whose value parses to 1 while
        /// the group OP_Code is ph_created. It then changes OP_Code's display Value to the
        /// ph_deleted description, leaving its SystemValue alone. A non-string SystemValue fails
        /// the parse through the "as" cast and is logged. Example: "0" parses but returns silently.
        /// </summary>
        private void ChangeStateUpdateToMoveTrash(PhHistoryItem one)
        {
            if (!(String.Equals(one.SystemName, "Deleted", StringComparison.InvariantCultureIgnoreCase)))
            {
                return;
            }

            int val;
            if (!(Int32.TryParse(one.SystemValue as string, out val)))
            {
                string log = string.Format("Failed parsed property with Name = {0} = Value = {1}", "Deleted", one.SystemValue);
                DebugLog.DoDbgLog("MdbHistoryBrowser", _changeStateMethod, log);
                return;
            }
            if (val != 1)
            {
                return;
            }
            PhHistoryItem oldAction;
            if (!(PhItems.TryGetValue("OP_Code", out oldAction)))
            {
                string log = string.Format("Could not find record by Key = {0}",
                                           "OP_Code");
                DebugLog.DoDbgLog("MdbHistoryBrowser", _changeStateMethod, log);
                return;
            }

            PH_HISTORY_ACTION action = oldAction.TryGetEnum<PH_HISTORY_ACTION>();
            if (action != PH_HISTORY_ACTION.ph_created)
            {
                string log = string.Format("Could not change state from {0} to ph_deleted", action);
                DebugLog.DoDbgLog("MdbHistoryBrowser", _changeStateMethod, log);
                return;
            }
            oldAction.Value = PhHistoryItem.HistoryActionDescription[PH_HISTORY_ACTION.ph_deleted];
        }

        #endregion Public methods

        #region Common overrides

        /// <summary>
        /// Builds a fresh array on each call, so nothing is cached between calls. Each slot is
        /// filled through GetValue in _keyOrder order and joined with tabs. Missing keys stay null,
        /// and string.Join writes them as empty columns.
        /// </summary>
        public override string ToString()
        {
            int length = _keyOrder.Length;
            string[] lineOrder = new string[length];
            for (int i = 0; i < length; i++)
            {
                GetValue(_keyOrder[i], ref lineOrder[i]);
            }
            return string.Join("\t", lineOrder);
        }

        #endregion Common overrides
    }
}
