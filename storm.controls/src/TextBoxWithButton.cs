/*
 * User control that pairs a text box with a small button on its right, both built by
 * InitializeComponent.
 */
using System;
using System.Windows.Forms;
namespace storm.controls
{
  public partial class TextBoxWithButton : UserControl
  {

    #region Constructor
    public TextBoxWithButton()
    {
      InitializeComponent();
    }
    #endregion

    #region Code
    //
    // Code
    //
    protected override void Dispose(Boolean disposing)
    {
      // Only managed disposal releases the component container, and the check skips it when none
      // was created.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

  }
}
