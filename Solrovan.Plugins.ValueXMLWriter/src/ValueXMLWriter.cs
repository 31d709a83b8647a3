/*
 * Bridges value events to XML files and to an optional follow-up program. DoValueXMLWriter holds
 * the configured SettingItem entries: each update of its Items collection subscribes to SET_VALUE
 * events for that value name and asks the value server for the current value with a GET_VALUE
 * event. When a SET_VALUE event arrives, EventSetValue finds the matching item, serializes the
 * event to XML, writes it to the item's file with retries, and then runs the item's program if one
 * is set. EditSettingItem is the dialog that edits one SettingItem, and SettingItem converts
 * itself to and from a semicolon-separated line.
 */
namespace Solrovan.Plugins
{
    using Solrovan.Events;
    using Solrovan.Sys;
    using D3API.Common;
    using D3API.Generic;
    using System;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.IO;

    class DoValueXMLWriter
    {
        /// <summary>
        /// Placed as the Sender of every outgoing GET_VALUE event.
        /// </summary>
        string sender;


        public DoValueXMLWriter(string sender, IEventServerConnection event_subscription)
        {
            this.sender = sender;
            this.EventSubscription = event_subscription;

            // Once this handler is attached, every update of Items subscribes the item and
            // requests its value.
            Items.Update += UpdateItem;
        }

        /// <summary>
        /// Settings the writer acts on. EventSetValue looks items up by ValueName in its Fixed
        /// view.
        /// </summary>
        public volatile SettingItemCollection<SettingItem> Items = new SettingItemCollection<SettingItem>();
        IEventServerConnection EventSubscription = null;
        /// <summary>
        /// Items with an empty ValueName are skipped. Otherwise the SET_VALUE subscription goes to
        /// the module of ValueServerAddressMID, and to its host only when one is set. A GET_VALUE
        /// request is then fired, so the first value arrives without waiting for a change.
        /// </summary>
        public void UpdateItem(ISettingItem item)
        {
            var value_name = item as SettingItem;
            if (string.IsNullOrEmpty(value_name.ValueName)) return;

            string event_type = string.Format("SET_VALUE:{0}", value_name.ValueName);
            if (!string.IsNullOrEmpty(value_name.ValueServerAddressMID.Host))
            {
                EventSubscription.Subscribe(event_type, value_name.ValueServerAddressMID.Module, null, value_name.ValueServerAddressMID.Host);
            }
            else
            {
                EventSubscription.Subscribe(event_type, value_name.ValueServerAddressMID.Module, null);
            }

            var ev = EventManager.CreateFentetorEvent();
            ev.Type = string.Format("GET_VALUE:{0}", value_name.ValueName);
            ev.Receiver = value_name.ValueServerAddress;
            ev.Sender = sender;

            EventManager.FireEvent(ev);
        }

        internal void Add(SettingItem item)
        {
            if (item == null) return;
            Items.Add(item);
        }

        internal void EventSetValue(IEvent incoming)
        {
            // The type must have exactly two parts. For example, "SET_VALUE:Temp" gives
            // ["SET_VALUE", "Temp"], while a name that itself contains ':' gives three parts and
            // is ignored.
            var value_name = incoming.Type.Split(':');
            if (value_name.Length != 2) return;

            string valueId = value_name[1];
            try
            {
                // The first item with this ValueName wins, and an event for a name with no item is
                // dropped.
                var x = Items.Fixed.Where(n => n.ValueName == valueId).FirstOrDefault();
                if (x == null) return;

                Do(x, ((IXmlSerialize)incoming).SaveToXmlStr());
            }
            catch (Exception ex)
            {
                // Write failures rethrown by Do end up here, so they are only logged.
                DebugLog.DoDbgLog("MAIN", "DoValuesToXMLWriter", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
        }

        /// <summary>
        /// The file is written before the program starts, and the program runs only after a
        /// successful write.
        /// </summary>
        void Do(SettingItem item, string xml)
        {
            string executeApp = null;
            if (!string.IsNullOrEmpty(item.ExecuteApp))
            {
                // A null WorkPath becomes empty, so ExecuteApp is used on its own. If ExecuteApp
                // is a rooted path, Path.Combine returns it unchanged.
                executeApp = Path.Combine(item.WorkPath == null ? string.Empty : item.WorkPath, item.ExecuteApp);
            }

            if (string.IsNullOrEmpty(item.FileName)) return;
            try
            {
                // Runs the async write on the thread pool and blocks until it finishes, so any
                // final write exception reaches the caller.
                var x = Task.Run(() => TryWriteAsync(item, xml));
                x.GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                throw;
            }

            if (executeApp == null) return;
            try
            {
                // %FILE% is replaced with the quoted file name. For example, "-i %FILE%" with
                // C:\out\v.xml gives -i "C:\out\v.xml". Program failures are logged and not
                // propagated.
                CmdShell.Run(executeApp, item.Arguments.Replace("%FILE%", string.Format("\"{0}\"", item.FileName)), true, false, item.WaitOption);
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("MAIN", "DoValuesToXMLWriter", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
        }

        private async Task TryWriteAsync(SettingItem item, string xml)
        {
            // The default Encoding.UTF8 carries a byte-order mark, which StreamWriter writes at
            // the start of the emptied file.
            Encoding encoding = Encoding.UTF8;
            if (!string.IsNullOrEmpty(item.Codepage))
            {
                // "ANSI" is matched case-insensitively and selects the system default code page.
                // Any other name goes to Encoding.GetEncoding, which throws on an unknown name
                // before any attempt is made.
                if (string.Compare(item.Codepage, "ANSI", true) == 0)
                {
                    encoding = Encoding.Default;
                }
                else
                {
                    encoding = Encoding.GetEncoding(item.Codepage);
                }
            }

            // Makes up to three attempts with 200 ms pauses. Success breaks out before the delay,
            // and the third failure throws, so at most 400 ms is spent waiting.
            for (int i=0; i<3; i++)
            {
                try
                {
                    // OpenOrCreate followed by SetLength(0) truncates the file, so a shorter value
                    // leaves no tail of the old content. FileShare.Read lets readers open the file
                    // during the write.
                    using (var fs = new FileStream(item.FileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
                    {
                        fs.SetLength(0);
                        using (var sw = new StreamWriter(fs, encoding))
                        {
                            // WriteLineAsync appends a line terminator after the XML.
                            await sw.WriteLineAsync(xml).ConfigureAwait(false);
                        }
                    }
                    break;
                }
                catch (Exception ex)
                {
                    if (i == 2)
                    {
                        DebugLog.DoDbgLog("MAIN", "DoValuesToXMLWriter", "File was not opened for write. Operation failed", EVT_LOG_TYPE.DL_NONE);
                        throw ex;
                    }
                    else
                    {
                        DebugLog.DoDbgLog("MAIN", "DoValuesToXMLWriter", "File was not opened for write. Sleep 200ms", EVT_LOG_TYPE.DL_NONE);
                    }
                }
                await Task.Delay(200).ConfigureAwait(false);
            }
        }
    }

    public partial class EditSettingItem : System.Windows.Forms.Form
    {
        /// <summary>
        /// Existing items, used only to reject a duplicate ValueName on close.
        /// </summary>
        SettingItem[] Items = null;
        SettingItem source;
        public SettingItem Source
        {
            get { return source; }
            // Copies the item into the controls, and a null source clears them. WaitOption 0
            // selects "do not wait", -1 selects "wait indefinitely", and a positive value selects
            // the timed option and fills numWait, whose designer range is 1 to 9999. Other
            // negative values leave the radio buttons as they were.
            set
            {
                source = value;
                this.txtValueName.Text = source == null ? null : source.ValueName;
                this.txtSaveFilename.Text = source == null ? null : source.FileName;
                this.cmbCodepage.Text = source == null ? null : source.Codepage;
                this.txtExecute.Text = source == null ? null : source.ExecuteApp;
                this.txtArguments.Text = source == null ? null : source.Arguments;
                this.txtWorkPath.Text = source == null ? null : source.WorkPath;

                if (source == null || source.WaitOption == 0)
                {
                    this.rbtDoNotWait.Checked = true;
                }
                else if (source.WaitOption == -1)
                {
                    this.rbtWaitindefinitely.Checked = true;
                }
                else if (source.WaitOption > 0)
                {
                    this.rbtWait.Checked = true;
                    this.numWait.Value = Convert.ToDecimal(source.WaitOption);
                }
                this.txtHost.Text = source == null ? null : source.ValueServerAddress;
            }
        }

        public SettingItem Data
        {
            // Each read builds a new SettingItem from the trimmed control text. FromVid is carried
            // over from Source, since the dialog has no control for it.
            get
            {
                return new SettingItem()
                {
                    FromVid = Source == null ? false : Source.FromVid,
                    ValueName = this.txtValueName.Text.Trim(),
                    FileName = this.txtSaveFilename.Text.Trim(),
                    Codepage = this.cmbCodepage.Text.Trim(),
                    ExecuteApp = this.txtExecute.Text.Trim(),
                    Arguments = this.txtArguments.Text.Trim(),
                    WorkPath = this.txtWorkPath.Text.Trim(),
                    WaitOption = getWaitOprion(),
                    ValueServerAddress = this.txtHost.Text.Trim()
                };
            }
        }

        /// <summary>
        /// This is the reverse of the Source mapping: for example, the timed option with numWait at
        /// 30 returns 30.
        /// </summary>
        int getWaitOprion()
        {
            if (this.rbtDoNotWait.Checked)
            {
                return 0;
            }
            else if (this.rbtWaitindefinitely.Checked)
            {
                return -1;
            }
            else if (this.rbtWait.Checked)
            {
                return Convert.ToInt32(this.numWait.Value);
            }
            return 0;
        }

        public EditSettingItem(SettingItem[] items, SettingItem source)
        {
            // Must come before setting Source, because the Source setter writes into the controls
            // that this call creates.
            InitializeComponent();

            this.Items = items;
            this.Source = source;
        }

        private void EditSettingItem_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Closing with Cancel skips validation and keeps the dialog's changes out of the
            // result.
            if (this.DialogResult == System.Windows.Forms.DialogResult.Cancel) return;

            var v = Data;
            // Both fields are checked after trimming, so whitespace alone counts as empty. Setting
            // e.Cancel keeps the dialog open.
            if (string.IsNullOrEmpty(v.ValueName) || string.IsNullOrEmpty(v.FileName))
            {
                System.Windows.Forms.MessageBox.Show(
                    Properties.Resources.msg_ParamsIsNotSet,
                    Properties.Resources.Warning,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }

            if (this.Items == null) return;

            // SettingItem does not override equality, so this compares references: keeping the
            // edited item's own name passes, and a different item with the same name blocks the
            // close.
            var duplicated = this.Items.Where(n => n.ValueName == v.ValueName).FirstOrDefault();
            if (duplicated != null && duplicated != this.Source)
            {
                System.Windows.Forms.MessageBox.Show(
                        Properties.Resources.msg_ValueNameIsUsed,
                        Properties.Resources.Warning,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        private void btnSaveFilename_Click(object sender, EventArgs e)
        {
            var dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Filter = "All files (*.*)|*.*";
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.txtSaveFilename.Text = dialog.FileName;
            }
        }

        private void btnWorkPath_Click(object sender, EventArgs e)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = Properties.Resources.caption_SelectWorkDirectory;
            dialog.ShowNewFolderButton = true;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.txtWorkPath.Text = dialog.SelectedPath;
            }
        }
    }

    /// <summary>
    /// One configured value with its output file, encoding name, optional program with its
    /// arguments, work path, wait option and value server address.
    /// </summary>
    public class SettingItem : ISettingItem
    {
        public string ValueName { get; set; }
        public string FileName { get; set; }
        public string Codepage { get; set; }
        public string ExecuteApp { get; set; }
        public string Arguments { get; set; }
        public string WorkPath { get; set; }
        public int WaitOption { get; set; }

        /// <summary>
        /// Rebuilt by the ValueServerAddress setter. UpdateItem reads its Host and Module to
        /// subscribe.
        /// </summary>
        public SolrovanModuleId ValueServerAddressMID = new SolrovanModuleId();

        string host;
        public string ValueServerAddress
        {
            get { return host; }
            set
            {
                // Rebuilds the module id only when the address actually changes. A null or empty
                // address gives a default id.
                if (host == value) return;

                host = value;
                if (string.IsNullOrEmpty(host))
                {
                    ValueServerAddressMID = new SolrovanModuleId();
                }
                else
                {
                    ValueServerAddressMID = new SolrovanModuleId(host);
                }
            }
        }

        public bool FromVid { get; set; }

        public override string ToString()
        {
            // Produces the line that Parse reads, for example:
            // Temp;"C:\v.xml";ANSI;"tool.exe";"%FILE%";"C:\w";0;host.
            return string.Format("{0};\"{1}\";{2};\"{3}\";\"{4}\";\"{5}\";{6};{7}",
                ValueName,
                FileName,
                Codepage,
                ExecuteApp,
                Arguments,
                WorkPath,
                WaitOption,
                ValueServerAddress);
        }
        public void Parse(string value)
        {
            if (string.IsNullOrEmpty(value)) return;

            try
            {
                // The fields are split on every ';' and the quotes are only removed afterwards, so
                // a ';' inside a quoted field shifts all later fields. Fewer than eight parts are
                // padded with nulls, so missing trailing fields read as null or 0.
                var values = value.Split(';');
                if (values.Length < 8)
                {
                    Array.Resize(ref values, 8);
                }
                ValueName = string.IsNullOrEmpty(values[0]) ? null : values[0];
                FileName = string.IsNullOrEmpty(values[1]) ? null : values[1];
                // An empty file name field leaves FileName null here, and the empty catch then
                // stops parsing. The same happens with a non-numeric wait, so properties not yet
                // reached keep their previous values.
                FileName = FileName.Replace("\"", string.Empty);

                Codepage = string.IsNullOrEmpty(values[2]) ? null : values[2];
                ExecuteApp = string.IsNullOrEmpty(values[3]) ? null : values[3].Replace("\"", string.Empty);
                Arguments = string.IsNullOrEmpty(values[4]) ? null : values[4].Replace("\"", string.Empty);
                WorkPath = string.IsNullOrEmpty(values[5]) ? null : values[5].Replace("\"", string.Empty);
                WaitOption = string.IsNullOrEmpty(values[6]) ? 0 : int.Parse(values[6]);
                ValueServerAddress = string.IsNullOrEmpty(values[7]) ? null : values[7];

            }
            catch { }
        }
        /// <summary>
        /// The new address goes through the setter, so the clone gets its own module id. FromVid is
        /// not copied, so the clone's FromVid is false.
        /// </summary>
        public ISettingItem Clone()
        {
            return new SettingItem()
            {
                ValueName = this.ValueName,
                FileName = this.FileName,
                Codepage = this.Codepage,
                ExecuteApp = this.ExecuteApp,
                Arguments = this.Arguments,
                WorkPath = this.WorkPath,
                WaitOption = this.WaitOption,
                ValueServerAddress = this.ValueServerAddress
            };
        }
    }
}
