using System;
using System.Windows.Forms;

namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    /// <summary>
    /// The interval dialog of a plan: the begin time of frmSetPeriod, plus the editor that the
    /// plan owner gives for the interval's data (IEditionData.GetControl). The editor holds the
    /// comment, so the dialog's own comment box is hidden.
    /// </summary>
    public class frmSetInterval : frmSetPeriod
    {
        private IntervalData _IntervalData;
        private IMetadataControl _Editor;

        public frmSetInterval(IEditionData edition, IntervalData interval_data, LineIntervalData interval,
            TimeSpan on_time, TimeSpan to_time, TimeSpan min_size)
            : base(interval, on_time, to_time, min_size)
        {
            _IntervalData = interval_data;
            _Editor = edition.GetControl(interval_data);

            Control editor = _Editor as Control;
            if (editor != null)
            {
                lblComment.Visible = txtComment.Visible = false;
                int delta = panEditor.Top - lblComment.Top;
                panEditor.Top -= delta;
                panEditor.Height += delta;
                editor.Dock = DockStyle.Fill;
                panEditor.Controls.Add(editor);
            }
        }

        /// <summary>
        /// Writes the editor's choice into the plan's interval, then gives the grid its name,
        /// comment and colour.
        /// </summary>
        protected override bool Accept()
        {
            if (_Editor == null)
                return base.Accept();

            _Editor.SaveData();
            txtComment.Text = _IntervalData.Comment;
            base.Accept();
            Data.UserName = _IntervalData.UserName;
            ISourceInfo source = _IntervalData.MetaData as ISourceInfo;
            if (source != null)
                Data.BackColor = source.BackgroundColor;
            return true;
        }
    }
}
