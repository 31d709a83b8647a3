/*
 * Shows indicator setting items in a read-only grid with a live level indicator per row, plus a
 * larger indicator mirroring the selected row, and lets the user add, edit, copy or delete items
 * from a context menu. The host calls SetSite first, which creates the DoIndicatorInfoSource
 * worker and subscribes to its values. It then passes ProcessConfig lines and calls
 * ConfigFinished, which loads saved items, starts the worker, binds the grid and starts the
 * background watcher. Values arrive through setIndicatorValues, which stamps each item's
 * LastValue. The watcher marks items as errored when values stop and keeps repainting the
 * indicator column; DestroyWindow saves the items before disposing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using D3API.Common.Generic;
using D3API.Generic;
using Solrovan;
using Solrovan.Helpers;
using Solrovan.Unisex;
using Solrovan.Plugins.Properties;
using NetHelpers.Localized;
using System.Threading;

namespace Solrovan.Plugins
{
    [LocalizedCategoryAttribute(
        "txt_Category_Value_Server", typeof(D3API.Common.Properties.Resources))]
    [LocalizedDisplayName("txt_IndicatorInfoSource", typeof(Resources))]
    [LocalizedDescription("txt_IndicatorInfoSource_descr", typeof(Resources))]
    public partial class IndicatorInfoSource : UserControl, IBasePlugin, IConfigMember,
        IWindowPlugin
    {
        private const string log_sub_id = "IndicatorInfoSource";
        /// <summary>
        /// Passed to the DoIndicatorInfoSource constructor in SetSite.
        /// </summary>
        private string LogEventID = "INDICATOR_INFO_SOURCE";

        private IPluginSite PluginSite;
        /// <summary>
        /// Stays null when the site does not implement IPluginSitePersist, which turns both loading
        /// in ConfigFinished and saving in SaveSettings into no-ops.
        /// </summary>
        private IValueContainer settingsContainer;
        /// <summary>
        /// The "SettingItems" child node, found in ConfigFinished or created on the first save when
        /// it was not found.
        /// </summary>
        private IValueContainer settingItemsContainer;

        /// <summary>
        /// Grid row last entered, -1 until one is. setIndicatorValues compares it with the item's
        /// index in _do.Items, so it relies on the grid rows following the collection order of its
        /// binding.
        /// </summary>
        private int selectedRow = -1;
        private DoIndicatorInfoSource _do;
        
        /// <summary>
        /// Written on the UI thread by CanDestroyWindow and read by the background loop, hence
        /// volatile.
        /// </summary>
        private volatile bool destroy = false;

        public IndicatorInfoSource()
        {
            // The overrides below must follow InitializeComponent, which creates the columns with
            // integer limits of 0 to 100. For example, ReleaseMlt then accepts 0 to 99999.99 with
            // two decimals in steps of 0.1; Minimum stays 0.
            InitializeComponent();

            colReleaseMlt.Maximum = Convert.ToDecimal(99999.99);
            colReleaseMlt.DecimalPlaces = 2;
            colReleaseMlt.Increment = Convert.ToDecimal(0.1);

            colPeakHoldTime.DecimalPlaces = 0;
            colPeakHoldTime.Maximum = Convert.ToDecimal(9999);

            colPeakFallDbSec.Maximum = Convert.ToDecimal(99999.99);
            colPeakFallDbSec.DecimalPlaces = 2;
            colPeakFallDbSec.Increment = Convert.ToDecimal(0.1);

            colRateHz.Maximum = Convert.ToDecimal(99999.99);
            colRateHz.DecimalPlaces = 2;
            colRateHz.Increment = Convert.ToDecimal(1);

            colLowestDbfs.Maximum = Convert.ToDecimal(99999.99);
            colLowestDbfs.DecimalPlaces = 2;
            colLowestDbfs.Increment = Convert.ToDecimal(1);
        }

        #region IBasePlugin Members

        public void SetSite(IPluginSite site)
        {
            PluginSite = site;
            // Without persistence, items can come only from ProcessConfig and the menu, and
            // nothing is saved.
            if (PluginSite is IPluginSitePersist)
            {
                IPluginSitePersist service =
                    (IPluginSitePersist)PluginSite;
                settingsContainer = service.GetSettingsNode(
                    SettingsScope.PluginPersonal);
            }            

            // Must run before ProcessConfig and ConfigFinished, which both use _do.
            _do = new DoIndicatorInfoSource(site.UniqueId, LogEventID, 25);
            _do.SetIndicatorEvent += 
                new DoIndicatorInfoSource.SetIndicatorEventHandler(setIndicatorValues);
        }

        public void Shutdown()
        {
            _do.Shutdown();
            // Later value callbacks then return early on the null check in setIndicatorValues.
            _do = null;

            PluginSite = null;
        }

        #endregion

        #region IWindowPlugin Members

        public bool CanDestroyWindow()
        {
            // Sets both the flag and the cancellation request; the loop sees them only between
            // passes, so it can take about 1.1 seconds to end.
            destroy = true;
            bkgIfError.CancelAsync();
            return true;
        }

        public bool CreateChildWnd(object parent_window)
        {
            try
            {
                CreateControl();
                WindowRelator.SetParent(this, parent_window);
            }
            catch (Exception)
            {
                // Failure to create or reparent the control is reported as false rather than
                // thrown.
                return false;
            }
            return true;
        }

        public void DestroyWindow()
        {
            // Saves first, because after Dispose the control is no longer usable.
            SaveSettings();
            Dispose();
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            Location = new Point(x, y);
            Size = new Size(cx, cy);
            Invalidate(true);
        }

        #endregion
        
        private void SaveSettings()
        {
            if (settingsContainer == null)
                return;            

            if (settingItemsContainer == null)
                settingItemsContainer = settingsContainer.CreateNode("SettingItems", null);

            // Writes every current item, including those that came from ProcessConfig.
            _do.Items.SaveToContainer(settingItemsContainer);
        }

        #region IConfigPart Members

        public void ConfigFinished()
        {
            if (settingsContainer != null)
            {
                settingItemsContainer = settingsContainer.FindNode("SettingItems");
                // Appends the stored items to any already added by ProcessConfig.
                _do.Items.AppendFromContainer(settingItemsContainer);
            }

            _do.Start();
            UpdateList();
            // BackgroundWorker throws if it is already running, so this method must be called only
            // once.
            bkgIfError.RunWorkerAsync();
        }

        public bool ProcessConfig(String[] strings)
        {
            if (strings == null)
                return true;

            try
            {
                // strings[0] is a key matched by prefix and strings[1] its value. A missing value
                // or a failed parse returns false, while unknown keys are ignored and return true.
                if (strings[0].StartsWith("RequestFreq"))
                {
                    _do.FPS = int.Parse(strings[1]);
                }

                if (strings[0].StartsWith("SettingItem"))
                {
                    SettingItem item = new SettingItem();
                    item.Parse(strings[1]);
                    // Items created here are flagged FromVid, unlike items added from the menu.
                    item.FromVid = true;
                    _do.Items.Add(item);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion

        public void setIndicatorValues(SettingItem item, float peakL, float peakR, float smkL, float smkR)
        {
            if (item == null || _do == null)
                return;
            
            // Items no longer in the collection, such as deleted ones, are ignored.
            int rowIndex = _do.Items.IndexOf(item); 
            if (rowIndex == -1)
                return;

            // Clearing Error and stamping LastValue restarts the watcher's five-second timeout for
            // this item.
            item.IndControl.Error = false; 
            item.LastValue = DateTime.Now;
            // The large indicator follows only the row last entered.
            if (selectedRow == rowIndex)
            {
                lrWaveIndicator.SetL(smkL, peakL);
                lrWaveIndicator.SetR(smkR, peakR);
                lrWaveIndicator.Active = true;
            }
            
            item.IndControl.SetL(smkL, peakL);
            item.IndControl.SetR(smkR, peakR);
            item.IndControl.Active = true;
            item.IndControl.UpdateTime = DateTime.Now;
        }

        #region Events
        private void gridSettings_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            selectedRow = e.RowIndex;
            // Clears the large indicator so it does not keep the previous row's levels until a
            // value arrives for the new one.
            lrWaveIndicator.SetEmpty();
        }

        private void bkgIfError_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so changes to Enabled are marshalled to the UI thread
            // with BeginInvoke.
            MethodInvoker invokF = delegate()
            {
                lrWaveIndicator.Enabled = lrWaveIndicator.Active;
            };

            while (!destroy)
            {
                if (bkgIfError.CancellationPending)
                    return;
                try
                {
                    if (lrWaveIndicator.Enabled != lrWaveIndicator.Active)
                        this.BeginInvoke(invokF);                                  
                    
                    // Iterates a snapshot array rather than the live collection.
                    SettingItem[] items = _do.Items.Fixed;
                    for (int i = 0; i < items.Length; i++)
                    {
                        MethodInvoker invok = null;
                        {
                            SettingItem item = items[i];
                            // Errored items are skipped, so their Enabled state is not synced and
                            // their error is not re-checked until setIndicatorValues clears it.
                            if (item.IndControl.Error)
                                continue;
                        }

                        SettingItem item1 = items[i];
                        {
                            if (item1.IndControl.Enabled != item1.IndControl.Active)
                                invok = delegate()
                                {
                                    item1.IndControl.Enabled = item1.IndControl.Active;
                                };

                            if (invok != null)
                                this.BeginInvoke(invok);
                        }

                        TimeSpan ts = DateTime.Now - item1.LastValue; 
                        // TotalSeconds is truncated to an int: 6.0 s since the last value gives 6
                        // > 5, which is an error, while 5.9 s gives 5, which is not. Inactive
                        // items never enter error.
                        item1.IndControl.Error = item1.IndControl.Active && (int)ts.TotalSeconds > 5; 
                        if (item1.IndControl.Error && i != -1)
                            gridSettings.InvalidateCell(0, i);         

                    }

                }
                catch { }

                // Pauses about 1.1 seconds in 11 steps of 100 ms, since the counter runs from 10
                // down to 0. Each step repaints column 0 (colIndicator) of every row and the large
                // indicator.
                int waitTime = 10;
                while (waitTime-- >= 0)
                {
                    Thread.Sleep(100);
                    for (int i = 0; i < gridSettings.RowCount; i ++)
                    {
                        try
                        {
                            // A failing repaint of one cell does not stop the others.
                            gridSettings.InvalidateCell(0, i);
                        }
                        catch { }
                    }
                    lrWaveIndicator.Invalidate();
                }
            }
        }

        #endregion

        private void UpdateList()
        {
            // Resetting to null first forces the grid to rebind even though the same collection
            // instance is assigned again.
            itemsSettingsCollectionBindingSource.DataSource = null;
            itemsSettingsCollectionBindingSource.DataSource = _do.Items;
        }
        
        private void toolStripMenuAdd_Click(object sender, EventArgs e)
        {
            // The edit form receives the current items; Cancel leaves the list unchanged.
            EditSettingItem editForm = new EditSettingItem(_do.Items.Fixed, null);
            DialogResult dResult  = editForm.ShowDialog(this);
            if (dResult == DialogResult.Cancel)
                return;

            SettingItem settingItem = editForm.Data;
            // Subscribes the new item to the worker's sender before adding it.
            settingItem.UpdateMtr += _do.SendIndicatorValues;
            _do.Items.Add(settingItem);
            UpdateList();
        }
        
        private void toolStripMenuEdit_Click(object sender, EventArgs e)
        {
            if (gridSettings.SelectedRows.Count == 0)
                return;
            
            // Only the first selected row is edited, and the original is swapped for the form's
            // result in place.
            SettingItem settingItem = (SettingItem)gridSettings.SelectedRows[0].DataBoundItem;
            EditSettingItem editForm = new EditSettingItem(_do.Items.Fixed, settingItem);
            DialogResult dResult = editForm.ShowDialog(this);
            if (dResult == DialogResult.Cancel)
                return;

            SettingItem settingItem2 = editForm.Data;
            _do.Items.Replace(settingItem, settingItem2);
            UpdateList();
        }

        private void toolStripMenuCopy_Click(object sender, EventArgs e)
        {
            if (gridSettings.SelectedRows.Count == 0)
                return;

            SettingItem settingItem = (SettingItem)gridSettings.SelectedRows[0].DataBoundItem;
            // Edits a clone so that cancelling leaves the original item untouched.
            SettingItem settingItemEdit = settingItem.Clone() as SettingItem;
            EditSettingItem editForm = new EditSettingItem(_do.Items.Fixed, settingItemEdit);
            DialogResult dResult = editForm.ShowDialog(this);
            if (dResult == DialogResult.Cancel)
                return;

            SettingItem settingItemNew = editForm.Data;
            settingItemNew.UpdateMtr += _do.SendIndicatorValues;
            _do.Items.Add(settingItemNew);
            UpdateList();
        }
        
        private void toolStripMenuDel_Click(object sender, EventArgs e)
        {
            if (gridSettings.SelectedRows.Count == 0)
                return;

            if (MessageBox.Show(Resources.msg_DeleteSelectedItems, Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // Removes every selected item from the collection, not from the grid, which is
            // refreshed afterwards by UpdateList.
            foreach (DataGridViewRow row in gridSettings.SelectedRows)
                _do.Items.Remove((SettingItem)row.DataBoundItem);

            UpdateList();
        }

        private void gridSettings_RowContextMenuStripNeeded(object sender, DataGridViewRowContextMenuStripNeededEventArgs e)
        {
            // A right-click outside a row gives RowIndex -1, which disables the row actions while
            // leaving Add enabled.
            bool itemisSelected = e.RowIndex != -1;
            toolStripMenuCopy.Enabled = itemisSelected;
            toolStripMenuEdit.Enabled = itemisSelected;           
            toolStripMenuDel.Enabled = itemisSelected;
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Only disables the actions on an empty grid; re-enabling them is left to the row
            // handler above.
            if (gridSettings.Rows.Count <= 0)
            {
                toolStripMenuCopy.Enabled = false;
                toolStripMenuEdit.Enabled = false;
                toolStripMenuDel.Enabled = false;
            }
        }
    }
}
