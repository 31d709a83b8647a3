using System;
using System.Windows.Forms;
using System.Linq;
using Solrovan.Sys;

namespace Solrovan.Plugins
{
    public partial class EditSettingItem : Form
    {
        // Fields
        private SettingItem[] Items;
        private SettingItem source;

        // Properties
        public SettingItem Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
                try
                {
                    cmbSourceType.SelectedItem = (source == null) ? SettingItem.ESourceType.AxiaCommutation : source.SourceType;
                    txtValueName.Text = (source == null) ? null : source.ValueName;
                    txtMeterID.Text = (source == null) ? null : source.MeterID;
                    txtSourceAddress.Text = (source == null) ? null : source.SourceAddress;
                    txtValueServerAddress.Text = (source == null) ? null : source.ValueServerAddress;

                    numReleaseMlt.Value = (source == null) ? 0 : Convert.ToDecimal(source.ReleaseMlt);
                    numLowestDbfs.Value = (source == null) ? 0 : Convert.ToDecimal(source.LowestDbfs);
                    numRateHz.Value = (source == null) ? 0 : Convert.ToDecimal(source.RateHz);
                    numPeakFallDbSec.Value = (source == null) ? 0 : Convert.ToDecimal(source.PeakFallDbSec);
                    numPeakHoldTime.Value = (source == null) ? 0 : Convert.ToDecimal(source.PeakHoldTime);
                }
                catch
                { 
                    //Не вышло - никаких действий...
                }
            }
        }
        public SettingItem Data
        {
            get
            {
                SettingItem si = new SettingItem
                {
                    SourceType = (SettingItem.ESourceType)cmbSourceType.SelectedItem,
                    FromVid = (Source != null) && (Source.FromVid),
                    ValueName = txtValueName.Text.Trim(),
                    MeterID = txtMeterID.Text.Trim(),
                    SourceAddress = txtSourceAddress.Text.Trim(),
                    ValueServerAddress = txtValueServerAddress.Text.Trim(),
                    ReleaseMlt = Convert.ToSingle(numReleaseMlt.Value),
                    LowestDbfs = Convert.ToSingle(numLowestDbfs.Value),
                    RateHz = Convert.ToSingle(numRateHz.Value),
                    PeakFallDbSec = Convert.ToSingle(numPeakFallDbSec.Value),
                    PeakHoldTime = Convert.ToInt32(numPeakHoldTime.Value),
                };
                return si;
            }
        }

        // Methods
        public EditSettingItem(SettingItem[] items, SettingItem source)
        {
            InitializeComponent();
            cmbSourceType.DataSource = Enum.GetValues(typeof(SettingItem.ESourceType));

            Items = items;
            Source = source;
        }
        private void EditSettingItem_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel) { return; }
            SettingItem si = Data;

            if (string.IsNullOrEmpty(si.ValueName) || string.IsNullOrEmpty(si.MeterID))
            {
                MessageBox.Show(Properties.Resources.msg_ParamsIsNotSet, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            else if (Items != null)
            {
                Func<SettingItem, bool> finder = (n) => { return n.MeterID == si.MeterID; };
                SettingItem next = Items.Where(finder).FirstOrDefault();
                if ((next != null) && (!ReferenceEquals(next, Source)))
                {
                    MessageBox.Show(Properties.Resources.msg_MeterIDIsUsed, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
        }
        private void cmbSourceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbSourceType.SelectedIndex == -1) { return; }

            SettingItem.ESourceType ct = (SettingItem.ESourceType)cmbSourceType.SelectedItem;
            tlpMetr.Enabled = (ct == SettingItem.ESourceType.AxiaCommutation) || (ct == SettingItem.ESourceType.Node);
        }
        private void btnMetrDefault_Click(object sender, EventArgs e)
        {
            numReleaseMlt.Value = Convert.ToDecimal(0.5);
            numPeakHoldTime.Value = 5;
            numPeakFallDbSec.Value = Convert.ToDecimal(13.3);
            numRateHz.Value = 25;
            numLowestDbfs.Value = 60;
        }
    }
}
