/*
 * Defines sequences of titration steps and stores them. A SequenceAction refers to a titration
 * action by id. It carries an offset in seconds or as a percentage, a begin or end element choice
 * and a command status. A TitrationActionSequence groups such steps with element and block media
 * types, two user attributes, a group and a priority. TitrationActionSequenceManager owns the list
 * of sequences and writes it as flat backslash-separated key paths under sequenceList. It writes
 * counts first, so that Load knows how many indexed entries to read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Solrovan.ManCamSystem.Objects
{
    /// <summary>
    /// One step of a sequence: only TitrationActionId is a public field, and the rest are
    /// properties over private fields. ExecuteElementType and CmdStatus start at their enums' zero
    /// values because their fields have no initializer.
    /// </summary>
    public class SequenceAction
    {
        /// <summary>
        /// Id of the TitrationAction this step runs; the manager stores it under the key Name, and
        /// ActionName is not stored at all.
        /// </summary>
        public string TitrationActionId = String.Empty;
        private int offsetValue = 0;
        /// <summary>
        /// True means OffsetValue counts seconds; false makes OffsetValueText append a percent
        /// sign.
        /// </summary>
        private bool isSecondsOffset = true;
        private ExecuteElementType executeElementType;
        private CommandStatus cmdStatus;
        private string actionName = String.Empty;

        public SequenceAction()
        {
        }

        public SequenceAction(string titrationActionId)
        {
            TitrationActionId = titrationActionId;
        }

        public string ActionName
        {
            get
            {
                return actionName;
            }
            set
            {
                actionName = value;
            }
        }

        public int OffsetValue
        {
            get
            {
                return offsetValue;
            }
            set
            {
                offsetValue = value;
            }
        }

        public string OffsetValueText
        {
            get
            {
                // Example: OffsetValue 15 with IsSecondsOffset true gives "15"; with false it
                // gives "15%".
                return String.Format("{0}{1}", offsetValue.ToString(), IsSecondsOffset ? "" : "%");
            }
        }
        public bool IsSecondsOffset
        {
            get
            {
                return isSecondsOffset;
            }
            set
            {
                isSecondsOffset = value;
            }
        }
        public ExecuteElementType ExecuteElementType
        {
            get
            {
                return executeElementType;
            }
            set
            {
                executeElementType = value;
            }
        }

        public CommandStatus CmdStatus
        {
            get
            {
                return cmdStatus;
            }
            set
            {
                cmdStatus = value;
            }
        }

        public string ExecuteElementTypeText
        {
            get
            {
                // Text comes from EnumNameUtils, which returns an empty string for any value other
                // than BeginElement and EndElement.
                return EnumNameUtils.GetExecuteElementTypeText(executeElementType);
            }
        }

        public string CommandStatusText
        {
            get
            {
                // Text comes from EnumNameUtils, which returns an empty string for any value other
                // than Execute and NotExecute.
                return EnumNameUtils.GetCommandStatusText(cmdStatus);
            }
        }
    }

    /// <summary>
    /// An ordered list of SequenceAction steps, stored together with the media types, user
    /// attributes, group and priority. Equality and hashing use these six values plus the number of
    /// steps, not the steps themselves.
    /// </summary>
    public class TitrationActionSequence
    {
        private MediaType elementMediaType;
        private BlockMediaType blockMediaType;
        private string elementUserAttribute = String.Empty;
        private string blockUserAttribute = String.Empty;
        private string group = String.Empty;
        private int priority = 0;

        /// <summary>
        /// The manager saves and loads these items by index, so the order of this list is the
        /// stored order.
        /// </summary>
        public List<SequenceAction> ActionSequence = new List<SequenceAction>();

        public TitrationActionSequence()
        {
        }

        public string ElementUserAttribute
        {
            get
            {
                return elementUserAttribute;
            }
            set
            {
                elementUserAttribute = value;
            }
        }
        public string BlockUserAttribute
        {
            get
            {
                return blockUserAttribute;
            }
            set
            {
                blockUserAttribute = value;
            }
        }

        public MediaType ElementMediaType
        {
            get
            {
                return elementMediaType;
            }
            set
            {
                elementMediaType = value;
            }
        }
        public BlockMediaType BlockMediaType
        {
            get
            {
                return blockMediaType;
            }
            set
            {
                blockMediaType = value;
            }
        }
        public string Group
        {
            get
            {
                return group;
            }
            set
            {
                group = value;
            }
        }
        public int Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        /// <summary>
        /// Names come through EnumNameUtils; an undefined or unknown value gives the "  ----  "
        /// placeholder.
        /// </summary>
        public string ElementMediaTypeName
        {
            get
            {
                return EnumNameUtils.GetElementMediaTypeText(ElementMediaType);
            }
        }

        public string BlockMediaTypeName
        {
            get
            {
                return EnumNameUtils.GetBlockMediaTypeText(BlockMediaType);
            }
        }

        /// <summary>
        /// Two distinct instances are compared by their GetHashCode results. Instances with the
        /// same attributes, group, priority and number of steps therefore compare equal even when
        /// their steps differ.
        /// </summary>
        static public bool operator ==(TitrationActionSequence item1, TitrationActionSequence item2)
        {
            if (Object.ReferenceEquals(item1, item2))
            {
                // They're the same object, or both null
                return (true);
            }
            if ((Object.ReferenceEquals(item1, null)) || (Object.ReferenceEquals(item2, null)))
            {
                // One is null, but not both
                return (false);
            }
            // Example: two sequences with Group "A", Priority 1, default types, empty attributes
            // and two steps each format the same string, hash alike and so are equal.
            return (item1.GetHashCode().Equals(item2.GetHashCode()));
        }

        static public bool operator !=(TitrationActionSequence item1, TitrationActionSequence item2)
        {
            return (!(item1 == item2));
        }

        /// <summary>
        /// After an exact type check this delegates to operator ==, so an instance of a derived
        /// type never equals a base instance here.
        /// </summary>
        public override bool Equals(System.Object obj)
        {
            if (Object.ReferenceEquals(this, obj))
            {
                return (true);
            }
            if (this.GetType() != obj.GetType())
            {
                return (false);
            }
            return (this == (TitrationActionSequence)obj);
        }

        /// <summary>
        /// Hashes a string such as "e_b_MT_MUSIC_COMMERCIALS_grp_3_2". Enum values format as their
        /// names, and only ActionSequence.Count stands in for the steps. The result changes
        /// whenever a property or the step count changes.
        /// </summary>
        public override int GetHashCode()
        {
            return String.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}",
                ElementUserAttribute, BlockUserAttribute,
                ElementMediaType, BlockMediaType,
                Group, Priority, ActionSequence.Count).GetHashCode();
        }

        /// <summary>
        /// True when all six attributes are at their defaults. The steps are not checked, so a
        /// sequence with steps but default attributes still counts as empty. ElementMediaType must
        /// equal MT_UNDEFINED, while BlockMediaType is compared with the enum's zero value.
        /// </summary>
        public bool IsEmpty()
        {
            return String.IsNullOrEmpty(ElementUserAttribute) &&
            String.IsNullOrEmpty(BlockUserAttribute) &&
            ElementMediaType == MediaType.MT_UNDEFINED &&
            BlockMediaType == default(BlockMediaType) &&
            String.IsNullOrEmpty(Group) &&
            Priority == 0;
        }
    }

    /// <summary>
    /// Owns the list of sequences and maps it to and from the container using key paths that are
    /// built as strings.
    /// </summary>
    public class TitrationActionSequenceManager
    {
        /// <summary>
        /// Path segments: a sequence's values are stored under sequenceList\sequence_i, and its
        /// steps under sequenceList\sequence_i\actionSequence_j.
        /// </summary>
        private string rootNodeName = "sequenceList";
        private string actionNodeName = "sequence";
        private string paramNodeName = "actionSequence";

        private List<TitrationActionSequence> sequenceList = new List<TitrationActionSequence>();

        public TitrationActionSequenceManager()
        {
        }

        /// <summary>
        /// The setter replaces the list wholesale; AddAction, RemoveAction, Load and Save then act
        /// on whatever list was assigned.
        /// </summary>
        public List<TitrationActionSequence> ActionSequence
        {
            get
            {
                return sequenceList;
            }
            set
            {
                sequenceList = value;
            }
        }

        public void AddAction(TitrationActionSequence sequence)
        {
            sequenceList.Add(sequence);
        }

        /// <summary>
        /// Removes by reference first, so when several equal sequences exist, the exact instance
        /// passed in is the one removed. If that instance is not in the list, List.Remove falls
        /// back to Equals, which uses the hash-based ==. In that case the first sequence with the
        /// same attributes and step count is removed instead.
        /// </summary>
        public void RemoveAction(TitrationActionSequence sequence)
        {
            int index = sequenceList.FindIndex(s => Object.ReferenceEquals(s, sequence));
            if (index >= 0)
            {
                sequenceList.RemoveAt(index);
            }
            else
            {
                sequenceList.Remove(sequence);
            }
        }
        /// <summary>
        /// Reads the counts first and then each indexed key, and appends to the existing list, so
        /// loading twice without clearing duplicates the entries. If GetValue returns null,
        /// Convert.ToInt32 gives 0 and Convert.ToString gives an empty string, so a missing count
        /// reads no entries.
        /// </summary>
        public void Load(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }

            int actionsCount = Convert.ToInt32(container.GetValue(String.Format("{0}\\ActionsCount", rootNodeName)));
            for (int i = 0; i < actionsCount; ++i)
            {
                // The local name hides the field, which is reached through this. Example: i = 2
                // gives sequence_2 and keys such as sequenceList\sequence_2\Priority.
                string actionNodeName = String.Format("{0}_{1}", this.actionNodeName, i);

                TitrationActionSequence sequenceAction = new TitrationActionSequence();
                // Enums are stored as ints and cast back without a range check, so an unknown
                // number becomes an unnamed enum value that EnumNameUtils shows as its
                // placeholder.
                sequenceAction.ElementMediaType =
                    (MediaType)Convert.ToInt32(container.GetValue(String.Format("{0}\\{1}\\ElementMediaType", rootNodeName, actionNodeName)));
                sequenceAction.BlockMediaType =
                    (BlockMediaType)Convert.ToInt32(container.GetValue(String.Format("{0}\\{1}\\BlockMediaType", rootNodeName, actionNodeName)));
                sequenceAction.ElementUserAttribute = Convert.ToString(container.GetValue(String.Format("{0}\\{1}\\ElementUserAttribute", rootNodeName, actionNodeName)));
                sequenceAction.BlockUserAttribute = Convert.ToString(container.GetValue(String.Format("{0}\\{1}\\BlockUserAttribute", rootNodeName, actionNodeName)));
                sequenceAction.Group = Convert.ToString(container.GetValue(String.Format("{0}\\{1}\\Group", rootNodeName, actionNodeName)));
                sequenceAction.Priority = Convert.ToInt32(container.GetValue(String.Format("{0}\\{1}\\Priority", rootNodeName, actionNodeName)));
                
                int actionSequenceCount = Convert.ToInt32(container.GetValue(String.Format("{0}\\{1}\\ActionSequenceCount", rootNodeName, actionNodeName)));
                for (int j = 0; j < actionSequenceCount; ++j)
                {
                    string paramNodeName = String.Format("{0}_{1}", this.paramNodeName, j);

                    SequenceAction item = new SequenceAction();
                    // The step's action id is read from the key Name and its ExecuteElementType
                    // from the key EndDuration; these key names must match the ones Save writes.
                    item.TitrationActionId = Convert.ToString(container.GetValue(String.Format("{0}\\{1}\\{2}\\Name", rootNodeName, actionNodeName, paramNodeName)));
                    item.ExecuteElementType = (ExecuteElementType)Convert.ToInt32(container.GetValue(String.Format("{0}\\{1}\\{2}\\EndDuration", rootNodeName, actionNodeName, paramNodeName)));
                    item.OffsetValue = Convert.ToInt32(container.GetValue(String.Format("{0}\\{1}\\{2}\\OffsetValue", rootNodeName, actionNodeName, paramNodeName)));
                    // Save writes this flag as 0 or 1. If the container returns that number,
                    // Convert.ToBoolean maps 0 to false and any other number to true.
                    item.IsSecondsOffset = Convert.ToBoolean(container.GetValue(String.Format("{0}\\{1}\\{2}\\IsSecondsOffset", rootNodeName, actionNodeName, paramNodeName)));
                    item.CmdStatus = (CommandStatus)Convert.ToInt32(container.GetValue(String.Format("{0}\\{1}\\{2}\\CmdStatus", rootNodeName, actionNodeName, paramNodeName)));
                    sequenceAction.ActionSequence.Add(item);
                }
                sequenceList.Add(sequenceAction);
            }
        }
        /// <summary>
        /// Writes the counts before the entries, in the same order that Load reads them. This
        /// method sets keys and deletes none. If the container already held more entries from a
        /// longer list, the extras stay, but Load reads only up to the stored count.
        /// </summary>
        public void Save(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }
            container.SetValue(String.Format("{0}\\ActionsCount", rootNodeName), sequenceList.Count);
            for (int i = 0; i < sequenceList.Count; ++i)
            {
                TitrationActionSequence titrationActionSequence = sequenceList[i];
                string actionNodeName = String.Format("{0}_{1}", this.actionNodeName, i);
                container.SetValue(String.Format("{0}\\{1}\\ElementMediaType", rootNodeName, actionNodeName), Convert.ToInt32(titrationActionSequence.ElementMediaType));
                container.SetValue(String.Format("{0}\\{1}\\BlockMediaType", rootNodeName, actionNodeName), Convert.ToInt32(titrationActionSequence.BlockMediaType));
                container.SetValue(String.Format("{0}\\{1}\\ElementUserAttribute", rootNodeName, actionNodeName), titrationActionSequence.ElementUserAttribute);
                container.SetValue(String.Format("{0}\\{1}\\BlockUserAttribute", rootNodeName, actionNodeName), titrationActionSequence.BlockUserAttribute);
                container.SetValue(String.Format("{0}\\{1}\\Group", rootNodeName, actionNodeName), titrationActionSequence.Group);
                container.SetValue(String.Format("{0}\\{1}\\Priority", rootNodeName, actionNodeName), titrationActionSequence.Priority);
                container.SetValue(String.Format("{0}\\{1}\\ActionSequenceCount", rootNodeName, actionNodeName), titrationActionSequence.ActionSequence.Count);
                for (int j = 0; j < titrationActionSequence.ActionSequence.Count; ++j)
                {
                    SequenceAction sequenceAction = titrationActionSequence.ActionSequence[j];
                    string paramNodeName = String.Format("{0}_{1}", this.paramNodeName, j);
                    container.SetValue(String.Format("{0}\\{1}\\{2}\\Name", rootNodeName, actionNodeName, paramNodeName), sequenceAction.TitrationActionId);
                    // Per step, only the id, element type, offset, unit flag and status are
                    // stored; ActionName is not written.
                    container.SetValue(String.Format("{0}\\{1}\\{2}\\EndDuration", rootNodeName, actionNodeName, paramNodeName), Convert.ToInt32(sequenceAction.ExecuteElementType));
                    container.SetValue(String.Format("{0}\\{1}\\{2}\\OffsetValue", rootNodeName, actionNodeName, paramNodeName), sequenceAction.OffsetValue);
                    container.SetValue(String.Format("{0}\\{1}\\{2}\\IsSecondsOffset", rootNodeName, actionNodeName, paramNodeName), Convert.ToInt32(sequenceAction.IsSecondsOffset));
                    container.SetValue(String.Format("{0}\\{1}\\{2}\\CmdStatus", rootNodeName, actionNodeName, paramNodeName), Convert.ToInt32(sequenceAction.CmdStatus));
                }
            }
        }
    }
}
