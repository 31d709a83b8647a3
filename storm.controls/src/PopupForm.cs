/*
 * A borderless, fixed-size popup window with no taskbar entry that turns Escape and Enter key
 * presses in its controls into Hidden and Applied events. OnActivated attaches OnCtrlKeyDown to
 * each grandchild control, meaning each child of the form's direct children. OnDeactivate detaches
 * it again. Because every activation is paired with a deactivation, a control never holds the
 * handler twice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
  /// <summary>
  /// Provides access to PopupForm functionality.
  /// </summary>
  public class PopupForm : Form
  {
    /// <summary>
    /// Backing delegate for Hidden. OnCtrlKeyDown invokes it when Escape is pressed.
    /// </summary>
    private EventHandler hiddenEvent;
    public event EventHandler Hidden { add { hiddenEvent += value; } remove { hiddenEvent -= value; } }

    /// <summary>
    /// Backing delegate for Applied. OnCtrlKeyDown invokes it when Enter is pressed.
    /// </summary>
    private EventHandler appliedEvent;
    public event EventHandler Applied { add { appliedEvent += value; } remove { appliedEvent -= value; } }

    private System.ComponentModel.IContainer components = null;
    public PopupForm() { InitializeComponent(); }

    #region Active handling

    /// <summary>
    /// Called whenever a key is pressed in a control. Just calls the Hidden or Applied event as appropriate.
    /// </summary>
    private void OnCtrlKeyDown(object sender, KeyEventArgs e)
    {
      // The switch matches KeyData exactly, so modifier combinations such as Shift+Enter raise
      // nothing. The sender passed on to the events is the control that had focus, not the form.
      switch (e.KeyData)
      {
        case Keys.Escape:
          if (hiddenEvent != null) { hiddenEvent(sender, EventArgs.Empty); }
          break;
        case Keys.Enter:
          if (appliedEvent != null) { appliedEvent(sender, EventArgs.Empty); }
          break;
      }
    }

    private void OnActivated(object sender, EventArgs e)
    {
      // Only grandchildren are hooked. The form's direct children and anything nested deeper do
      // not receive the handler.
      foreach (Control dialogCtrl in Controls)
      {
        foreach (Control ctrl in dialogCtrl.Controls)
        {
          ctrl.KeyDown += OnCtrlKeyDown;
        }
      }
    }
    private void OnDeactivate(object sender, EventArgs e)
    {
      foreach (Control dialogCtrl in Controls)
      {
        foreach (Control ctrl in dialogCtrl.Controls)
        {
          ctrl.KeyDown -= OnCtrlKeyDown;
        }
      }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) { components.Dispose(); }
      base.Dispose(disposing);
    }

    #region Designer generated code

    /// <summary>
    /// StartPosition is Manual, so the caller must set Location before showing the form.
    /// </summary>
    private void InitializeComponent()
    {
      SuspendLayout();
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(225, 240);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "PopupForm";
      ShowIcon = false;
      ShowInTaskbar = false;
      StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      Text = "PopupForm";
      Deactivate += new EventHandler(this.OnDeactivate);
      Activated += new EventHandler(this.OnActivated);
      ResumeLayout(false);
    }
    #endregion
  }
}
