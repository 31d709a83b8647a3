namespace MediaPlanner.Forms
{
    partial class VerticalViewGrid
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStrip gridToolStrip;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VerticalViewGrid));
            this.headerText = new System.Windows.Forms.ToolStripLabel();
            this.removeBtn = new System.Windows.Forms.ToolStripButton();
            this.propertiesBtn = new System.Windows.Forms.ToolStripButton();
            this.addBtn = new System.Windows.Forms.ToolStripButton();
            this.playBtn = new System.Windows.Forms.ToolStripButton();
            this.openMediaplan = new System.Windows.Forms.ToolStripButton();
            this.SpotStatus = new System.Windows.Forms.ToolStripDropDownButton();
            this.setReleasedBtn = new System.Windows.Forms.ToolStripMenuItem();
            this.setNotReleasedBtn = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsBonused = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsNotBonused = new System.Windows.Forms.ToolStripMenuItem();
            this.attachToPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.ToFirstPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.ToSecondPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.ToThirdPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.ToLastPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.DoNotBound = new System.Windows.Forms.ToolStripMenuItem();
            this.FreeMoveSpot = new System.Windows.Forms.ToolStripMenuItem();
            this.VerticalGrid = new SourceGrid.Grid();
            this.columnsContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gridContextMenu = new GridContextMenu();
            gridToolStrip = new System.Windows.Forms.ToolStrip();
            gridToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridToolStrip
            // 
            gridToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            gridToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.headerText,
            this.removeBtn,
            this.propertiesBtn,
            this.addBtn,
            this.playBtn,
            this.openMediaplan,
            this.SpotStatus});
            resources.ApplyResources(gridToolStrip, "gridToolStrip");
            gridToolStrip.Name = "gridToolStrip";
            gridToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            gridToolStrip.Stretch = true;
            // 
            // headerText
            // 
            resources.ApplyResources(this.headerText, "headerText");
            this.headerText.Name = "headerText";
            // 
            // removeBtn
            // 
            this.removeBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.removeBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.removeBtn, "removeBtn");
            this.removeBtn.Name = "removeBtn";
            this.removeBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.removeBtn.Click += new System.EventHandler(this.removeBtn_Click);
            // 
            // propertiesBtn
            // 
            this.propertiesBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.propertiesBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.propertiesBtn, "propertiesBtn");
            this.propertiesBtn.Name = "propertiesBtn";
            this.propertiesBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.propertiesBtn.Click += new System.EventHandler(this.propertiesBtn_Click);
            // 
            // addBtn
            // 
            this.addBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.addBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.addBtn, "addBtn");
            this.addBtn.Name = "addBtn";
            this.addBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // playBtn
            // 
            this.playBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.playBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.playBtn, "playBtn");
            this.playBtn.Name = "playBtn";
            this.playBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.playBtn.Click += new System.EventHandler(this.playBtn_Click);
            // 
            // openMediaplan
            // 
            this.openMediaplan.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.openMediaplan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.openMediaplan, "openMediaplan");
            this.openMediaplan.Name = "openMediaplan";
            this.openMediaplan.Click += new System.EventHandler(this.openMediaplan_Click);
            // 
            // SpotStatus
            // 
            this.SpotStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SpotStatus.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setReleasedBtn,
            this.setNotReleasedBtn,
            this.setAsBonused,
            this.setAsNotBonused,
            this.attachToPosition});
            this.SpotStatus.Image = global::MediaPlanner.Properties.Resources.spot_status;
            resources.ApplyResources(this.SpotStatus, "SpotStatus");
            this.SpotStatus.Name = "SpotStatus";
            // 
            // setReleasedBtn
            // 
            this.setReleasedBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.setReleasedBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.setReleasedBtn, "setReleasedBtn");
            this.setReleasedBtn.Name = "setReleasedBtn";
            this.setReleasedBtn.Click += new System.EventHandler(this.setReleasedBtn_Click);
            // 
            // setNotReleasedBtn
            // 
            this.setNotReleasedBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.setNotReleasedBtn.Name = "setNotReleasedBtn";
            resources.ApplyResources(this.setNotReleasedBtn, "setNotReleasedBtn");
            this.setNotReleasedBtn.Click += new System.EventHandler(this.setNotReleasedBtn_Click);
            // 
            // setAsBonused
            // 
            this.setAsBonused.Name = "setAsBonused";
            resources.ApplyResources(this.setAsBonused, "setAsBonused");
            this.setAsBonused.Click += new System.EventHandler(this.setAsBonused_Click);
            // 
            // setAsNotBonused
            // 
            this.setAsNotBonused.Name = "setAsNotBonused";
            resources.ApplyResources(this.setAsNotBonused, "setAsNotBonused");
            this.setAsNotBonused.Click += new System.EventHandler(this.setAsNotBonused_Click);
            // 
            // attachToPosition
            // 
            this.attachToPosition.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToFirstPosition,
            this.ToSecondPosition,
            this.ToThirdPosition,
            this.ToLastPosition,
            this.DoNotBound,
            this.FreeMoveSpot});
            this.attachToPosition.Name = "attachToPosition";
            resources.ApplyResources(this.attachToPosition, "attachToPosition");
            // 
            // ToFirstPosition
            // 
            this.ToFirstPosition.Name = "ToFirstPosition";
            resources.ApplyResources(this.ToFirstPosition, "ToFirstPosition");
            this.ToFirstPosition.Click += new System.EventHandler(this.BoundToPosition_Click);
            // 
            // ToSecondPosition
            // 
            this.ToSecondPosition.Name = "ToSecondPosition";
            resources.ApplyResources(this.ToSecondPosition, "ToSecondPosition");
            this.ToSecondPosition.Click += new System.EventHandler(this.BoundToPosition_Click);
            // 
            // ToThirdPosition
            // 
            this.ToThirdPosition.Name = "ToThirdPosition";
            resources.ApplyResources(this.ToThirdPosition, "ToThirdPosition");
            this.ToThirdPosition.Click += new System.EventHandler(this.BoundToPosition_Click);
            // 
            // ToLastPosition
            // 
            this.ToLastPosition.Name = "ToLastPosition";
            resources.ApplyResources(this.ToLastPosition, "ToLastPosition");
            this.ToLastPosition.Click += new System.EventHandler(this.BoundToPosition_Click);
            // 
            // DoNotBound
            // 
            this.DoNotBound.Name = "DoNotBound";
            resources.ApplyResources(this.DoNotBound, "DoNotBound");
            this.DoNotBound.Click += new System.EventHandler(this.BoundToPosition_Click);
            // 
            // FreeMoveSpot
            // 
            this.FreeMoveSpot.Name = "FreeMoveSpot";
            resources.ApplyResources(this.FreeMoveSpot, "FreeMoveSpot");
            this.FreeMoveSpot.Click += new System.EventHandler(this.BoundToPosition_Click);
            // 
            // VerticalGrid
            // 
            this.VerticalGrid.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.VerticalGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.VerticalGrid.ClipboardUseOnlyActivePosition = true;
            resources.ApplyResources(this.VerticalGrid, "VerticalGrid");
            this.VerticalGrid.EnableSort = false;
            this.VerticalGrid.Name = "VerticalGrid";
            this.VerticalGrid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.VerticalGrid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.VerticalGrid.TabStop = true;
            this.VerticalGrid.VScrollPositionChanged += new SourceGrid.ScrollPositionChangedEventHandler(this.OnVerticalGridScrollPositionChanged);
            this.VerticalGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseClick);
            this.VerticalGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnVerticalGridMouseDown);
            // 
            // columnsContextMenu
            // 
            this.columnsContextMenu.Name = "columnsContextMenu";
            resources.ApplyResources(this.columnsContextMenu, "columnsContextMenu");
            // 
            // gridContextMenu
            // 
            this.gridContextMenu.Name = "gridContextMenu1";
            resources.ApplyResources(this.gridContextMenu, "gridContextMenu");
            this.gridContextMenu.ToolStrip = gridToolStrip;
            // 
            // VerticalViewGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.VerticalGrid);
            this.Controls.Add(gridToolStrip);
            this.Name = "VerticalViewGrid";
            gridToolStrip.ResumeLayout(false);
            gridToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private SourceGrid.Grid VerticalGrid;
        private System.Windows.Forms.ToolStripLabel headerText;
        private System.Windows.Forms.ToolStripButton removeBtn;
        private System.Windows.Forms.ToolStripButton propertiesBtn;
        private System.Windows.Forms.ToolStripButton addBtn;
        private System.Windows.Forms.ToolStripButton playBtn;
        private System.Windows.Forms.ToolStripButton openMediaplan;
        private System.Windows.Forms.ToolStripDropDownButton SpotStatus;
        private System.Windows.Forms.ToolStripMenuItem setReleasedBtn;
        private System.Windows.Forms.ToolStripMenuItem setNotReleasedBtn;
        private System.Windows.Forms.ToolStripMenuItem setAsBonused;
        private System.Windows.Forms.ToolStripMenuItem setAsNotBonused;
        private System.Windows.Forms.ToolStripMenuItem attachToPosition;
        private System.Windows.Forms.ToolStripMenuItem ToFirstPosition;
        private System.Windows.Forms.ToolStripMenuItem ToSecondPosition;
        private System.Windows.Forms.ToolStripMenuItem ToThirdPosition;
        private System.Windows.Forms.ToolStripMenuItem ToLastPosition;
        private System.Windows.Forms.ToolStripMenuItem DoNotBound;
        private System.Windows.Forms.ToolStripMenuItem FreeMoveSpot;
        private GridContextMenu gridContextMenu;
        private System.Windows.Forms.ContextMenuStrip columnsContextMenu;
    }
}
