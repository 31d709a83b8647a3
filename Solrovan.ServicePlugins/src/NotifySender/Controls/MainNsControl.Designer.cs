namespace Solrovan.ServicePlugins.NotifySender.Controls
{
    partial class MainNsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainNsControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.MainDgv = new System.Windows.Forms.DataGridView();
            this.IdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SendBtnColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValuesColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventInfoPanel = new System.Windows.Forms.Panel();
            this.ParametersRtb = new System.Windows.Forms.RichTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ReseiverTb = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TypeTb = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SenderTb = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.RemBtn = new System.Windows.Forms.Button();
            this.BtnIconList = new System.Windows.Forms.ImageList(this.components);
            this.AddBtn = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SaveBtn = new System.Windows.Forms.Button();
            this.RtbUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.ElementsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainDgv)).BeginInit();
            this.EventInfoPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ElementsMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.MainDgv);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.EventInfoPanel);
            this.splitContainer1.Size = new System.Drawing.Size(587, 270);
            this.splitContainer1.SplitterDistance = 250;
            this.splitContainer1.TabIndex = 0;
            // 
            // MainDgv
            // 
            this.MainDgv.AllowUserToAddRows = false;
            this.MainDgv.AllowUserToDeleteRows = false;
            this.MainDgv.AllowUserToResizeRows = false;
            this.MainDgv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainDgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.MainDgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IdColumn,
            this.SendBtnColumn,
            this.NameColumn,
            this.ValuesColumn});
            this.MainDgv.Location = new System.Drawing.Point(3, 3);
            this.MainDgv.MultiSelect = false;
            this.MainDgv.Name = "MainDgv";
            this.MainDgv.RowHeadersVisible = false;
            this.MainDgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.MainDgv.Size = new System.Drawing.Size(245, 264);
            this.MainDgv.TabIndex = 0;
            this.MainDgv.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MainDgv_MouseClick);
            this.MainDgv.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.MainDgv_CellValidating);
            this.MainDgv.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.MainDgv_CellEndEdit);
            this.MainDgv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainDgv_KeyDown);
            // 
            // IdColumn
            // 
            this.IdColumn.HeaderText = "";
            this.IdColumn.Name = "IdColumn";
            this.IdColumn.ReadOnly = true;
            this.IdColumn.Visible = false;
            // 
            // SendBtnColumn
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.SendBtnColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.SendBtnColumn.FillWeight = 50F;
            this.SendBtnColumn.HeaderText = "";
            this.SendBtnColumn.Name = "SendBtnColumn";
            this.SendBtnColumn.ReadOnly = true;
            this.SendBtnColumn.Width = 50;
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.NameColumn.HeaderText = "Name";
            this.NameColumn.Name = "NameColumn";
            // 
            // ValuesColumn
            // 
            this.ValuesColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ValuesColumn.HeaderText = "Values";
            this.ValuesColumn.Name = "ValuesColumn";
            this.ValuesColumn.ReadOnly = true;
            this.ValuesColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // EventInfoPanel
            // 
            this.EventInfoPanel.Controls.Add(this.ParametersRtb);
            this.EventInfoPanel.Controls.Add(this.label3);
            this.EventInfoPanel.Controls.Add(this.ReseiverTb);
            this.EventInfoPanel.Controls.Add(this.label1);
            this.EventInfoPanel.Controls.Add(this.TypeTb);
            this.EventInfoPanel.Controls.Add(this.label2);
            this.EventInfoPanel.Controls.Add(this.SenderTb);
            this.EventInfoPanel.Controls.Add(this.label4);
            this.EventInfoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EventInfoPanel.Location = new System.Drawing.Point(0, 0);
            this.EventInfoPanel.Name = "EventInfoPanel";
            this.EventInfoPanel.Size = new System.Drawing.Size(333, 270);
            this.EventInfoPanel.TabIndex = 3;
            this.EventInfoPanel.Visible = false;
            // 
            // ParametersRtb
            // 
            this.ParametersRtb.AcceptsTab = true;
            this.ParametersRtb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ParametersRtb.Location = new System.Drawing.Point(6, 139);
            this.ParametersRtb.Name = "ParametersRtb";
            this.ParametersRtb.Size = new System.Drawing.Size(312, 128);
            this.ParametersRtb.TabIndex = 4;
            this.ParametersRtb.Text = "";
            this.ParametersRtb.TextChanged += new System.EventHandler(this.ParametersRtb_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Type";
            // 
            // ReseiverTb
            // 
            this.ReseiverTb.Location = new System.Drawing.Point(6, 100);
            this.ReseiverTb.Name = "ReseiverTb";
            this.ReseiverTb.Size = new System.Drawing.Size(231, 20);
            this.ReseiverTb.TabIndex = 3;
            this.ReseiverTb.TextChanged += new System.EventHandler(this.ReseiverTb_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Sender";
            // 
            // TypeTb
            // 
            this.TypeTb.Location = new System.Drawing.Point(6, 18);
            this.TypeTb.Name = "TypeTb";
            this.TypeTb.Size = new System.Drawing.Size(231, 20);
            this.TypeTb.TabIndex = 1;
            this.TypeTb.TextChanged += new System.EventHandler(this.TypeTb_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Receiver";
            // 
            // SenderTb
            // 
            this.SenderTb.Location = new System.Drawing.Point(6, 59);
            this.SenderTb.Name = "SenderTb";
            this.SenderTb.Size = new System.Drawing.Size(231, 20);
            this.SenderTb.TabIndex = 1;
            this.SenderTb.TextChanged += new System.EventHandler(this.SenderTb_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 123);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(86, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Parameters (Xml)";
            // 
            // RemBtn
            // 
            this.RemBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.RemBtn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.RemBtn.ImageKey = "(none)";
            this.RemBtn.ImageList = this.BtnIconList;
            this.RemBtn.Location = new System.Drawing.Point(109, 3);
            this.RemBtn.Name = "RemBtn";
            this.RemBtn.Size = new System.Drawing.Size(100, 23);
            this.RemBtn.TabIndex = 6;
            this.RemBtn.Text = "Remove";
            this.RemBtn.UseVisualStyleBackColor = true;
            this.RemBtn.Click += new System.EventHandler(this.RemBtn_Click);
            // 
            // BtnIconList
            // 
            this.BtnIconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("BtnIconList.ImageStream")));
            this.BtnIconList.TransparentColor = System.Drawing.Color.Transparent;
            this.BtnIconList.Images.SetKeyName(0, "Delete");
            this.BtnIconList.Images.SetKeyName(1, "Add");
            // 
            // AddBtn
            // 
            this.AddBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.AddBtn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.AddBtn.ImageKey = "(none)";
            this.AddBtn.ImageList = this.BtnIconList;
            this.AddBtn.Location = new System.Drawing.Point(3, 3);
            this.AddBtn.Name = "AddBtn";
            this.AddBtn.Size = new System.Drawing.Size(100, 23);
            this.AddBtn.TabIndex = 5;
            this.AddBtn.Text = "Add";
            this.AddBtn.UseVisualStyleBackColor = true;
            this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.RemBtn);
            this.panel1.Controls.Add(this.SaveBtn);
            this.panel1.Controls.Add(this.AddBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 270);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(587, 29);
            this.panel1.TabIndex = 1;
            // 
            // SaveBtn
            // 
            this.SaveBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SaveBtn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.SaveBtn.Location = new System.Drawing.Point(472, 3);
            this.SaveBtn.Name = "SaveBtn";
            this.SaveBtn.Size = new System.Drawing.Size(100, 23);
            this.SaveBtn.TabIndex = 7;
            this.SaveBtn.Text = "Save";
            this.SaveBtn.UseVisualStyleBackColor = true;
            this.SaveBtn.Click += new System.EventHandler(this.SaveBtn_Click);
            // 
            // RtbUpdateTimer
            // 
            this.RtbUpdateTimer.Interval = 1000;
            this.RtbUpdateTimer.Tick += new System.EventHandler(this.RtbUpdateTimer_Tick);
            // 
            // ElementsMenu
            // 
            this.ElementsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddMenuItem,
            this.RemoveMenuItem});
            this.ElementsMenu.Name = "LabelsMenu";
            this.ElementsMenu.Size = new System.Drawing.Size(145, 48);
            // 
            // AddMenuItem
            // 
            this.AddMenuItem.Name = "AddMenuItem";
            this.AddMenuItem.Size = new System.Drawing.Size(144, 22);
            this.AddMenuItem.Text = "Add item";
            this.AddMenuItem.Click += new System.EventHandler(this.AddBtn_Click);
            // 
            // RemoveMenuItem
            // 
            this.RemoveMenuItem.Enabled = false;
            this.RemoveMenuItem.Name = "RemoveMenuItem";
            this.RemoveMenuItem.Size = new System.Drawing.Size(144, 22);
            this.RemoveMenuItem.Text = "Remove item";
            this.RemoveMenuItem.Click += new System.EventHandler(this.RemBtn_Click);
            // 
            // MainNsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Name = "MainNsControl";
            this.Size = new System.Drawing.Size(587, 299);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainDgv)).EndInit();
            this.EventInfoPanel.ResumeLayout(false);
            this.EventInfoPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ElementsMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView MainDgv;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button SaveBtn;
        private System.Windows.Forms.Button AddBtn;
        private System.Windows.Forms.Button RemBtn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdColumn;
        private System.Windows.Forms.DataGridViewButtonColumn SendBtnColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ValuesColumn;
        private System.Windows.Forms.TextBox ReseiverTb;
        private System.Windows.Forms.TextBox TypeTb;
        private System.Windows.Forms.TextBox SenderTb;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox ParametersRtb;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel EventInfoPanel;
        private System.Windows.Forms.Timer RtbUpdateTimer;
        private System.Windows.Forms.ImageList BtnIconList;
        private System.Windows.Forms.ContextMenuStrip ElementsMenu;
        private System.Windows.Forms.ToolStripMenuItem AddMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RemoveMenuItem;
    }
}
