using Solrovan.Plugins.Properties;
namespace Solrovan.Plugins
{
    partial class ValueTextEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueTextEditor));
            this.listPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tlsHtmlB = new System.Windows.Forms.ToolStripButton();
            this.tlsHtmlU = new System.Windows.Forms.ToolStripButton();
            this.tlsHtmlI = new System.Windows.Forms.ToolStripButton();
            this.lblInfo = new System.Windows.Forms.ToolStripLabel();
            this.tlsSetting = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listPanel
            // 
            resources.ApplyResources(this.listPanel, "listPanel");
            this.listPanel.Name = "listPanel";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsHtmlB,
            this.tlsHtmlU,
            this.tlsHtmlI,
            this.lblInfo,
            this.tlsSetting});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tlsHtmlB
            // 
            this.tlsHtmlB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tlsHtmlB, "tlsHtmlB");
            this.tlsHtmlB.Name = "tlsHtmlB";
            this.tlsHtmlB.Click += new System.EventHandler(this.tlsHtmlB_Click);
            // 
            // tlsHtmlU
            // 
            this.tlsHtmlU.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tlsHtmlU, "tlsHtmlU");
            this.tlsHtmlU.Name = "tlsHtmlU";
            this.tlsHtmlU.Click += new System.EventHandler(this.tlsHtmlU_Click);
            // 
            // tlsHtmlI
            // 
            this.tlsHtmlI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tlsHtmlI, "tlsHtmlI");
            this.tlsHtmlI.Name = "tlsHtmlI";
            this.tlsHtmlI.Click += new System.EventHandler(this.tlsHtmlI_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Name = "lblInfo";
            resources.ApplyResources(this.lblInfo, "lblInfo");
            // 
            // tlsSetting
            // 
            this.tlsSetting.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlsSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tlsSetting, "tlsSetting");
            this.tlsSetting.Name = "tlsSetting";
            this.tlsSetting.Click += new System.EventHandler(this.tlsSetting_Click);
            // 
            // ValueTextEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listPanel);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ValueTextEditor";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel listPanel;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tlsHtmlB;
        private System.Windows.Forms.ToolStripButton tlsHtmlU;
        private System.Windows.Forms.ToolStripButton tlsHtmlI;
        private System.Windows.Forms.ToolStripLabel lblInfo;
        private System.Windows.Forms.ToolStripButton tlsSetting;
    }
}
