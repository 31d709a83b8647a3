/*
 * Hosts a list of value timers inside a plugin window and lets the user add, edit, copy and delete
 * them. The host calls SetSite first, which creates the DoValueTimer holding the items and
 * registers the control in a static list. ProcessConfig then adds timers parsed from config lines,
 * and ConfigFinished appends timers saved in the settings node, starts them and fills the list
 * view. Rows show clones for their text, while each row tag points at the live item that the
 * dialogs change. The static TimersAction starts or stops timers by ID across every registered
 * control, and DestroyWindow saves the items before the control is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Plugins.Properties;
using D3API.Common;

namespace Solrovan.Plugins {
  public class ValueTimer : UserControl, IBasePlugin, IWindowPlugin, IWindow, IConfigMember, IConfigPart {
    #region Consts
    #endregion
    #region Nested Types

    /// <summary>
    /// Argument object for the run and stop actions. It carries only the ID that RunTimerByName
    /// matches against TimerInfo.TimerID.
    /// </summary>
    public class TimerActionArgs : ICloneable, IVCSerializable, IVCDeserializable {
      public String ValueTimerName { get; set; }

      public TimerActionArgs() {
      }
      /// <summary>
      /// Private copy constructor that Clone uses, so copies come only through Clone.
      /// </summary>
      private TimerActionArgs(TimerActionArgs src) {
        ValueTimerName = src.ValueTimerName;
      }
      #region ICloneable Members
      public virtual object Clone() {
        return new TimerActionArgs(this);
      }
      #endregion
      #region IVCSerializable Members
      public void SaveTo(IValueContainer dst, ISerializeOptions options) {
        dst.SetValue("ValueTimerName", ValueTimerName);
      }
      #endregion
      #region IVCDeserializable Members
      public void LoadFrom(IValueContainer src) {
        // A missing key loads as an empty string. Parse stores empty IDs as null, so such an
        // argument matches no timer parsed from a config line.
        ValueTimerName = D3API.Common.ValueContainer.VCLoader.Load(src, "ValueTimerName", "");
      }
      #endregion
    }
    #endregion
    #region Variables
    /// <summary>
    /// Passed to DoValueTimer when SetSite creates it.
    /// </summary>
    private string LogEventID = "VALUE_TIMER";

    IPluginSite PluginSite = null;

    /// <summary>
    /// Stays null when the site does not implement IPluginSitePersist; SaveSettings and
    /// ConfigFinished then skip persistence entirely.
    /// </summary>
    private IValueContainer settingsContainer = null;
    /// <summary>
    /// Looked up in ConfigFinished, and created by SaveSettings on the first save if that lookup
    /// found nothing.
    /// </summary>
    private IValueContainer settingItemsContainer = null;

    /// <summary>
    /// Created in SetSite and cleared in Shutdown. Most members use it without a null check, so
    /// calling them before SetSite or after Shutdown throws.
    /// </summary>
    DoValueTimer _do = null;

    /// <summary>
    /// Shared across instances so a named action reaches timers in every open plugin window;
    /// guarded by locking the list itself.
    /// </summary>
    private static List<ValueTimer> AllInstances = new List<ValueTimer>();
    #endregion

    public ValueTimer() {
      InitializeComponent();
    }

    #region IBasePlugin Members
    public void Shutdown() {
      // The control leaves the shared list before _do is cleared, so a concurrent TimersAction
      // cannot reach it while its item list is null.
      lock(AllInstances)
        AllInstances.Remove(this);

      // Assumes SetSite ran first; _do is created there.
      _do.Shutdown();
      _do = null;

      PluginSite = null;
    }
    #endregion

    #region Control events

    /// <summary>
    /// Writes the whole current item list into the "SettingItems" node.
    /// </summary>
    private void SaveSettings() {
      if (settingsContainer == null)
        return;

      if (settingItemsContainer == null)
        settingItemsContainer = settingsContainer.CreateNode("SettingItems");

      _do.Items.SaveToContainer(settingItemsContainer);
    }
    #endregion

    #region IPluginControl Members
    /// <summary>
    /// Rebuilds every row from scratch. The view is cleared before the null check, so a missing
    /// item list leaves it empty.
    /// </summary>
    private void UpdateList(TimerInfo focused_item) {
      lstSettings.Items.Clear();

      if (_do == null || _do.Items == null)
        return;

      lstSettings.BeginUpdate();

      ListViewItem found_lvi = null;

      // Each row's Tag holds the live item, so Edit and Delete act on the real timer; the clone
      // only supplies display text.
      foreach (TimerInfo src_ti in _do.Items.Fixed) {
        // Clone copies under the source item's lock, so the row shows one consistent set of values
        // even while a timer thread updates the item.
        TimerInfo ti = (TimerInfo) src_ti.Clone();
        ListViewItem lvi = lstSettings.Items.Add(ti.TimerID);
        lvi.Tag = src_ti;
        // Grey marks timers that came from config lines rather than from saved settings.
        if (ti.FromVid)
          lvi.BackColor = Color.LightGray;
        lvi.SubItems.Add(ti.Description);

        lvi.SubItems.Add(ti.ValueName);
        lvi.SubItems.Add(ti.ValueServerAddress);
        // Formatted with the current culture, e.g. 12.5 shows as "12.50", or "12,50" under a comma
        // culture.
        lvi.SubItems.Add(ti.StartPos.ToString("0.00"));
        lvi.SubItems.Add(ti.StopPos.ToString("0.00"));
        lvi.SubItems.Add(ti.Autoreset ? Resources.On : Resources.Off);
        lvi.SubItems.Add(ti.IndAddress);
        lvi.SubItems.Add(ti.IndID);
        lvi.SubItems.Add(ti.DuGPIAddress);
        lvi.SubItems.Add(ti.DuGPI_COMName);
        lvi.SubItems.Add(ti.DuGPIBitNum.ToString());
        // The bit level is shown as "1" or "0" rather than as a boolean.
        lvi.SubItems.Add(ti.DuGPIBitVal ? "1" : "0");

        // Matching is by ValueName, so with duplicate names the last matching row is scrolled into
        // view.
        if (focused_item != null && ti.ValueName == focused_item.ValueName)
          found_lvi = lvi;
      }// foreach item

      lstSettings.EndUpdate();

      if (found_lvi != null)
        found_lvi.EnsureVisible();
    }// UpdateList

    public void SetSite(IPluginSite site) {
      PluginSite = site;
      if (PluginSite is IPluginSitePersist) {
        IPluginSitePersist psp = (IPluginSitePersist) PluginSite;
        settingsContainer = psp.GetSettingsNode(SettingsScope.PluginPersonal);
      }

      _do = new DoValueTimer(site.UniqueId, LogEventID);

      // The control is added only after _do exists, so TimersAction never meets a registered
      // control without items.
      lock (AllInstances)
        AllInstances.Add(this);
    }

    public bool CanDestroyWindow() {
      return true;
    }

    /// <summary>
    /// Any exception from creating the handle or reparenting is reported to the host as false.
    /// </summary>
    public bool CreateChildWnd(object parent_window) {
      try {
        CreateControl();
        Solrovan.Unisex.WindowRelator.SetParent(this, parent_window);
      } catch (Exception) {
        return false;
      }

      return true;
    }

    public void SetWindowPosSize(int x, int y, int cx, int cy) {
      Location = new Point(x, y);
      Size = new Size(cx, cy);
      // Passing true also repaints the child list view.
      Invalidate(true);
    }

    public void DestroyWindow() {
      // Settings are saved before disposal because the item list is unreachable afterwards.
      SaveSettings();
      Dispose();
    }

    #endregion

    #region IConfigMember Members

    /// <summary>
    /// A null batch is accepted as nothing to do; any line not starting with "TimerInfo" is
    /// ignored.
    /// </summary>
    public bool ProcessConfig(string[] strings) {
      if (strings == null)
        return true;

      try {
        // Expects at least two strings; fewer throws and the line is reported as failed.
        if (strings[0].StartsWith("TimerInfo")) {
          TimerInfo ti = new TimerInfo();
          // Parse swallows its own errors, so a malformed second string yields a timer with
          // default or partial values instead of a failed line.
          ti.Parse(strings[1]);
          // Set after Parse, since CopyFrom and Clone do not carry this flag.
          ti.FromVid = true;

          _do.Add(ti); 
        }
      } catch {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Must follow all ProcessConfig calls.
    /// </summary>
    public void ConfigFinished() {
      // configning timers from settings
      if (settingsContainer != null) {
        // Saved timers are appended after the config timers already added by ProcessConfig.
        settingItemsContainer = settingsContainer.FindNode("SettingItems");
        _do.Items.AppendFromContainer(settingItemsContainer);
      }

      // Timers start only after both config lines and saved settings are loaded.
      _do.Start();
      UpdateList(null);
    }

    #endregion

    private void toolStripMenuAdd_Click(object sender, EventArgs e) {
      // A null item opens the dialog for a new timer; the current list is passed along with it.
      EditTimerInfo dlg = new EditTimerInfo(_do.Items.Fixed, null);
      if (dlg.ShowDialog(this) == DialogResult.Cancel)
        return;

      TimerInfo new_item = dlg.Data;
      _do.Items.Add(new_item);
      UpdateList(new_item);
    }

    private void toolStripMenuEdit_Click(object sender, EventArgs e) {
      if (lstSettings.FocusedItem == null)
        return;

      TimerInfo exist_item = (TimerInfo) lstSettings.FocusedItem.Tag;
      EditTimerInfo dlg = new EditTimerInfo(_do.Items.Fixed, exist_item);
      if (dlg.ShowDialog(this) == DialogResult.Cancel)
        return;

      // Edits copy into the existing object so its running state and subscriptions survive.
      exist_item.CopyFrom(dlg.Data);
      // Scrolls to the edited row, which UpdateList finds by ValueName.
      UpdateList(exist_item);
    }

    private void toolStripMenuCopy_Click(object sender, EventArgs e) {
      if (lstSettings.FocusedItem == null)
        return;

      // Edits a clone so cancelling the dialog leaves the original untouched.
      TimerInfo copy_item = ((TimerInfo) lstSettings.FocusedItem.Tag).Clone() as TimerInfo;
      EditTimerInfo dlg = new EditTimerInfo(_do.Items.Fixed, copy_item);
      if (dlg.ShowDialog(this) == DialogResult.Cancel)
        return;

      TimerInfo new_item = dlg.Data;
      _do.Items.Add(new_item);
      UpdateList(new_item);
    }

    private void toolStripMenuDel_Click(object sender, EventArgs e) {
      if (lstSettings.SelectedItems.Count == 0)
        return;

      // Answering No cancels the whole delete.
      if (MessageBox.Show(Resources.msg_DeleteSelectedItems, Resources.Question,
          MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
        DialogResult.No)
        return;

      // Every selected row is removed, not just the focused one.
      foreach (ListViewItem lvi in lstSettings.SelectedItems)
        _do.Items.Remove((TimerInfo) lvi.Tag);

      UpdateList(null);
    }

    /// <summary>
    /// The last event wins. Clicking a new row first deselects the old one, then selects the new
    /// one, so the items end up enabled; deselecting one row of several disables them.
    /// </summary>
    private void lstSettings_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
      toolStripMenuEdit.Enabled = e.IsSelected;
      toolStripMenuCopy.Enabled = e.IsSelected;
      toolStripMenuDel.Enabled = e.IsSelected;
    }

    private void contextMenuStrip_Opening(object sender, CancelEventArgs e) {
      // With rows present, the enable state set on selection is kept.
      if (lstSettings.Items.Count != 0)
        return;

      toolStripMenuCopy.Enabled = false;
      toolStripMenuEdit.Enabled = false;
      toolStripMenuDel.Enabled = false;
    }

    /// <summary>
    /// Insert and Delete reuse the menu handlers, so Delete still asks for confirmation.
    /// </summary>
    private void lstSettings_KeyDown(object sender, KeyEventArgs e) {
      if (e.KeyValue == ((int) Keys.Insert))
        toolStripMenuAdd_Click(sender, new EventArgs());

      if (e.KeyValue == ((int) Keys.Delete))
        toolStripMenuDel_Click(sender, new EventArgs());
    }

    #region Action members

    /// <summary>
    /// Every timer with that ID is affected, not only the first.
    /// </summary>
    private void RunTimerByName(string name, bool run) {
      // Start and Stop each lock their own item, so timers are switched one at a time, not
      // atomically as a group.
      foreach (TimerInfo ti in _do.Items.Fixed)
        if (ti.TimerID == name) {
          if (run)
            ti.Start();
          else
            ti.Stop();
        }
    }

    /// <summary>
    /// Static entry point for both actions; act.Info.UID selects run or stop. Any other UID does
    /// nothing, although the list is still locked and walked.
    /// </summary>
    public static void TimersAction(IAction act, object obj, object param) {
      TimerActionArgs taa = param as TimerActionArgs;
      // Wrong argument types are logged and otherwise ignored.
      if (taa == null) {
        FentetorException.AssertAndLog("Wrong argumetn type", null);
        return;
      }

      // The action runs across all live plugin instances under the shared list lock.
      lock (AllInstances)
        foreach (ValueTimer vt in AllInstances)
          switch (act.Info.UID) {
          case "RunValueTimer":
            vt.RunTimerByName(taa.ValueTimerName, true);
            break;
          case "StopValueTimer":
            vt.RunTimerByName(taa.ValueTimerName, false);
            break;
          } // switch
    }

    /// <summary>
    /// The returned arguments have a null ValueTimerName until they are loaded or set.
    /// </summary>
    public static ICloneable CreateTimerActionArgs(IAction act) {
      return new TimerActionArgs();
    }
    #endregion

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private IContainer components;
    private ListView lstSettings;
    private ColumnHeader colValueName;
    private ColumnHeader colTimerID;
    private ColumnHeader colDescription;
    private ColumnHeader colValueServerAddress;
    private ColumnHeader colStartPos;
    private ColumnHeader colStopPos;
    private ColumnHeader colAutoreset;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem toolStripMenuAdd;
    private ToolStripMenuItem toolStripMenuEdit;
    private ToolStripMenuItem toolStripMenuDel;
    private ColumnHeader colIndAddress;
    private ColumnHeader colIndID;
    private ColumnHeader colDuGPIAddress;
    private ColumnHeader colDuGPICOMName;
    private ColumnHeader colDuGPIBitNum;
    private ColumnHeader colDuGPIBitValue;
    private ToolStripMenuItem toolStripMenuCopy;

    /// <summary>
    /// The column order here must match the subitem order in UpdateList: TimerID as the row text,
    /// then twelve subitems ending with the bit value. A double click is wired to the edit handler.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueTimer));
      this.lstSettings = new System.Windows.Forms.ListView();
      this.colTimerID = new System.Windows.Forms.ColumnHeader();
      this.colDescription = new System.Windows.Forms.ColumnHeader();
      this.colValueName = new System.Windows.Forms.ColumnHeader();
      this.colValueServerAddress = new System.Windows.Forms.ColumnHeader();
      this.colStartPos = new System.Windows.Forms.ColumnHeader();
      this.colStopPos = new System.Windows.Forms.ColumnHeader();
      this.colAutoreset = new System.Windows.Forms.ColumnHeader();
      this.colIndAddress = new System.Windows.Forms.ColumnHeader();
      this.colIndID = new System.Windows.Forms.ColumnHeader();
      this.colDuGPIAddress = new System.Windows.Forms.ColumnHeader();
      this.colDuGPICOMName = new System.Windows.Forms.ColumnHeader();
      this.colDuGPIBitNum = new System.Windows.Forms.ColumnHeader();
      this.colDuGPIBitValue = new System.Windows.Forms.ColumnHeader();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuAdd = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuEdit = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuCopy = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuDel = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // lstSettings
      // 
      resources.ApplyResources(this.lstSettings, "lstSettings");
      this.lstSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTimerID,
            this.colDescription,
            this.colValueName,
            this.colValueServerAddress,
            this.colStartPos,
            this.colStopPos,
            this.colAutoreset,
            this.colIndAddress,
            this.colIndID,
            this.colDuGPIAddress,
            this.colDuGPICOMName,
            this.colDuGPIBitNum,
            this.colDuGPIBitValue});
      this.lstSettings.ContextMenuStrip = this.contextMenuStrip;
      this.lstSettings.FullRowSelect = true;
      this.lstSettings.GridLines = true;
      this.lstSettings.HideSelection = false;
      this.lstSettings.Name = "lstSettings";
      this.lstSettings.ShowItemToolTips = true;
      this.lstSettings.UseCompatibleStateImageBehavior = false;
      this.lstSettings.View = System.Windows.Forms.View.Details;
      this.lstSettings.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstSettings_ItemSelectionChanged);
      this.lstSettings.DoubleClick += new System.EventHandler(this.toolStripMenuEdit_Click);
      this.lstSettings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstSettings_KeyDown);
      // 
      // colTimerID
      // 
      resources.ApplyResources(this.colTimerID, "colTimerID");
      // 
      // colDescription
      // 
      resources.ApplyResources(this.colDescription, "colDescription");
      // 
      // colValueName
      // 
      resources.ApplyResources(this.colValueName, "colValueName");
      // 
      // colValueServerAddress
      // 
      resources.ApplyResources(this.colValueServerAddress, "colValueServerAddress");
      // 
      // colStartPos
      // 
      resources.ApplyResources(this.colStartPos, "colStartPos");
      // 
      // colStopPos
      // 
      resources.ApplyResources(this.colStopPos, "colStopPos");
      // 
      // colAutoreset
      // 
      resources.ApplyResources(this.colAutoreset, "colAutoreset");
      // 
      // colIndAddress
      // 
      resources.ApplyResources(this.colIndAddress, "colIndAddress");
      // 
      // colIndID
      // 
      resources.ApplyResources(this.colIndID, "colIndID");
      // 
      // colDuGPIAddress
      // 
      resources.ApplyResources(this.colDuGPIAddress, "colDuGPIAddress");
      // 
      // colDuGPICOMName
      // 
      resources.ApplyResources(this.colDuGPICOMName, "colDuGPICOMName");
      // 
      // colDuGPIBitNum
      // 
      resources.ApplyResources(this.colDuGPIBitNum, "colDuGPIBitNum");
      // 
      // colDuGPIBitValue
      // 
      resources.ApplyResources(this.colDuGPIBitValue, "colDuGPIBitValue");
      // 
      // contextMenuStrip
      // 
      resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuAdd,
            this.toolStripMenuEdit,
            this.toolStripMenuCopy,
            this.toolStripMenuDel});
      this.contextMenuStrip.Name = "contextMenuStrip";
      this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
      // 
      // toolStripMenuAdd
      // 
      resources.ApplyResources(this.toolStripMenuAdd, "toolStripMenuAdd");
      this.toolStripMenuAdd.Name = "toolStripMenuAdd";
      this.toolStripMenuAdd.Click += new System.EventHandler(this.toolStripMenuAdd_Click);
      // 
      // toolStripMenuEdit
      // 
      resources.ApplyResources(this.toolStripMenuEdit, "toolStripMenuEdit");
      this.toolStripMenuEdit.Name = "toolStripMenuEdit";
      this.toolStripMenuEdit.Click += new System.EventHandler(this.toolStripMenuEdit_Click);
      // 
      // toolStripMenuCopy
      // 
      resources.ApplyResources(this.toolStripMenuCopy, "toolStripMenuCopy");
      this.toolStripMenuCopy.Name = "toolStripMenuCopy";
      this.toolStripMenuCopy.Click += new System.EventHandler(this.toolStripMenuCopy_Click);
      // 
      // toolStripMenuDel
      // 
      resources.ApplyResources(this.toolStripMenuDel, "toolStripMenuDel");
      this.toolStripMenuDel.Name = "toolStripMenuDel";
      this.toolStripMenuDel.Click += new System.EventHandler(this.toolStripMenuDel_Click);
      // 
      // ValueTimer
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lstSettings);
      this.Name = "ValueTimer";
      this.contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
