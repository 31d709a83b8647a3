/*
 * Loads one plan interval's switch metadata into an input list, a comment box and a reserve check
 * box, then writes the edits back. The Interval and Sources setters each call Refresh, which fills
 * the controls only once both are set. SaveData turns the control states into one chosen source
 * and asks the interval's parent line to create replacement metadata from it.
 */
namespace Solrovan.ManagedPlugins.Plan
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Solrovan.PlanGrid.RetranslationPlanGrid;

    /// <summary>
    /// Edits one plan interval. A switch interval shows the input list; a reserve interval shows
    /// the check box in the same place.
    /// </summary>
    public class ReservedChannel : UserControl, IMetadataControl
    {
        private CheckBox chkReserved;
        private IContainer components;
        private ComboBox cmbChannel;
        private Label lblChannel;
        private TextBox txtComment;
        private Label lblComment;
        private IntervalData _Interval;
        private List<ISourceInfo> _Sources;

        public ReservedChannel()
        {
            this.InitializeComponent();
            // These texts replace the ones set in InitializeComponent, so the designer texts are
            // never the ones shown.
            this.lblChannel.Text = Localization.Getting.EO("Input:", "Вход:");
            this.lblComment.Text = Localization.Getting.EO("Comment:", "Комментарий:");
            this.chkReserved.Text = Localization.Getting.EO("Reserved", "Резерв разрешен");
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
        /// The list and the check box sit at the same spot, x = 80; Refresh shows one or both. The
        /// comment box accepts at most 0x100 = 256 characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbChannel = new ComboBox();
            this.lblChannel = new Label();
            this.chkReserved = new CheckBox();
            this.txtComment = new TextBox();
            this.lblComment = new Label();
            this.SuspendLayout();
            this.cmbChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbChannel.FormattingEnabled = true;
            this.cmbChannel.Location = new Point(80, 3);
            this.cmbChannel.Name = "cmbChannel";
            this.cmbChannel.Size = new Size(0x8e, 0x15);
            this.cmbChannel.TabIndex = 0;
            this.lblChannel.AutoSize = true;
            this.lblChannel.Location = new Point(3, 6);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new Size(0x2e, 13);
            this.lblChannel.TabIndex = 1;
            this.lblChannel.Text = "Channel";
            this.chkReserved.AutoSize = true;
            this.chkReserved.Location = new Point(80, 5);
            this.chkReserved.Name = "chkReserved";
            this.chkReserved.Size = new Size(0x48, 0x11);
            this.chkReserved.TabIndex = 2;
            this.chkReserved.Text = "Reserved";
            this.chkReserved.UseVisualStyleBackColor = true;
            this.txtComment.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            this.txtComment.Location = new Point(3, 0x2f);
            this.txtComment.MaxLength = 0x100;
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.ScrollBars = ScrollBars.Vertical;
            this.txtComment.Size = new Size(0xdb, 0x4c);
            this.txtComment.TabIndex = 3;
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new Point(3, 0x1f);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new Size(0x36, 13);
            this.lblComment.TabIndex = 4;
            this.lblComment.Text = "Comment:";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.txtComment);
            base.Controls.Add(this.lblComment);
            base.Controls.Add(this.chkReserved);
            base.Controls.Add(this.lblChannel);
            base.Controls.Add(this.cmbChannel);
            base.Name = "ReservedChannel";
            base.Size = new Size(0xe1, 0x7e);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public override void Refresh()
        {
            base.Refresh();
            // Nothing is loaded until both Sources and Interval are set; each setter calls Refresh
            // again when its value changes.
            if ((this._Sources != null) && !(this._Interval == null))
            {
                this.cmbChannel.Items.Clear();
                // The metadata must be a SwitchInterval; any other type makes this cast throw
                // InvalidCastException.
                SwitchInterval metaData = (SwitchInterval) this._Interval.MetaData;
                this.cmbChannel.Visible = metaData.SourceId != null;
                if (metaData.SourceId != null)
                {
                    ISourceInfo info = null;
                    foreach (ISourceInfo info2 in this._Sources)
                    {
                        // Every entry in Sources is cast the same way, so each must also be a
                        // SwitchInterval.
                        SwitchInterval interval2 = (SwitchInterval) info2;
                        this.cmbChannel.Items.Add(info2);
                        // The first source with the same id on the same axis is selected.
                        if (((info == null) && (interval2.SourceId != null)) && ((interval2.SourceId == metaData.SourceId) && (info2.ParentAxis == metaData.ParentAxis)))
                        {
                            info = info2;
                        }
                    }
                    // An unmatched source clears the selection; the comment and check box are still
                    // loaded from this interval.
                    if (info == null)
                    {
                        this.cmbChannel.SelectedIndex = -1;
                    }
                    else
                    {
                        this.cmbChannel.SelectedItem = info;
                    }
                }
                this.txtComment.Text = this._Interval.Comment;
                // A null Reserve means the interval has no reserve setting, so the box is hidden
                // and unchecked. With Reserve = false the box is shown but unchecked.
                this.chkReserved.Checked = metaData.Reserve.HasValue && metaData.Reserve.Value;
                this.chkReserved.Visible = metaData.Reserve.HasValue;
            }
        }

        public bool SaveData()
        {
            // Without an interval or its metadata there is nothing to replace, so false is
            // returned and nothing changes.
            if ((this._Interval == null) || (this._Interval.MetaData == null))
            {
                return false;
            }
            SwitchInterval metaData = (SwitchInterval) this._Interval.MetaData;
            SwitchInterval interval2 = null;
            if (this.chkReserved.Visible)
            {
                // This indexing assumes Sources is the reserve axis list: index 0 enables the
                // reserve, index 1 disables it.
                interval2 = (SwitchInterval) (this.chkReserved.Checked ? this._Sources[0] : this._Sources[1]);
            }
            // The list is checked after the check box, so if both are visible the selected input
            // wins.
            if (this.cmbChannel.Visible)
            {
                interval2 = (SwitchInterval) this.cmbChannel.SelectedItem;
            }
            // With nothing selected, the interval is left unchanged.
            if (interval2 == null)
            {
                return false;
            }
            // The metadata is replaced by a new interval from the parent line, not edited in
            // place.
            this._Interval.MetaData = metaData.ParentLine.CreateInterval(interval2);
            // The interval's display name is taken from the chosen source's SourceUserName.
            this._Interval.UserName = interval2.SourceUserName;
            this._Interval.Comment = this.txtComment.Text;
            return true;
        }

        public IntervalData Interval
        {
            get
            {
                return this._Interval;
            }
            set
            {
                // The check compares references, so assigning the same object again does not
                // reload the controls. After changing that object in place, call Refresh directly.
                if (this._Interval != value)
                {
                    this._Interval = value;
                    this.Refresh();
                }
            }
        }

        public List<ISourceInfo> Sources
        {
            get
            {
                return this._Sources;
            }
            set
            {
                if (this._Sources != value)
                {
                    // As with Interval, only a different list object triggers Refresh, so adding
                    // items to the current list does not reload the controls.
                    this._Sources = value;
                    this.Refresh();
                }
            }
        }
    }
}
