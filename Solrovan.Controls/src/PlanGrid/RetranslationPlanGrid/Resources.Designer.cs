namespace Solrovan.PlanGrid.RetranslationPlanGrid {
    partial class RetranslationPlanPreview {

        #region Методы, для текста интерфейса

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu24 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu12 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu8 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu6 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu4 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu3 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewTreeEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewVisualEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSettingsRowHeight = new System.Windows.Forms.ToolStripMenuItem();
            this.preview_plan = new Solrovan.PlanGrid.PlanDay();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuView,
            this.mnuSettings});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(652, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewZoom,
            this.toolStripMenuItem1,
            this.mnuViewTreeEditor,
            this.mnuViewVisualEditor});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(44, 20);
            this.mnuView.Text = "View";
            // 
            // mnuViewZoom
            // 
            this.mnuViewZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu24,
            this.mnu12,
            this.mnu8,
            this.mnu6,
            this.mnu4,
            this.mnu3,
            this.mnu2,
            this.mnu1});
            this.mnuViewZoom.Name = "mnuViewZoom";
            this.mnuViewZoom.Size = new System.Drawing.Size(139, 22);
            this.mnuViewZoom.Text = "Zoom";
            // 
            // mnu24
            // 
            this.mnu24.Checked = true;
            this.mnu24.CheckOnClick = true;
            this.mnu24.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnu24.Name = "mnu24";
            this.mnu24.Size = new System.Drawing.Size(86, 22);
            this.mnu24.Text = "24";
            this.mnu24.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
            // 
            // mnu12
            // 
            this.mnu12.CheckOnClick = true;
            this.mnu12.Name = "mnu12";
            this.mnu12.Size = new System.Drawing.Size(86, 22);
            this.mnu12.Text = "12";
            this.mnu12.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
            // 
            // mnu8
            // 
            this.mnu8.CheckOnClick = true;
            this.mnu8.Name = "mnu8";
            this.mnu8.Size = new System.Drawing.Size(86, 22);
            this.mnu8.Text = "8";
            this.mnu8.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
            // 
            // mnu6
            // 
            this.mnu6.CheckOnClick = true;
            this.mnu6.Name = "mnu6";
            this.mnu6.Size = new System.Drawing.Size(86, 22);
            this.mnu6.Text = "6";
            this.mnu6.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
            // 
            // mnu4
            // 
            this.mnu4.CheckOnClick = true;
            this.mnu4.Name = "mnu4";
            this.mnu4.Size = new System.Drawing.Size(86, 22);
            this.mnu4.Text = "4";
            this.mnu4.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
            // 
            // mnu3
            // 
            this.mnu3.CheckOnClick = true;
            this.mnu3.Name = "mnu3";
            this.mnu3.Size = new System.Drawing.Size(86, 22);
            this.mnu3.Text = "3";
            this.mnu3.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
            // 
            // mnu2
            // 
            this.mnu2.CheckOnClick = true;
            this.mnu2.Name = "mnu2";
            this.mnu2.Size = new System.Drawing.Size(86, 22);
            this.mnu2.Text = "2";
            this.mnu2.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
            // 
            // mnu1
            // 
            this.mnu1.CheckOnClick = true;
            this.mnu1.Name = "mnu1";
            this.mnu1.Size = new System.Drawing.Size(86, 22);
            this.mnu1.Text = "1";
            this.mnu1.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(136, 6);
            // 
            // mnuViewTreeEditor
            // 
            this.mnuViewTreeEditor.Checked = true;
            this.mnuViewTreeEditor.CheckOnClick = true;
            this.mnuViewTreeEditor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuViewTreeEditor.Name = "mnuViewTreeEditor";
            this.mnuViewTreeEditor.Size = new System.Drawing.Size(139, 22);
            this.mnuViewTreeEditor.Text = "Tree editor";
            this.mnuViewTreeEditor.Click += new System.EventHandler(this.mnuViewTreeEditor_Click);
            // 
            // mnuViewVisualEditor
            // 
            this.mnuViewVisualEditor.Checked = true;
            this.mnuViewVisualEditor.CheckOnClick = true;
            this.mnuViewVisualEditor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuViewVisualEditor.Name = "mnuViewVisualEditor";
            this.mnuViewVisualEditor.Size = new System.Drawing.Size(139, 22);
            this.mnuViewVisualEditor.Text = "Visual editor";
            this.mnuViewVisualEditor.Click += new System.EventHandler(this.mnuViewVisualEditor_Click);
            // 
            // mnuSettings
            // 
            this.mnuSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSettingsRowHeight});
            this.mnuSettings.Name = "mnuSettings";
            this.mnuSettings.Size = new System.Drawing.Size(61, 20);
            this.mnuSettings.Text = "Settings";
            // 
            // mnuSettingsRowHeight
            // 
            this.mnuSettingsRowHeight.Name = "mnuSettingsRowHeight";
            this.mnuSettingsRowHeight.Size = new System.Drawing.Size(152, 22);
            this.mnuSettingsRowHeight.Text = "Row height";
            this.mnuSettingsRowHeight.Click += new System.EventHandler(this.mnuSettingsRowHeight_Click);
            // 
            // preview_plan
            // 
            this.preview_plan.BackColor = System.Drawing.SystemColors.ControlDark;
            this.preview_plan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.preview_plan.Duration = System.TimeSpan.Parse("23:59:59");
            this.preview_plan.EditorsSplitter = 621;
            this.preview_plan.Location = new System.Drawing.Point(0, 24);
            this.preview_plan.Name = "preview_plan";
            this.preview_plan.ParentControl = null;
            this.preview_plan.ReadOnly = false;
            this.preview_plan.RowHeigth = 29;
            this.preview_plan.Size = new System.Drawing.Size(652, 384);
            this.preview_plan.Splitter = 147;
            this.preview_plan.Step = System.TimeSpan.Parse("00:00:01");
            this.preview_plan.TabIndex = 0;
            this.preview_plan.TreeView = false;
            this.preview_plan.VisualView = true;
            this.preview_plan.Zoom = 1;
            this.preview_plan.AddIntervalOperation += new Solrovan.PlanGrid.PlanGridLine.AddIntervalEventHandler(this.PlansControl_IntervalAdding);
            // 
            // RetranslationPlanPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.preview_plan);
            this.Controls.Add(this.menuStrip1);
            this.Name = "RetranslationPlanPreview";
            this.Size = new System.Drawing.Size(652, 408);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuViewZoom;
        private System.Windows.Forms.ToolStripMenuItem mnu24;
        private System.Windows.Forms.ToolStripMenuItem mnu12;
        private System.Windows.Forms.ToolStripMenuItem mnu8;
        private System.Windows.Forms.ToolStripMenuItem mnu6;
        private System.Windows.Forms.ToolStripMenuItem mnu4;
        private System.Windows.Forms.ToolStripMenuItem mnu3;
        private System.Windows.Forms.ToolStripMenuItem mnu2;
        private System.Windows.Forms.ToolStripMenuItem mnu1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuViewTreeEditor;
        private System.Windows.Forms.ToolStripMenuItem mnuViewVisualEditor;
        private System.Windows.Forms.ToolStripMenuItem mnuSettings;
        private System.Windows.Forms.ToolStripMenuItem mnuSettingsRowHeight;

        private System.ComponentModel.IContainer components;
        private PlanDay preview_plan;

        #endregion

        #endregion
    }
}

namespace Solrovan.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solrovan.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}
