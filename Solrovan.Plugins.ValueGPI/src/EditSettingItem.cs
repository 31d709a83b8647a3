/*
 * Dialog that edits one SettingItem, either a GPI bit or an indicator, selected by radio buttons.
 * The Source setter fills the controls and picks the mode from whether a COM name is set; Data
 * reads them back into a new item. On closing with anything but Cancel, the edited data must have
 * a value name not already used by another item in the given array.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Solrovan.Plugins
{
  /// <summary>
  /// Fomr editor for one item of SettingItem
  /// </summary>
  public partial class EditSettingItem : Form
  {
    /// <summary>
    /// All configured items, used only for the value-name check; null skips that check.
    /// </summary>
    private SettingItem[] Items;
    private SettingItem source;
    public EditSettingItem(SettingItem[] items, SettingItem source)
    {
      InitializeComponent();
      Items = items;
      Source = source;
    }

    /// <summary>
    /// SettingItem source data in form
    /// </summary>
    public SettingItem Source
    {
      get { return source; }
      set
      {
        source = value;
        // A null source leaves the designer defaults in place, so the GPI mode stays selected.
        if (source == null) return;
        
        txtDescription.Text = source == null ? null : source.Description;
        txtValueName.Text = source == null ? null : source.ValueName;
        txtValueServerAddress.Text = source == null ? null : source.ValueServerAddress;
        txtSourceHost.Text = source == null ? null : source.SourceHost;

        if (!string.IsNullOrEmpty(source.DuGPI_COMName)) // GPI
        {
          txtDuGPIName.Text = source.DuGPI_COMName;
          // The spinner accepts only 1..32, so a stored bit number of 0 is shown as 1.
          numDuGPIBitNum.Value = source.DuGPIBitNum == 0 ? 1 : Convert.ToDecimal(source.DuGPIBitNum);
          chkDuGPIBitVal.Checked = source.DuGPIBitVal;

          rbGPI.Checked = true;
        }
        else // indicator
        {
          txtIndName.Text = source.IndID;
          rbIndicator.Checked = true;
        }
      }
    }
    /// <summary>
    /// Actual data from form
    /// </summary>
    public SettingItem Data
    {
      get
      {
        // A new item is built on every read; only the fields of the checked mode are set, and
        // IsActive stays false.
        var item = new SettingItem();
        // FromVid has no control, so it is carried over from Source.
        item.FromVid = Source != null && Source.FromVid;
        item.Description = txtDescription.Text.Trim();
        item.ValueName = txtValueName.Text.Trim();
        item.ValueServerAddress = txtValueServerAddress.Text.Trim();
        item.SourceHost = txtSourceHost.Text.Trim();

        if (rbGPI.Checked) /* GPI*/
        {
          item.DuGPI_COMName = txtDuGPIName.Text.Trim();
          item.DuGPIBitNum = Convert.ToInt32(numDuGPIBitNum.Value);
          item.DuGPIBitVal = chkDuGPIBitVal.Checked;
        }
        else /* Indicator */
        {
          item.IndID = txtIndName.Text.Trim();
        }

        return item;
      }
    }


    private void EditSettingItem_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (this.DialogResult == DialogResult.Cancel) return; // cancel always closes form
      
      var item =  Data;
      
      //проверка установки параметров
      if (string.IsNullOrEmpty(item.ValueName))
      {
        MessageBox.Show(Properties.Resources.msg_ParamsIsNotSet, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        e.Cancel = true;
        return;
      }


      // Without an item list only the empty-name check applies.
      if (Items == null) return;


      // not original source & valuename same other item
      var searched = Items.Where(n => n.ValueName == item.ValueName).FirstOrDefault();
      // Compared by reference: the first item with this ValueName must be Source itself, otherwise
      // closing is cancelled.
      if (searched != null && searched != Source)
      {
        MessageBox.Show(Properties.Resources.msg_ValueNameIsUsed, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        e.Cancel = true;
        return;        
      }
    }

    /// <summary>
    /// Fires on both checking and unchecking, so the panels follow whichever radio last changed.
    /// </summary>
    private void rbGPI_CheckedChanged(object sender, EventArgs e)
    {
      tlpGPI.Enabled = true;
      tlpInd.Enabled = false;
    }

    private void rbIndicator_CheckedChanged(object sender, EventArgs e)
    {
      tlpGPI.Enabled = false;
      tlpInd.Enabled = true;
    }




  }
}
