/*
 * Edits the list of handler actions of a BlockHandlers object as a property page hosted in a
 * parent window. ObjectToGui copies cloned handlers into HandlerSettingsList and the list view.
 * The toolbar and context-menu commands add, edit or remove entries, or replace the whole list
 * with a stored preset, and each change rebuilds the view through UpdateListView. GuiToObject
 * writes clones of the working list back to the object. Presets are saved as XML under a data tree
 * node and read back in either of two XML shapes, and three mouse handlers gate checkbox changes
 * through a shared flag.
 */
namespace ScheduleHandler
{
    using D3API.Common.BlockHandler;
    using D3API.Common.Forms;
    using Solrovan;
    using Solrovan.Actions;
    using Solrovan.Plugins;
    using Solrovan.Plugins.DbData;
    using Solrovan.Sys;
    using Solrovan.Unisex;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    [Extender("BlockHandlerPropertyEditorExtender"), DependsFrom(typeof(ExternalPlugin))]
    public class BlockHandlersListControl : UserControl, IBasePlugin, IPropertyWnd, IWindow
    {
        /// <summary>
        /// Data tree node whose children are the presets: saving writes here, name validation lists
        /// its children and the preset picker opens on it.
        /// </summary>
        private const string RootDataTableNode = "SchedHandlerPresets";
        /// <summary>
        /// Secondary tree node name; Save as preset writes under RootDataTableNode instead.
        /// </summary>
        private const string NewRootDataTableNode = "SchedHandlerPresets2";

        /// <summary>
        /// Set only by ObjectToGui from the edited object's available extenders, and passed to the
        /// selector dialog and to every ActionArgumentFactory, so commands run before ObjectToGui
        /// get a null set.
        /// </summary>
        private IExtenderSet Extenders;
        private IPluginSite PluginSite;
        /// <summary>
        /// Working copy of the edited handlers, in display order; each entry is also the Tag of its
        /// list view item, and it reaches the edited object only through GuiToObject.
        /// </summary>
        private List<ActionWithArgument> HandlerSettingsList = new List<ActionWithArgument>();
        /// <summary>
        /// Copied from the edited object and stamped onto new handler settings that implement
        /// IBlockHandlerSettings.
        /// </summary>
        private HandlerType HandlersType;
        private System.ComponentModel.IContainer components;
        private ListView HandlersListView;
        private ColumnHeader HandlerId;
        private ColumnHeader HandlerName;
        private ToolStrip toolStrip1;
        private ToolStripButton CreateHandlerToolStripButton;
        private ToolStripButton EditHandlerToolStripButton;
        private ToolStripButton RemoveHandlerToolStripButton;
        private ContextMenuStrip HandlersListContextMenuStrip;
        private ToolStripMenuItem AddHandlerToolStripMenuItem;
        private ToolStripMenuItem EditHandlerToolStripMenuItem;
        private ToolStripMenuItem RemoveHandlerToolStripMenuItem;
        private ToolStripButton SaveAsPresetToolStripButton;
        private ToolStripButton SelectPresetToolStripButton;
        private ColumnHeader HandlerDescr;
        /// <summary>
        /// False from MouseDown until MouseUp; while false, OnHandlersListItemCheck undoes any
        /// checkbox change.
        /// </summary>
        private bool _enableCheck = true;

        public BlockHandlersListControl()
        {
            this.InitializeComponent();
        }

        #region R_IBasePlugin
        public void SetSite(IPluginSite site)
        {
            this.PluginSite = site;
        }

        public void Shutdown()
        {
            this.PluginSite = null;
        }

        #endregion

        #region R_IWindow
        /// <summary>
        /// Forces handle creation before reparenting into the host window; any exception from
        /// either step is reported as false rather than thrown.
        /// </summary>
        public bool CreateChildWnd(object parent_window)
        {
            try
            {
                this.CreateControl();
                WindowRelator.SetParent(this, parent_window);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            this.Location = new Point(x, y);
            this.Size = new Size(cx, cy);
        }
        public bool CanDestroyWindow()
        {
            return true;
        }
        /// <summary>
        /// base.Dispose() runs the Dispose(bool) override below, which also releases the components
        /// container.
        /// </summary>
        public void DestroyWindow()
        {
            base.Dispose();
        }
        #endregion
        #region R_IPropertyWnd
        public virtual string PageId
        {
            get
            {
                return "BlockHandlersList";
            }
        }

        public virtual string PageName
        {
            get
            {
                return Properties.Resources.Str_HandlersLabel;
            }
        }
        /// <summary>
        /// Replaces the target's ExtenderActions with clones of the working list, so later edits in
        /// the control do not reach the object until the next call. A wrong argument type is logged
        /// and returns false with the target untouched.
        /// </summary>
        public bool GuiToObject(object object_to_edit)
        {
            BlockHandlers block_handlers = object_to_edit as BlockHandlers;
            if (null == block_handlers)
            {
                DebugLog.DoDbgLog("BlockHandlerList", "HandlerParamsEdit", "GuiToObject. Bad arg type", EVT_LOG_TYPE.DL_ERROR);
                return false;
            }
            block_handlers.ExtenderActions.Clear();
            foreach (ActionWithArgument handlerArg in this.HandlerSettingsList)
            {
                block_handlers.ExtenderActions.Add(handlerArg.Clone() as ActionWithArgument);
            }
            return true;
        }

        /// <summary>
        /// A wrong argument type asserts and returns, leaving the list, extenders and handler type
        /// as they were. Otherwise the working list is rebuilt from clones, so edits here never
        /// change the object until GuiToObject.
        /// </summary>
        public void ObjectToGui(object object_to_edit)
        {
            BlockHandlers handlers = object_to_edit as BlockHandlers;
            if (null == handlers)
            {
                FentetorException.AssertAndLog("Bad arg type. Object should be BlockHandlers");
                return;
            }

            this.HandlersType = handlers.HandlerType;

            this.HandlerSettingsList.Clear();
            foreach (ActionWithArgument handlerArg in handlers.ExtenderActions)
            {
                this.HandlerSettingsList.Add(handlerArg.Clone() as ActionWithArgument);
            }

            this.Extenders = handlers.AvailableExtenders;
            UpdateListView();
        }

        public virtual bool ValidateObject(object object_to_edit)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Rebuilds every item from the working list: column one is the user name with the checkbox
        /// showing Enabled, then the action title and the description. Tag holds the list entry
        /// itself, so checkbox toggles write straight to it. Save as preset is enabled only while
        /// the list has at least one handler.
        /// </summary>
        private void UpdateListView()
        {
            this.HandlersListView.Items.Clear();
            foreach (ActionWithArgument handler in this.HandlerSettingsList)
            {
                ListViewItem item = new ListViewItem();
                item.Text = handler.UserName;
                item.Checked = handler.Enabled;
                item.SubItems.Add(handler.ActionTitle); 
                item.SubItems.Add(handler.Description);
                item.Tag = handler;
                this.HandlersListView.Items.Add(item);
            }
            this.SaveAsPresetToolStripButton.Enabled = this.HandlerSettingsList.Count > 0;
        }

        /// <summary>
        /// MultiSelect is off, so the edit and remove commands work on at most one item and are
        /// enabled only while one is selected.
        /// </summary>
        private void OnHandlersListSelectedIndexChanged(object sender, EventArgs e)
        {
            this.EditHandlerToolStripButton.Enabled =
                this.RemoveHandlerToolStripButton.Enabled =
                this.EditHandlerToolStripMenuItem.Enabled =
                this.RemoveHandlerToolStripMenuItem.Enabled =
                this.HandlersListView.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Shows the property editor modally over the action's argument, titled with the action
        /// title and prefilled with its user name. Any result other than Cancel counts as
        /// acceptance and copies the edited name back; on Cancel the name is left unchanged and
        /// false is returned.
        /// </summary>
        private bool DoActionSettingsEdit(ActionWithArgument action)
        {
            EditProp editProp = new EditProp(action.ActionArgument) { 
                Text = Properties.Resources.Str_HandlerEditorDlgTitle + action.ActionTitle, 
                TitleText = Properties.Resources.Str_HandlerNameLabel, 
                TitleValue = action.UserName
            };

            editProp.StartPosition = FormStartPosition.CenterParent;
            editProp.FormBorderStyle = FormBorderStyle.Sizable;
            editProp.MinimizeBox = false;
            editProp.MaximizeBox = false;
            editProp.MinimumSize = new Size(515, 555);
            if (DialogResult.Cancel == editProp.ShowDialog())
            {
                return false;
            }
            action.UserName = editProp.TitleValue;
            return true;
        }

        #region handle commands

        /// <summary>
        /// Builds a new handler from the action picked in the selector: the argument comes from
        /// CreateArgObject, the ID from the action's UID, the user name defaults to the title, and
        /// it starts enabled. Actions that do not implement IActionWithArgs are logged and dropped.
        /// The handler is added only if the settings editor is accepted.
        /// </summary>
        private void CreateHandlerToolStripButton_Click(object sender, EventArgs e)
        {
            BlockHandlersSelector dlg = new BlockHandlersSelector(this.Extenders);
            if (DialogResult.OK != dlg.ShowDialog())
            {
                return;
            }
            IAction action = dlg.GetSelectedAction();
            if (!(action is IActionWithArgs))
            {
                DebugLog.DoDbgLog("BlockHandlerList", "HandlerParamsEdit", "Can`t fetch IActionWithArgs from action", EVT_LOG_TYPE.DL_ERROR);
                return;
            }
            IActionWithArgs actionWithArg = (IActionWithArgs)action;
            ActionWithArgument handlerArg = new ActionWithArgument();
            {
                handlerArg.ActionArgument = actionWithArg.CreateArgObject();
                handlerArg.ActionID = action.Info.UID;
                handlerArg.UserName = action.Info.Title;
                handlerArg.Description = action.Info.Description;
                handlerArg.ActionTitle = action.Info.Title;
                handlerArg.Enabled = true;
            }

            if (handlerArg.ActionArgument is IBlockHandlerSettings)
            {
                (handlerArg.ActionArgument as IBlockHandlerSettings).HandlerType = this.HandlersType;
            }

            if (!DoActionSettingsEdit(handlerArg))
            {
                return;
            }

            this.HandlerSettingsList.Add(handlerArg);
            UpdateListView();
        }




        private void EditHandlerToolStripButton_Click(object sender, EventArgs e)
        {
            EditSelectedItemProperties();
        }

        /// <summary>
        /// Edits a clone, so whatever the editor does to the argument, a cancelled edit leaves the
        /// list entry as it was. An accepted clone replaces the original at the same index, which
        /// keeps the order. If the tagged entry is no longer found in the list, the edit is
        /// discarded and only the view is rebuilt.
        /// </summary>
        private void EditSelectedItemProperties()
        {
            if (this.HandlersListView.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = this.HandlersListView.SelectedItems[0];
            ActionWithArgument handlerArg = item.Tag as ActionWithArgument;
            ActionWithArgument handlerArgClone = handlerArg.Clone() as ActionWithArgument;
            if (!DoActionSettingsEdit(handlerArgClone))
            {
                return;
            }

            int index = this.HandlerSettingsList.IndexOf(handlerArg);
            if (index >= 0)
            {
                this.HandlerSettingsList[index] = handlerArgClone;
                item.Tag = handlerArgClone;
            }
            UpdateListView();
        }

        /// <summary>
        /// Removes only from the working list; the edited object changes on the next GuiToObject.
        /// </summary>
        private void RemoveHandlerToolStripButton_Click(object sender, EventArgs e)
        {
            if (this.HandlersListView.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = this.HandlersListView.SelectedItems[0];
            ActionWithArgument arg = item.Tag as ActionWithArgument;
            this.HandlerSettingsList.Remove(arg);
            UpdateListView();
        }

        /// <summary>
        /// Asks for a name checked by OnCheckPresetName, then writes each handler as an
        /// "ActionWithArgs" child of an "ActionList" container. The stored XML therefore starts
        /// with the "&lt;ActionList&gt;" form that SelectPresetToolStripButton_Click routes to
        /// LoadFromXMLString.
        /// </summary>
        private void SaveAsPresetToolStripButton_Click(object sender, EventArgs e)
        {
            EditStringItemForm stringDlg = new EditStringItemForm();
            stringDlg.OnCheckString += new CheckString(this.OnCheckPresetName);
            if (DialogResult.Cancel == stringDlg.ShowDialog())
            {
                return;
            }
            string PresetName = stringDlg.StringName;
            IValueContainer values = SolrovanEnvironment.ConfigurationImpl.CreateValueContainer("ActionList");
            foreach (ActionWithArgument action in this.HandlerSettingsList)
            {
                IValueContainer action_node = values.CreateNode("ActionWithArgs", "");
                action.Save(action_node);
            }

            // build xml
            IValueContainerXmlSerialize serializer = values as IValueContainerXmlSerialize;
            IDataTreeTable table = MdbEngine.GetDataTreeTable();
            {
                // Example: the name "Morning" is stored at "SchedHandlerPresets\Morning" as the
                // container's XML string.
                table.SetNode(string.Format("{0}\\{1}", RootDataTableNode, PresetName), serializer.SaveToXmlStr());
            }

        }

        /// <summary>
        /// Rejects a name only when creating and a child of the preset node already has exactly
        /// that StrId; the comparison is case-sensitive, so with "Morning" stored, "Morning" fails
        /// and "morning" passes. Every name passes for other edit types, and when no presets exist.
        /// </summary>
        private bool OnCheckPresetName(string sString, EditStringItemForm.EditType editType)
        {
            IDataTreeTable table = MdbEngine.GetDataTreeTable();
            {
                List<DataTreeItem> items = table.GetChildren(RootDataTableNode);
                if (items.Count == 0)
                    return true;
                // if item already exists then return false
                // unless it is a rename
                return !items.Exists(x => x.StrId == sString && editType == EditStringItemForm.EditType.Create);
            }
        }

        /// <summary>
        /// Replaces the working list with the picked preset; a cancelled dialog or a null item
        /// leaves it unchanged. The list is cleared before the stored XML is checked, so a value
        /// starting with neither known root leaves an empty list.
        /// </summary>
        private void SelectPresetToolStripButton_Click(object sender, EventArgs e)
        {
            PresetItemsForm presetDlg = new PresetItemsForm(RootDataTableNode);
            if (DialogResult.Cancel == presetDlg.ShowDialog())
            {
                return;
            }
            DataTreeItem item = presetDlg.PresetItem;
            if (item == null)
                return;

            this.HandlerSettingsList.Clear();
            ActionArgumentFactory factory = new ActionArgumentFactory(this.Extenders);
            // In this shape each child of the root holds ID, Name and UseHandler elements, and the
            // rest of the node is read by the argument's FromXml.
            if (item.XmlVal.StartsWith("<Settings>"))
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // With no resolver, external entities and DTDs referenced by the stored XML are
                // not fetched while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(item.XmlVal);
                System.Xml.XmlNode rootNode = xmlDoc.ChildNodes[0];
                foreach (System.Xml.XmlNode node in rootNode.ChildNodes)
                {
                    System.Xml.XmlNode idNode = node["ID"];
                    string Id = idNode.InnerText;

                    System.Xml.XmlNode nameNode = node["Name"];
                    string name = nameNode.InnerText;

                    System.Xml.XmlNode useHandlerNode = node["UseHandler"];
                    // UseHandler is parsed as an integer first: "0" gives disabled and "1" or any
                    // other integer gives enabled.
                    bool enabled = Convert.ToBoolean(Convert.ToInt32(useHandlerNode.InnerText));

                    ActionWithArgument action = factory.CreateActionArgument(Id);
                    action.UserName = name;
                    action.Enabled = enabled;

                    IXmlStringSerializer serializable = action.ActionArgument as IXmlStringSerializer;
                    // Handlers whose argument cannot read XML are skipped, not added with default
                    // settings.
                    if (serializable != null)
                    {
                        serializable.FromXml(node);
                        this.HandlerSettingsList.Add(action);
                    }
                }
            }
            else if (item.XmlVal.StartsWith("<ActionList>"))
                LoadFromXMLString(item.XmlVal);
            UpdateListView();
        }

        /// <summary>
        /// Appends handlers from container XML, and the caller must clear the list first. Throws
        /// FentetorException if the XML cannot be parsed. Child nodes not named "ActionWithArgs" are
        /// ignored, and nodes that fail to load are logged and skipped.
        /// </summary>
        private void LoadFromXMLString(string serialized)
        {
            IValueContainerXmlSerialize xmlSerializer =
                SolrovanEnvironment.ConfigurationImpl.CreateValueContainer("");
            if (!xmlSerializer.LoadFromXmlStr(serialized))
            {
                throw new FentetorException("Can not deserialize container from XML");
            }
            IValueContainer container = xmlSerializer;
            if (container == null)
            {
                throw new FentetorException("Can not find root node to deserialize");
            }

            ActionArgumentFactory factory = new ActionArgumentFactory(this.Extenders);
            // Each child container is one saved handler; the factory creates each argument from
            // the ID stored in its node.
            foreach (IValueContainer node in container)
            {
                // deserialize each
                if (node.ContainerName == "ActionWithArgs")
                {
                    ActionWithArgument arg = ActionWithArgument.Load(node, factory.CreateActionArgument);
                    if (arg == null)
                    {
                        FentetorException.AssertAndLog("Can not load action from node:" + node.ContainerName);
                        continue;
                    }

                    this.HandlerSettingsList.Add(arg);
                }
            }
        }


        #endregion

        /// <summary>
        /// Undoes the change by setting NewValue back to CurrentValue while the flag is off.
        /// Otherwise Enabled is written to the tagged entry, which is the list entry itself, so no
        /// view rebuild is needed.
        /// </summary>
        private void OnHandlersListItemCheck(object sender, ItemCheckEventArgs e)
        {
            ListViewItem item = HandlersListView.Items[e.Index];
            if (null == item) return;
            if (!_enableCheck)
            {
                e.NewValue = e.CurrentValue;
                return;
            }
            ActionWithArgument handlerArg = item.Tag as ActionWithArgument;
            handlerArg.Enabled = (e.NewValue == CheckState.Checked);
        }

        /// <summary>
        /// Resets the flag left false by MouseDown before opening the editor for the selected item.
        /// </summary>
        private void HandlersListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            _enableCheck = true;
            EditSelectedItemProperties();
        }

        private void HandlersListView_MouseDown(object sender, MouseEventArgs e)
        {
            _enableCheck = false;
        }

        private void HandlersListView_MouseUp(object sender, MouseEventArgs e)
        {
            Trace.WriteLine("up");
            _enableCheck = true;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The toolbar buttons and the context-menu items share the same click handlers; the Add
        /// menu item is never disabled, while Edit and Remove follow the selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockHandlersListControl));
            this.HandlersListView = new System.Windows.Forms.ListView();
            this.HandlerId = new System.Windows.Forms.ColumnHeader();
            this.HandlerName = new System.Windows.Forms.ColumnHeader();
            this.HandlersListContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddHandlerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditHandlerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveHandlerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.CreateHandlerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.EditHandlerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveHandlerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.SaveAsPresetToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.SelectPresetToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.HandlerDescr = new System.Windows.Forms.ColumnHeader();
            this.HandlersListContextMenuStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // HandlersListView
            // 
            resources.ApplyResources(this.HandlersListView, "HandlersListView");
            this.HandlersListView.CheckBoxes = true;
            this.HandlersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.HandlerId,
            this.HandlerName,
            this.HandlerDescr});
            this.HandlersListView.ContextMenuStrip = this.HandlersListContextMenuStrip;
            this.HandlersListView.FullRowSelect = true;
            this.HandlersListView.GridLines = true;
            this.HandlersListView.MultiSelect = false;
            this.HandlersListView.Name = "HandlersListView";
            this.HandlersListView.UseCompatibleStateImageBehavior = false;
            this.HandlersListView.View = System.Windows.Forms.View.Details;
            this.HandlersListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnHandlersListItemCheck);
            this.HandlersListView.SelectedIndexChanged += new System.EventHandler(this.OnHandlersListSelectedIndexChanged);
            this.HandlersListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.HandlersListView_MouseDoubleClick);
            this.HandlersListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HandlersListView_MouseDown);
            this.HandlersListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HandlersListView_MouseUp);
            // 
            // HandlerId
            // 
            resources.ApplyResources(this.HandlerId, "HandlerId");
            // 
            // HandlerName
            // 
            resources.ApplyResources(this.HandlerName, "HandlerName");
            // 
            // HandlersListContextMenuStrip
            // 
            this.HandlersListContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddHandlerToolStripMenuItem,
            this.EditHandlerToolStripMenuItem,
            this.RemoveHandlerToolStripMenuItem});
            this.HandlersListContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.HandlersListContextMenuStrip, "HandlersListContextMenuStrip");
            // 
            // AddHandlerToolStripMenuItem
            // 
            this.AddHandlerToolStripMenuItem.Image = global::ScheduleHandler.Properties.Resources.add;
            this.AddHandlerToolStripMenuItem.Name = "AddHandlerToolStripMenuItem";
            resources.ApplyResources(this.AddHandlerToolStripMenuItem, "AddHandlerToolStripMenuItem");
            this.AddHandlerToolStripMenuItem.Click += new System.EventHandler(this.CreateHandlerToolStripButton_Click);
            // 
            // EditHandlerToolStripMenuItem
            // 
            resources.ApplyResources(this.EditHandlerToolStripMenuItem, "EditHandlerToolStripMenuItem");
            this.EditHandlerToolStripMenuItem.Image = global::ScheduleHandler.Properties.Resources.change;
            this.EditHandlerToolStripMenuItem.Name = "EditHandlerToolStripMenuItem";
            this.EditHandlerToolStripMenuItem.Click += new System.EventHandler(this.EditHandlerToolStripButton_Click);
            // 
            // RemoveHandlerToolStripMenuItem
            // 
            resources.ApplyResources(this.RemoveHandlerToolStripMenuItem, "RemoveHandlerToolStripMenuItem");
            this.RemoveHandlerToolStripMenuItem.Image = global::ScheduleHandler.Properties.Resources.remove;
            this.RemoveHandlerToolStripMenuItem.Name = "RemoveHandlerToolStripMenuItem";
            this.RemoveHandlerToolStripMenuItem.Click += new System.EventHandler(this.RemoveHandlerToolStripButton_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CreateHandlerToolStripButton,
            this.EditHandlerToolStripButton,
            this.RemoveHandlerToolStripButton,
            this.SaveAsPresetToolStripButton,
            this.SelectPresetToolStripButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // CreateHandlerToolStripButton
            // 
            this.CreateHandlerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.CreateHandlerToolStripButton, "CreateHandlerToolStripButton");
            this.CreateHandlerToolStripButton.Name = "CreateHandlerToolStripButton";
            this.CreateHandlerToolStripButton.Click += new System.EventHandler(this.CreateHandlerToolStripButton_Click);
            // 
            // EditHandlerToolStripButton
            // 
            this.EditHandlerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.EditHandlerToolStripButton, "EditHandlerToolStripButton");
            this.EditHandlerToolStripButton.Name = "EditHandlerToolStripButton";
            this.EditHandlerToolStripButton.Click += new System.EventHandler(this.EditHandlerToolStripButton_Click);
            // 
            // RemoveHandlerToolStripButton
            // 
            this.RemoveHandlerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            resources.ApplyResources(this.RemoveHandlerToolStripButton, "RemoveHandlerToolStripButton");
            this.RemoveHandlerToolStripButton.Name = "RemoveHandlerToolStripButton";
            this.RemoveHandlerToolStripButton.Click += new System.EventHandler(this.RemoveHandlerToolStripButton_Click);
            // 
            // SaveAsPresetToolStripButton
            // 
            this.SaveAsPresetToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.SaveAsPresetToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.SaveAsPresetToolStripButton, "SaveAsPresetToolStripButton");
            this.SaveAsPresetToolStripButton.Image = global::ScheduleHandler.Properties.Resources.save_preset;
            this.SaveAsPresetToolStripButton.Name = "SaveAsPresetToolStripButton";
            this.SaveAsPresetToolStripButton.Click += new System.EventHandler(this.SaveAsPresetToolStripButton_Click);
            // 
            // SelectPresetToolStripButton
            // 
            this.SelectPresetToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.SelectPresetToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SelectPresetToolStripButton.Image = global::ScheduleHandler.Properties.Resources.select_preset;
            resources.ApplyResources(this.SelectPresetToolStripButton, "SelectPresetToolStripButton");
            this.SelectPresetToolStripButton.Name = "SelectPresetToolStripButton";
            this.SelectPresetToolStripButton.Click += new System.EventHandler(this.SelectPresetToolStripButton_Click);
            // 
            // HandlerDescr
            // 
            resources.ApplyResources(this.HandlerDescr, "HandlerDescr");
            // 
            // BlockHandlersListControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.HandlersListView);
            this.Name = "BlockHandlersListControl";
            this.HandlersListContextMenuStrip.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
