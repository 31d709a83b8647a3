namespace Solrovan.PlanGrid
{
    partial class PlanGridLineAxis
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.ContextMenuStrip cmnuPeriod;
        private System.Windows.Forms.ToolStripMenuItem cmnuReset;
        private System.Windows.Forms.ToolStripMenuItem cmnuDelete;
        private System.Windows.Forms.ToolStripMenuItem cmnuClearRow;
        private System.Windows.Forms.ToolStripMenuItem cmnuLineCopy;
        private System.Windows.Forms.ToolStripMenuItem cmnuResizeToBegin;
        private System.Windows.Forms.ToolStripMenuItem cmnuResizeToEnd;
        private System.Windows.Forms.ToolStripMenuItem cmnuPast;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanGridLineAxis));
            this.cmnuPeriod = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuReset = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuClearRow = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuLineCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuPast = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuResizeToBegin = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuResizeToEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuPeriod.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnuPeriod
            // 
            this.cmnuPeriod.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuReset,
            this.cmnuDelete,
            this.cmnuClearRow,
            this.cmnuLineCopy,
            this.cmnuPast,
            this.cmnuResizeToBegin,
            this.cmnuResizeToEnd});
            this.cmnuPeriod.Name = "cmnuPeriod";
            this.cmnuPeriod.Size = new System.Drawing.Size(216, 158);
            this.cmnuPeriod.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuPeriod_Opening);
            // 
            // cmnuReset
            // 
            this.cmnuReset.Name = "cmnuReset";
            this.cmnuReset.Size = new System.Drawing.Size(215, 22);
            this.cmnuReset.Text = "Reset";
            this.cmnuReset.Click += new System.EventHandler(this.cmnuReset_Click);
            // 
            // cmnuDelete
            // 
            this.cmnuDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmnuDelete.Image")));
            this.cmnuDelete.Name = "cmnuDelete";
            this.cmnuDelete.Size = new System.Drawing.Size(215, 22);
            this.cmnuDelete.Text = "Delete";
            this.cmnuDelete.Click += new System.EventHandler(this.cmnuDelete_Click);
            // 
            // cmnuClearRow
            // 
            this.cmnuClearRow.Name = "cmnuClearRow";
            this.cmnuClearRow.Size = new System.Drawing.Size(215, 22);
            this.cmnuClearRow.Text = "Clear row";
            this.cmnuClearRow.Click += new System.EventHandler(this.cmnuClearRow_Click);
            // 
            // cmnuLineCopy
            // 
            this.cmnuLineCopy.Name = "cmnuLineCopy";
            this.cmnuLineCopy.Size = new System.Drawing.Size(215, 22);
            this.cmnuLineCopy.Text = "Copy line";
            this.cmnuLineCopy.Click += new System.EventHandler(this.cmnuLineCopy_Click);
            // 
            // cmnuPast
            // 
            this.cmnuPast.Name = "cmnuPast";
            this.cmnuPast.Size = new System.Drawing.Size(215, 22);
            this.cmnuPast.Text = "Past";
            this.cmnuPast.Click += new System.EventHandler(this.cmnuPast_Click);
            // 
            // cmnuResizeToBegin
            // 
            this.cmnuResizeToBegin.Image = ((System.Drawing.Image)(resources.GetObject("cmnuResizeToBegin.Image")));
            this.cmnuResizeToBegin.Name = "cmnuResizeToBegin";
            this.cmnuResizeToBegin.Size = new System.Drawing.Size(215, 22);
            this.cmnuResizeToBegin.Text = "Resize to previous or begin";
            this.cmnuResizeToBegin.Click += new System.EventHandler(this.cmnuResizeToBegin_Click);
            // 
            // cmnuResizeToEnd
            // 
            this.cmnuResizeToEnd.Image = ((System.Drawing.Image)(resources.GetObject("cmnuResizeToEnd.Image")));
            this.cmnuResizeToEnd.Name = "cmnuResizeToEnd";
            this.cmnuResizeToEnd.Size = new System.Drawing.Size(215, 22);
            this.cmnuResizeToEnd.Text = "Resize to next or end";
            this.cmnuResizeToEnd.Visible = false;
            // 
            // PlanGridLineAxis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.ContextMenuStrip = this.cmnuPeriod;
            this.Name = "PlanGridLineAxis";
            this.Size = new System.Drawing.Size(545, 42);
            this.DoubleClick += new System.EventHandler(this.cmnuReset_Click);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PlanGridLineAxis_MouseMove);
            this.cmnuPeriod.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
