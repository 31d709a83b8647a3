using System;
using System.Linq;
using System.Windows.Forms;
using Solrovan.Plugins.Properties;

namespace Solrovan.Plugins {
  /// <summary>
  /// Edits the settings of one timer in a property grid; a timer needs an ID and a value name, and
  /// its ID may not be taken by another timer of the list.
  /// </summary>
  public class EditTimerInfo : Form {
    readonly TimerInfo[] Items;
    readonly TimerInfo Source;
    readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };

    /// <summary>
    /// The edited copy; the source timer itself is left as it was.
    /// </summary>
    public TimerInfo Data { get; private set; }

    public EditTimerInfo(TimerInfo[] items, TimerInfo source) {
      Items = items;
      Source = source;
      Data = source == null ? new TimerInfo() : (TimerInfo) source.Clone();
      Data.FromVid = source != null && source.FromVid;
      grid.SelectedObject = Data;

      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
      var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
      buttons.Controls.Add(ok);
      buttons.Controls.Add(cancel);
      Controls.Add(grid);
      Controls.Add(buttons);
      AcceptButton = ok;
      CancelButton = cancel;
      Text = "Value timer";
      Width = 420;
      Height = 520;
      StartPosition = FormStartPosition.CenterParent;
      FormClosing += EditTimerInfo_FormClosing;
    }

    void EditTimerInfo_FormClosing(object sender, FormClosingEventArgs e) {
      if (DialogResult == DialogResult.Cancel)
        return;
      if (string.IsNullOrEmpty(Data.TimerID) || string.IsNullOrEmpty(Data.ValueName)) {
        MessageBox.Show(Resources.msg_ParamsIsNotSet, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        e.Cancel = true;
      } else if (Items != null && Items.Any(t => t.TimerID == Data.TimerID && !ReferenceEquals(t, Source))) {
        MessageBox.Show(Resources.msg_TimerIDIsUsed, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        e.Cancel = true;
      }
    }
  }
}
