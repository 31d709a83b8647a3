/*
 * Replaces elements inside a schedule block according to user-configured type and group maps, and
 * exposes this to the host through a plugin that hands out one shared action. The action's Do
 * walks the block twice. The first pass builds one database query per mapped element category and
 * pools every candidate it finds. The second pass runs inside a BeginEdit/EndEdit pair: it matches
 * each element against those pooled candidates, then either imports the closest-runtime candidate
 * into it or removes it. The settings class holds the maps, the markup choice and the duration
 * tolerance, and round-trips them through XML or value containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Solrovan;
using Solrovan.Actions;
using Solrovan.AirSchedule;
using D3API.Common.BlockHandler;
using Solrovan.Plugins;
using Solrovan.Sys;
using NetHelpers.Localized;


namespace ScheduleHandler
{
    [LocalizedDescriptionEx("ComponentDescription", "ComponentDescriptionReadonly", typeof(Properties.Resources))]
    [LocalizedDisplayName("ComponentName", typeof(Properties.Resources))]
    [Solrovan.Helpers.LocalizedHelpURI("url_Help", typeof(Properties.Resources))]
    [Extender("ScheduleEditorExtender")]
    [DependsFrom(typeof(ExternalPlugin))]
    public class BlockHandlerPlugin : IBasePlugin, IActionExtender
    {
        private IPluginSite PluginSite;

        BlockHandlerAction blockHandlerAction;

        public BlockHandlerPlugin()
        {
            blockHandlerAction = new BlockHandlerAction();
        }

        public void SetSite(IPluginSite site)
        {
            PluginSite = site;
            // Registers the log channel name that every DoDbgLog call in Do and MediaElemPair.Swap
            // writes to; those calls must use exactly this name.
            DebugLog.Register("IdJingleSubstitution", Properties.Resources.Str_BlockHandlerDebugLog, true);
        }

        public void Shutdown()
        {
            PluginSite = null;
        }

        /// <summary>
        /// Ignores the object it is asked about and returns a new single-item list holding the same
        /// shared action every time.
        /// </summary>
        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            return new List<IAction>() { blockHandlerAction };
        }
    }

    [System.ComponentModel.Editor(typeof(IdJingleSubstEditorControl), typeof(UserControl))]
    public class IdJingleSubstSettings : IBlockHandlerSettings, ICloneable, IVCSerializable, IVCDeserializable, IXmlStringSerializer
    {
        private ElementLayout elementLayout;

        /// <summary>
        /// Tolerance in seconds against the absolute runtime difference when ElementLayout is
        /// OldElementByQuery; 0 means both runtimes must be equal after GetElementRuntime rounds
        /// them to two decimals.
        /// </summary>
        private int durationDifference = 0;

        /// <summary>
        /// When true, an element whose maps find no candidate stays in the block; when false, Do
        /// removes it.
        /// </summary>
        private bool leaveChangedElement = true;

        private List<ReplaceElementMap> replaceElementsList = new List<ReplaceElementMap>();

        /// <summary>
        /// One substitution rule: elements of OldElementType in OldElementGroup are replaced by
        /// candidates of NewElementType in NewElementGroup that share the element's RemoteCmd.
        /// </summary>
        public class ReplaceElementMap : ICloneable
        {
            public MediaType OldElementType;
            public MediaType NewElementType;

            public string OldElementGroup = string.Empty;
            public string NewElementGroup = string.Empty;

            public ReplaceElementMap()
            {

            }

            /// <summary>
            /// Field-by-field copy; every field is an enum or a string, so the copy shares nothing
            /// mutable with the source.
            /// </summary>
            public object Clone()
            {
                return new ReplaceElementMap()
                {
                    NewElementGroup = this.NewElementGroup,
                    NewElementType = this.NewElementType,
                    OldElementGroup = this.OldElementGroup,
                    OldElementType = this.OldElementType
                };
            }
        }

        public IdJingleSubstSettings()
        {
        }

        /// <summary>
        /// In the shown code only HandlerType.BlockAdaptToPlayer changes behaviour, in
        /// MediaElemPair.Swap; FromXml, LoadFrom and SaveTo do not store it, while Clone copies it.
        /// </summary>
        public HandlerType HandlerType
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the three scalar settings from child elements of the same names, each of which
        /// must exist, then every direct ElemMap child. Integers are parsed for the flag (non-zero
        /// means true) and both enums. Maps are appended to the current list, not used to replace
        /// it.
        /// </summary>
        public void FromXml(System.Xml.XmlNode xmlNode)
        {
            LeaveChangedElement = Convert.ToBoolean(Convert.ToInt32(xmlNode["LeaveChangedElement"].InnerText));
            ElementLayout = (ElementLayout)Convert.ToInt32(xmlNode["ElementLayout"].InnerText);
            DurationDifference = Convert.ToInt32(xmlNode["DurationDifference"].InnerText);

            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                // Skips the scalar setting elements and any other child that is not a map.
                if (node.Name != "ElemMap")
                {
                    continue;
                }

                ReplaceElementMap oneMap = new ReplaceElementMap();
                oneMap.OldElementType = (MediaType)Convert.ToInt32(node["oldElementType"].InnerText);
                oneMap.OldElementGroup = node["oldElementGroup"].InnerText;
                oneMap.NewElementType = (MediaType)Convert.ToInt32(node["newElementType"].InnerText);
                oneMap.NewElementGroup = node["newElementGroup"].InnerText;

                replaceElementsList.Add(oneMap);
            }
        }

        public bool LeaveChangedElement
        {
            get
            {
                return leaveChangedElement;
            }

            set
            {
                leaveChangedElement = value;
            }
        }

        public ElementLayout ElementLayout
        {
            get
            {
                return elementLayout;
            }
            set
            {
                elementLayout = value;
            }
        }

        public int DurationDifference
        {
            get
            {
                return durationDifference;
            }

            set
            {
                durationDifference = value;
            }
        }

        public List<ReplaceElementMap> ReplaceElementsList
        {
            get
            {
                return replaceElementsList;
            }

            set
            {
                replaceElementsList = value;
            }
        }

        /// <summary>
        /// Counterpart of SaveTo with the same key names; maps are read from item_0 to
        /// item_{count-1} under ReplacedElements and appended to the current list.
        /// </summary>
        public void LoadFrom(IValueContainer src)
        {
            leaveChangedElement = Convert.ToBoolean(src.GetValue("LeaveChangedElement"));
            elementLayout = (ElementLayout)Convert.ToInt32(src.GetValue("ElementLayout"));
            durationDifference = Convert.ToInt32(src.GetValue("DurationDifference"));

            int count = Convert.ToInt32(src.GetValue("ReplaceElementsCount"));

            IValueContainer replacedElements = src.FindNode("ReplacedElements");
            // Without a ReplacedElements node the scalar settings are kept but no maps are loaded.
            if (replacedElements == null)
            {
                return;
            }

            for (int i = 0; i < count; i++)
            {
                IValueContainer childNode = replacedElements.FindNode(string.Format("item_{0}", i));
                // A missing item is skipped, so fewer maps than ReplaceElementsCount can be
                // loaded; the rest keep their order.
                if (childNode == null)
                {
                    continue;
                }

                ReplaceElementMap oneMap = new ReplaceElementMap();
                oneMap.OldElementType = (MediaType)Convert.ToInt32(childNode.GetValue("oldElementType"));
                oneMap.OldElementGroup = (string)childNode.GetValue("oldElementGroup");
                oneMap.NewElementType = (MediaType)Convert.ToInt32(childNode.GetValue("newElementType"));
                oneMap.NewElementGroup = (string)childNode.GetValue("newElementGroup");

                replaceElementsList.Add(oneMap);
            }
        }

        /// <summary>
        /// Writes the flag as 0 or 1 and both enums as integers, then one item_N child per map in
        /// list order so LoadFrom can walk them by index; null group names are stored as empty
        /// strings.
        /// </summary>
        public void SaveTo(IValueContainer dst, ISerializeOptions options)
        {
            dst.SetValue("LeaveChangedElement", Convert.ToInt32(leaveChangedElement));
            dst.SetValue("ElementLayout", Convert.ToInt32(elementLayout));
            dst.SetValue("DurationDifference", durationDifference);
            dst.SetValue("ReplaceElementsCount", replaceElementsList.Count);

            IValueContainer replacedElements = dst.CreateNode("ReplacedElements", "");
            for (int i = 0; i < replaceElementsList.Count; i++)
            {
                ReplaceElementMap oneMap = replaceElementsList[i];

                IValueContainer childNode = replacedElements.CreateNode(string.Format("item_{0}", i), "");

                childNode.SetValue("oldElementType", Convert.ToInt32(oneMap.OldElementType));
                childNode.SetValue("oldElementGroup", oneMap.OldElementGroup ?? "");
                childNode.SetValue("newElementType", Convert.ToInt32(oneMap.NewElementType));
                childNode.SetValue("newElementGroup", oneMap.NewElementGroup ?? "");
            }
        }

        /// <summary>
        /// Returns the maps whose old type equals mediaType and whose old group matches the
        /// category: case-insensitively when category has text, or by being empty when category is
        /// null or empty. For example, category "News" matches a map with OldElementGroup "news",
        /// while a missing category matches only maps with an empty group.
        /// </summary>
        public List<ReplaceElementMap> FindCategoryMaps(MediaType mediaType, string category)
        {
            return replaceElementsList.FindAll(elemMap =>
            {
                return !string.IsNullOrEmpty(category) ? 
                    (elemMap.OldElementType == mediaType && elemMap.OldElementGroup.ToLower() == category.ToLower()) : 
                    (elemMap.OldElementType == mediaType && string.IsNullOrEmpty(elemMap.OldElementGroup));
            });
        }

        /// <summary>
        /// Deep copy: each map is cloned, so editing the clone's list or maps leaves this instance
        /// unchanged.
        /// </summary>
        public object Clone()
        {
            IdJingleSubstSettings clone = new IdJingleSubstSettings();
            clone.HandlerType = HandlerType;
            clone.LeaveChangedElement = leaveChangedElement;
            clone.ElementLayout = elementLayout;
            clone.DurationDifference = durationDifference;
            foreach (var item in replaceElementsList)
            {
                clone.ReplaceElementsList.Add((ReplaceElementMap)item.Clone());
            }
            return clone;
        }
    }

    /// <summary>
    /// Stateless action that edits a BlockToProcess using an IdJingleSubstSettings argument; the
    /// same license key gates CanDo and chooses the Description text.
    /// </summary>
    public class BlockHandlerAction : IAction, IActionDescription, IDescription, IUnique, IActionWithArgs
    {
        public virtual string UID
        {
            get { return "BlockHandler"; }
            // UID is fixed; assignments are ignored.
            set { }
        }

        public virtual string Title
        {
            get { return Properties.Resources.ComponentName; }
        }

        public virtual string Description
        {
            get
            {
                // A license check result above zero selects the full description; anything else
                // selects the read-only text.
                if (Configuration.CheckLicense("component:ScheduleHandler.BlockHandlerPlugin") > 0)
                {
                    return ScheduleHandler.Properties.Resources.ComponentDescription;
                }

                return ScheduleHandler.Properties.Resources.ComponentDescriptionReadonly;
            }
        }

        public BlockHandlerAction()
        {
           
        }

        /// <summary>
        /// Do casts target and arguments without checking them, so a true result from here is
        /// expected first.
        /// </summary>
        public bool CanDo(object target, object arguments)
        {
            if (!(target is BlockToProcess)) return false;
            if (!(arguments is IdJingleSubstSettings)) return false;
            return Configuration.CheckLicense("component:ScheduleHandler.BlockHandlerPlugin") > 0;
        }

        /// <summary>
        /// If pass one shows nothing to replace or remove, the block is never opened for editing.
        /// Pass two repeats the same walk inside the edit and applies all swaps before any removal.
        /// </summary>
        public void Do(object target, object arguments)
        {
            BlockToProcess blockToProcess = (BlockToProcess)target;
            IScheduleBlock block = blockToProcess.Block;
            string blockFileName = blockToProcess.BlockFileName;
            IdJingleSubstSettings handlerSettings = (IdJingleSubstSettings)arguments;
            bool newElementFind = false;
            List<IMediaElem> found = new List<IMediaElem>();
            foreach (IMediaElem elem in block.Elements)
            {
                // Elements with RemoteCmd 0 are skipped in both passes; both the query and the
                // later filter match candidates by RemoteCmd.
                if (elem.RemoteCmd == 0)
                    continue;

                List<AttributeValue> category = elem.Category;
                // An element without categories gets one default AttributeValue, so the inner loop
                // still runs once for it.
                if (category == null)
                {
                    category = new List<AttributeValue>();
                    category.Add(new AttributeValue());
                }

                foreach (var catValue in category)
                {
                    //find map
                    List<IdJingleSubstSettings.ReplaceElementMap> catMaps = handlerSettings.FindCategoryMaps(elem.Type, catValue.Name);
                    if (catMaps.Count == 0)
                    {
                        continue;        // no map for this spot
                    }

                    // Builds one OR-ed filter for every map of this category. For example, two
                    // maps give "where (...) or (...)", and each bracket requires the element's
                    // RemoteCmd, the map's new group name and the map's new type. Single quotes in
                    // the group name are doubled for the query literal.
                    string maps = "where ";
                    for (int i = 0; i < catMaps.Count; i++)
                    {

                        IdJingleSubstSettings.ReplaceElementMap oneMap = catMaps[i];
                        maps += string.Format("([[PH]].RemoteCmd={0} and [[ATTRIB_VALS]].Name='{1}' and [[ATTRIB_VALS]].Type={2})",
                            elem.RemoteCmd, (oneMap.NewElementGroup ?? "").Replace("'", "''"), (int)oneMap.NewElementType);

                        maps += (i < catMaps.Count - 1) ? " or " : "";
                    }

                    // Results from all elements and categories are pooled into one list, so the
                    // same database element can appear in found more than once.
                    List<IMediaElem> list = MdbEngine.GetMediaElemsByRequest(maps);
                    found.AddRange(list);
                    // newElementFind becomes true if any query returned candidates, or if one
                    // returned none while LeaveChangedElement is false and a removal is due.
                    if (list.Count == 0)
                    {
                        if (!handlerSettings.LeaveChangedElement)
                        {
                            newElementFind = true;
                        }
                    }
                    else
                    {
                        newElementFind = true;
                    }
                }
            }


            if (!newElementFind)
            {
                return;
            }


            // Blocks that are not editable are logged as errors and left as they are.
            if (block is IScheduleBlockEditable == false)
            {
                DebugLog.DoDbgLog("IdJingleSubstitution", "ChangeBlock", string.Format("Block with name:{0} and type:{1} can`t be editable", blockFileName, block.Type), EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            IScheduleBlockEditable editBlock = (IScheduleBlockEditable)block;
            try
            {

                FileEditInfo editinfo = new FileEditInfo() { Operation = "Change or remove element from block", Reason = "System", Comment = "Block handler action" };
                // A refused BeginEdit is logged and the method returns without changing anything.
                if (!editBlock.BeginEdit(editinfo))
                {
                    DebugLog.DoDbgLog("IdJingleSubstitution", "ChangeBlock", string.Format("Block with name:{0} and type:{1} can`t be edited", blockFileName, block.Type), EVT_LOG_TYPE.DL_ERROR);
                    return;
                }

                List<MediaElemPair> elementsPair = new List<MediaElemPair>();
                List<IMediaElem> elementsToRemove = new List<IMediaElem>();

                foreach (IMediaElem elem in block.Elements)
                {
                    if (elem.RemoteCmd == 0)
                        continue;

                    List<AttributeValue> category = elem.Category;
                    if (category == null)
                    {
                        category = new List<AttributeValue>();
                        category.Add(new AttributeValue());
                    }

                    foreach (var catValue in category)
                    {
                        //find map
                        List<IdJingleSubstSettings.ReplaceElementMap> catMaps = handlerSettings.FindCategoryMaps(elem.Type, catValue.Name);
                        if (catMaps.Count == 0)
                        {
                            continue;        // no map for this spot
                        }

                        // Candidates come from the pooled results, not from a new query. Each one
                        // must share this element's RemoteCmd, have the new type of some map and
                        // carry a category named as the new group of some map. Type and group are
                        // tested against the maps separately, and the group name comparison is
                        // case-sensitive.
                        List<IMediaElem> newElements = found.FindAll(mediaElem =>
                        {
                            return mediaElem.RemoteCmd == elem.RemoteCmd
                                && catMaps.Exists(catMap => { return mediaElem.Type == catMap.NewElementType; })
                                && mediaElem.Category.Exists(attr =>
                                {
                                    return catMaps.Exists(catMap => { return attr.Name == catMap.NewElementGroup; });
                                });
                        });

                        // Each category yields its own pair or removal entry, so an element with
                        // several mapped categories can appear more than once.
                        if (newElements.Count == 0)
                        {
                            if (!handlerSettings.LeaveChangedElement)
                            {
                                elementsToRemove.Add(elem);
                            }
                        }
                        else
                        {
                            elementsPair.Add(new MediaElemPair(elem, newElements));
                        }
                    }
                }

                // Nothing matched in the second pass, so the opened edit is cancelled instead of
                // ended.
                if (elementsPair.Count == 0 && elementsToRemove.Count == 0)
                {
                    editBlock.CancelEdit();
                    return;
                }

                DebugLog.DoDbgLog("IdJingleSubstitution", "ChangeBlock",
                        string.Format("Block info - name:{0}, type:{1}", blockFileName, block.Type), EVT_LOG_TYPE.DL_TEXT);

                // All swaps are applied before any removal; removals address elements by
                // IdInScheduleBlock.
                foreach (MediaElemPair elemPair in elementsPair)
                {
                    elemPair.Swap(handlerSettings);
                }

                foreach (IMediaElem elem in elementsToRemove)
                {
                    DebugLog.DoDbgLog("IdJingleSubstitution", "ChangeBlock",
                        string.Format("Remove element (DbId:{0}, FileName:{1}, Artist:{2}, Author:{3})",
                        elem.DbId, elem.FileName, elem.Artist != null && elem.Artist.Count > 0 ? elem.Artist[0].Name : "", elem.Author != null && elem.Author.Count > 0 ? elem.Author[0].Name : ""),
                         EVT_LOG_TYPE.DL_TEXT);

                    editBlock.RemoveElement(elem.IdInScheduleBlock);
                }

                editBlock.EndEdit();
            }
            catch(Exception ex)
            {
                // Any exception is logged with the block's name and type, and an edit that is
                // still open is cancelled so the block does not stay in edit mode.
                DebugLog.DoDbgLog("IdJingleSubstitution", "ChangeBlock",
                        string.Format("Modify block error:{0}. Block info - name:{1}, type:{2}.", ex.Message, blockFileName, block.Type), EVT_LOG_TYPE.DL_ERROR);
                if (!editBlock.IsEdit())
                {
                    return;
                }

                editBlock.CancelEdit();
            }
        }

        /// <summary>
        /// Holds one element to be replaced and the candidate chosen for it at construction;
        /// newElem stays null when the candidate list is empty, and Swap then does nothing.
        /// </summary>
        class MediaElemPair
        {
            IMediaElem oldElem;
            IMediaElem newElem;

            public MediaElemPair(IMediaElem oldElem, List<IMediaElem> newSpots)
            {
                this.oldElem = oldElem;
                newElem = GetBestSpot(newSpots);
            }

            /// <summary>
            /// Picks the candidate whose GetElementRuntime value is closest to the old element's. A
            /// later candidate replaces the current best whenever its distance is equal or smaller,
            /// so ties go to the later one. Example: an old runtime of 10.0 s with candidates of
            /// 12.0, 9.0 and 11.0 s gives distances 2, 1 and 1, and the 11.0 s candidate is
            /// returned.
            /// </summary>
            IMediaElem GetBestSpot(List<IMediaElem> spots)
            {
                IMediaElem newElem = null;

                if (oldElem == null)
                    return newElem;

                double bestRuntime = 0.0;
                double oldElementRuntime = GetElementRuntime(oldElem.CurrentMarkup);

                foreach (IMediaElem item in spots)
                {
                    double runTime = GetElementRuntime(item.CurrentMarkup);
                    if (newElem == null)
                    {
                        newElem = item;
                        bestRuntime = runTime;
                    }
                    else if (Math.Abs(oldElementRuntime - bestRuntime) < Math.Abs(oldElementRuntime - runTime))
                    {
                        continue;
                    }
                    else
                    {
                        newElem = item;
                        bestRuntime = runTime;
                    }
                }

                return newElem;
            }

            public void Swap(IdJingleSubstSettings settings)
            {
                if (newElem == null || oldElem == null)
                    return;

                // In BlockAdaptToPlayer mode an element is replaced only if bit 0x800 of its Cmd2
                // is already set; other modes skip this check.
                if (settings.HandlerType == HandlerType.BlockAdaptToPlayer)
                {
                    if (((int)oldElem.Cmd2 & 0x800) != 0x800)
                    {
                        return;
                    }
                }

                string oldElementInfo = string.Format("(DbId:{0}, FileName:{1}, Artist:{2}, Author:{3})",
                                        oldElem.DbId, 
                                        oldElem.FileName,
                                        oldElem.Artist != null && oldElem.Artist.Count > 0 ? oldElem.Artist[0].Name : "",
                                        oldElem.Author != null && oldElem.Author.Count > 0 ? oldElem.Author[0].Name : "");

                string newElementInfo = string.Format("(DbId:{0}, FileName:{1}, Artist:{2}, Author:{3})",
                                        newElem.DbId,
                                        newElem.FileName,
                                        newElem.Artist != null && newElem.Artist.Count > 0 ? newElem.Artist[0].Name : "",
                                        newElem.Author != null && newElem.Author.Count > 0 ? newElem.Author[0].Name : "");


                string layoutInfo = string.Empty;

                // The ImportFrom flag selects whose markup is kept, as the log text records: true
                // for the new element's, false for the old one's. Any other ElementLayout value
                // imports nothing but still reaches the log below with an empty layout note.
                switch (settings.ElementLayout)
                {
                    case ElementLayout.NewElement:
                        oldElem.ImportFrom(newElem, true);
                        layoutInfo = "Mark up from new element.";
                        break;
                    case ElementLayout.OldElement:
                        oldElem.ImportFrom(newElem, false);
                        layoutInfo = "Mark up from old element.";
                        break;
                    case ElementLayout.OldElementByQuery:
                        double oldElementRuntime = GetElementRuntime(oldElem.CurrentMarkup);
                        double newElementRuntime = GetElementRuntime(newElem.CurrentMarkup);
                        // Example: an old runtime of 10.00 s, a new runtime of 11.50 s and
                        // DurationDifference 2 give 1.5 <= 2, so the new markup is used; with
                        // DurationDifference 1 the old markup is kept.
                        bool useNew = Math.Abs(newElementRuntime - oldElementRuntime) <= settings.DurationDifference;

                        oldElem.ImportFrom(newElem, useNew);
                        layoutInfo = string.Format("Mark up from {0} element.", useNew ? "new" : "old");
                        break;
                }

                if (settings.HandlerType == HandlerType.BlockAdaptToPlayer)
                {
                    // Re-applies bit 0x800 after the import, so in this mode the element carries
                    // that bit when Swap returns.
                    oldElem.Cmd2 |= (Solrovan.TypeCmd2)0x800;
                }

                DebugLog.DoDbgLog("IdJingleSubstitution", "ChangeBlock",
                    string.Format("Replace element from {0} to {1}. {2}", oldElementInfo, newElementInfo, layoutInfo), EVT_LOG_TYPE.DL_TEXT);
            }

            /// <summary>
            /// Playable length in seconds: total samples minus the fade-in, fade-out, intro and
            /// outro marks, divided by the sampling rate and rounded to two decimals. Example:
            /// 441000 samples with fade marks of 22050 and 22050 at 44100 Hz gives 396900 / 44100 =
            /// 9.00.
            /// </summary>
            double GetElementRuntime(Markup markup)
            {
                double runtime = markup.SmplTotalSize;
                runtime -= markup.GetMark(Markup.LabelId.ID_FADE_IN);
                runtime -= markup.GetMark(Markup.LabelId.ID_FADE_OUT);
                runtime -= markup.GetMark(Markup.LabelId.ID_INTRO_1);
                runtime -= markup.GetMark(Markup.LabelId.ID_OUTRO);
                runtime /= markup.SamplingFrequency;

                return Math.Round(runtime, 2, MidpointRounding.AwayFromZero);
            }
        }

        public IActionDescription Info
        {
            get
            {
                // The action serves as its own IActionDescription.
                return this;
            }
        }

        /// <summary>
        /// Gives the host a settings object in its default state: no maps, LeaveChangedElement true
        /// and DurationDifference 0.
        /// </summary>
        public ICloneable CreateArgObject()
        {
            return new IdJingleSubstSettings();
        }
    }
}
