/*
 * Shows a list of text items and keeps each in step with a value on a value server through the _do
 * object, which owns the item list, the connection and the read and write requests. The host calls
 * SetSite first, which creates _do and hooks its events. It then calls ProcessConfig once per
 * configuration line, then ConfigFinished, which merges saved items, starts _do and builds the
 * list. DestroyWindow saves the items back. Handlers for _do events use InvokeRequired and Invoke
 * to run their UI work on the control's thread.
 */
using D23API;
using D3API.Generic;
using Solrovan.Plugins.Properties;
using Solrovan.Unisex;
using System;
using System.Windows.Forms;

namespace Solrovan.Plugins
{
    public partial class ValueTextEditor
        : UserControl, IBasePlugin, IWindowPlugin, IWindow, IConfigMember, IConfigPart
    {
        private IPluginSite PluginSite = null;
        private IValueContainer settingsContainer = null;
        /// <summary>
        /// Child node holding saved items; it is found in ConfigFinished or created on the first
        /// save.
        /// </summary>
        private IValueContainer settingItemsContainer = null;

        private global::ValueTextEditor.DoValueTextEditor _do;

        public ValueTextEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Without a persisting site settingsContainer stays null, and items are neither loaded nor
        /// saved. Clear leaves the list empty until ConfigFinished rebuilds it.
        /// </summary>
        public void SetSite(IPluginSite site)
        {
            this.PluginSite = site;
            if (this.PluginSite is IPluginSitePersist)
            {
                IPluginSitePersist persist_site = (IPluginSitePersist)this.PluginSite;
                this.settingsContainer = persist_site.GetSettingsNode(SettingsScope.PluginShared);
            }
            this._do = new global::ValueTextEditor.DoValueTextEditor(site.UniqueId, this.LogEventID);
            this._do.ReceivedSetValue += new Action<Events.IEvent>(_do_ReceivedSetValue);
            this._do.Connected += new Action<bool>(_do_Connected);

            this.Clear();
        }

        /// <summary>
        /// Shows the connection state in the toolbar label and disables item editing while
        /// disconnected.
        /// </summary>
        private void _do_Connected(bool connected)
        {
            MethodInvoker mi = new MethodInvoker(() =>
            {
                if (connected)
                {
                    this.lblInfo.ForeColor = System.Drawing.Color.Black;
                    this.lblInfo.Text = Resources.msg_ConnectionEstablished;
                }
                else
                {
                    this.lblInfo.ForeColor = System.Drawing.Color.Red;
                    this.lblInfo.Text = Resources.msg_ConnectionNotEstablished;
                }
                this.listPanel.Enabled = connected;
            });

            if (this.InvokeRequired)
            {
                this.Invoke(mi);
            }
            else
            {
                mi();
            }
        }

        /// <summary>
        /// The value ID is the part of the event type after the first colon, so "x:v1" yields "v1".
        /// An event without a "format" entry resets that item to plain with null text. Otherwise
        /// the format is parsed by enum name and the "value" entry supplies the text.
        /// </summary>
        private void _do_ReceivedSetValue(Events.IEvent evt)
        {
            if (evt == null)
            {
                return;
            }
            string valueID = evt.Type.Split(new char[] { ':' })[1];

            SettingItem.EValueTextFormat format;
            object evt_section = evt.GetValue("format");
            if (evt_section == null)
            {
                ResetValueFromEvent(valueID, SettingItem.EValueTextFormat.plain, null);
                return;
            }
            format = (SettingItem.EValueTextFormat)Enum.Parse(typeof(SettingItem.EValueTextFormat), (string)evt_section);
            string text_value = (string)evt.GetValue("value");
            ResetValueFromEvent(valueID, format, text_value);
        }

        /// <summary>
        /// Re-enters itself on the UI thread, then updates only the first item whose ValueName
        /// matches. It pushes that item's new text into every list control bound to the same item
        /// object. The cast in the inner loop holds because UpdateList adds only ItemControl
        /// instances.
        /// </summary>
        private void ResetValueFromEvent(string valueID, SettingItem.EValueTextFormat format, string text_value)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => ResetValueFromEvent(valueID, format, text_value)));
                return;
            }
            SettingItem[] items = this._do.Items.Fixed;
            MethodInvoker mi;
            foreach (SettingItem item in items)
            {
                if (item.ValueName == valueID)
                {
                    foreach (ItemControl ctrl in this.listPanel.Controls)
                    {
                        mi = null;
                        if (ctrl.Item == item)
                        {
                            item.Format = format;
                            item.CurrentText = text_value;
                            if (mi == null)
                            {
                                mi = new MethodInvoker(() => ctrl.ValueTextFromEvent(item.CurrentText));
                            }
                            this.Invoke(mi);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// _do is null after this, so methods that use it, including SaveSettings, have to run
        /// before it.
        /// </summary>
        public void Shutdown()
        {
            this._do.Shutdown();

            this._do = null;

            this.PluginSite = null;
        }

        /// <summary>
        /// Creates the SettingItems node if ConfigFinished found none, then writes all items into
        /// it.
        /// </summary>
        private void SaveSettings()
        {
            if (this.settingsContainer == null)
            {
                return;
            }
            if (this.settingItemsContainer == null)
            {
                this.settingItemsContainer = this.settingsContainer.CreateNode("SettingItems", null);
            }
            this._do.Items.SaveToContainer(this.settingItemsContainer);
        }

        /// <summary>
        /// Rebuilds the list with one 120-pixel ItemControl per item and grays out items that came
        /// from configuration. It sends a read for each item so its text arrives later through
        /// ReceivedSetValue.
        /// </summary>
        private void UpdateList(SettingItem focused_item)
        {
            this.Clear();

            if (this._do == null || this._do.Items == null)
            {
                return;
            }

            foreach (SettingItem item in this._do.Items)
            {
                ItemControl lvitem = new global::Solrovan.Plugins.ItemControl(item);
                lvitem.Height = 120;
                lvitem.SetText += new Func<SettingItem, string, bool>(lvitem_SetText);
                lvitem.CancelText += new Func<SettingItem, bool>(lvitem_ReadText);
                if (item.FromVid)
                {
                    lvitem.BackColor = System.Drawing.Color.LightGray;
                }
                this._do.SendRead(item);
                this.listPanel.Controls.Add(lvitem);
            }
        }

        private ItemControl focused_control;

        /// <summary>
        /// The formatting buttons are disabled and the focused control dropped because the controls
        /// they acted on are being removed.
        /// </summary>
        private void Clear()
        {
            this.tlsHtmlB.Enabled = false;
            this.tlsHtmlU.Enabled = false;
            this.tlsHtmlI.Enabled = false;

            this.listPanel.Controls.Clear();
            this.focused_control = null;
        }

        private bool lvitem_ReadText(SettingItem item)
        {
            return this._do.SendRead(item);
        }

        /// <summary>
        /// The text is stored on the item before SendWrite so the write carries the new value;
        /// SendWrite's result goes back to the control.
        /// </summary>
        private bool lvitem_SetText(SettingItem item, string value)
        {
            item.CurrentText = value;
            return this._do.SendWrite(item);
        }

        public bool CanDestroyWindow()
        {
            return true;
        }

        /// <summary>
        /// The handle is created before reparenting; any exception is reported as false.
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
            this.Location = new System.Drawing.Point(x, y);
            this.Size = new System.Drawing.Size(cx, cy);

            this.Invalidate(true);
        }

        /// <summary>
        /// Items are saved before the control is disposed.
        /// </summary>
        public void DestroyWindow()
        {
            this.SaveSettings();

            this.Dispose();
        }

        /// <summary>
        /// strings[0] is a key matched by prefix and strings[1] is its value. A null array counts
        /// as nothing to do, while a line without a second element makes the method return false. A
        /// "SettingItem" line with the value v1;"Title";0 adds an item flagged as coming from
        /// configuration.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            if (strings == null)
            {
                return true;
            }
            try
            {
                if (strings[0].StartsWith("ValueServerAddress"))
                {
                    this._do.ValueServerAddress = strings[1].Trim();
                }
                if (strings[0].StartsWith("SettingItem"))
                {
                    SettingItem item = new SettingItem();
                    item.Parse(strings[1]);
                    item.FromVid = true;
                    this._do.Add(item);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saved items are appended after those from configuration. _do is started before the list
        /// is built, so it is running when UpdateList sends its reads.
        /// </summary>
        public void ConfigFinished()
        {
            if (this.settingsContainer != null)
            {
                this.settingItemsContainer = this.settingsContainer.FindNode("SettingItems");
                this._do.Items.AppendFromContainer(this.settingItemsContainer);
            }

            this._do.Start();
            this.UpdateList(null);
        }

        private string LogEventID = "VALUE_TEXT_EDITOR";

        /// <summary>
        /// Cancel leaves everything unchanged. Otherwise the new address is applied and the list
        /// rebuilt, since the dialog is given _do and its items.
        /// </summary>
        private void tlsSetting_Click(object sender, EventArgs e)
        {
            frmSetting frm = new frmSetting(this._do);
            frm.ValueServerAddress = this._do.ValueServerAddress;
            if (frm.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            this._do.ValueServerAddress = frm.ValueServerAddress;
            this.UpdateList(null);
        }

        /// <summary>
        /// The formatting buttons act on focused_control and do nothing while it is null.
        /// </summary>
        private void tlsHtmlB_Click(object sender, EventArgs e)
        {
            if (this.focused_control == null)
            {
                return;
            }
            this.focused_control.SetB();
        }

        private void tlsHtmlU_Click(object sender, EventArgs e)
        {
            if (this.focused_control == null)
            {
                return;
            }
            this.focused_control.SetU();
        }

        private void tlsHtmlI_Click(object sender, EventArgs e)
        {
            if (this.focused_control == null)
            {
                return;
            }
            this.focused_control.SetI();
        }
    }
}
