namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    partial class PlaneChannelsTree
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeChannels = new System.Windows.Forms.TreeView();
            this.lstChannels = new System.Windows.Forms.ListView();
            this.colChannels = new System.Windows.Forms.ColumnHeader();
            this.cmnuSettings = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuSettingsLineColor = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuSettingsChannelColor = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeChannels
            // 
            this.treeChannels.ContextMenuStrip = this.cmnuSettings;
            this.treeChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeChannels.HideSelection = false;
            this.treeChannels.Location = new System.Drawing.Point(0, 0);
            this.treeChannels.Name = "treeChannels";
            this.treeChannels.Size = new System.Drawing.Size(209, 86);
            this.treeChannels.TabIndex = 0;
            this.treeChannels.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeChannels_MouseDown);
            this.treeChannels.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.Channels_ItemDrag);
            // 
            // lstChannels
            // 
            this.lstChannels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colChannels});
            this.lstChannels.ContextMenuStrip = this.cmnuSettings;
            this.lstChannels.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lstChannels.FullRowSelect = true;
            this.lstChannels.GridLines = true;
            this.lstChannels.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstChannels.HideSelection = false;
            this.lstChannels.Location = new System.Drawing.Point(0, 86);
            this.lstChannels.MultiSelect = false;
            this.lstChannels.Name = "lstChannels";
            this.lstChannels.Size = new System.Drawing.Size(209, 305);
            this.lstChannels.TabIndex = 1;
            this.lstChannels.UseCompatibleStateImageBehavior = false;
            this.lstChannels.View = System.Windows.Forms.View.Details;
            this.lstChannels.Visible = false;
            this.lstChannels.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.Channels_ItemDrag);
            // 
            // colChannels
            // 
            this.colChannels.Text = "Channels";
            this.colChannels.Width = 160;
            // 
            // cmnuSettings
            // 
            this.cmnuSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuSettingsLineColor,
            this.cmnuSettingsChannelColor});
            this.cmnuSettings.Name = "cmnuSettings";
            this.cmnuSettings.Size = new System.Drawing.Size(153, 70);
            this.cmnuSettings.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuSettings_Opening);
            // 
            // cmnuSettingsLineColor
            // 
            this.cmnuSettingsLineColor.Name = "cmnuSettingsLineColor";
            this.cmnuSettingsLineColor.Size = new System.Drawing.Size(152, 22);
            this.cmnuSettingsLineColor.Text = "Line color";
            this.cmnuSettingsLineColor.Click += new System.EventHandler(this.cmnuSettingsLineColor_Click);
            // 
            // cmnuSettingsChannelColor
            // 
            this.cmnuSettingsChannelColor.Name = "cmnuSettingsChannelColor";
            this.cmnuSettingsChannelColor.Size = new System.Drawing.Size(152, 22);
            this.cmnuSettingsChannelColor.Text = "Channel color";
            this.cmnuSettingsChannelColor.Click += new System.EventHandler(this.cmnuSettingsChannelColor_Click);
            // 
            // PlaneChannelsTree
            // 
            this.Controls.Add(this.treeChannels);
            this.Controls.Add(this.lstChannels);
            this.Name = "PlaneChannelsTree";
            this.Size = new System.Drawing.Size(209, 391);
            this.cmnuSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ColumnHeader colChannels;
        private System.Windows.Forms.TreeView treeChannels;
        private System.Windows.Forms.ListView lstChannels;
        private System.Windows.Forms.ContextMenuStrip cmnuSettings;
        private System.Windows.Forms.ToolStripMenuItem cmnuSettingsLineColor;
        private System.Windows.Forms.ToolStripMenuItem cmnuSettingsChannelColor;
    }
}
