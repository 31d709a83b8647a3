using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RouterManualControl.MatrixLayout
{
  partial class MatrixLayoutFilterList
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RouterManualControl.MatrixLayout.MatrixLayoutFilterList));
      this.ToolBar = new System.Windows.Forms.ToolStrip();
      this.AddLayoutButton = new System.Windows.Forms.ToolStripButton();
      this.EditLayoutButton = new System.Windows.Forms.ToolStripButton();
      this.RemoveLayoutButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.CanceButton = new System.Windows.Forms.Button();
      this.LayoutsDataGridView = new System.Windows.Forms.DataGridView();
      this.ActiveLayoutColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.LayoutNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.LayoutColName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.FiltersContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.AddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.RemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolBar.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutsDataGridView)).BeginInit();
      this.FiltersContextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // ToolBar
      // 
      this.ToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddLayoutButton,
            this.EditLayoutButton,
            this.RemoveLayoutButton,
            this.toolStripSeparator1});
      resources.ApplyResources(this.ToolBar, "ToolBar");
      this.ToolBar.Name = "ToolBar";
      // 
      // AddLayoutButton
      // 
      this.AddLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.AddLayoutButton.Image = global::RouterManualControl.Properties.Resources.add_mp;
      resources.ApplyResources(this.AddLayoutButton, "AddLayoutButton");
      this.AddLayoutButton.Name = "AddLayoutButton";
      this.AddLayoutButton.Click += new System.EventHandler(this.AddGroupButton_Click);
      // 
      // EditLayoutButton
      // 
      this.EditLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.EditLayoutButton.Image = global::RouterManualControl.Properties.Resources.edit_mp;
      resources.ApplyResources(this.EditLayoutButton, "EditLayoutButton");
      this.EditLayoutButton.Name = "EditLayoutButton";
      this.EditLayoutButton.Click += new System.EventHandler(this.EditGroupButton_Click);
      // 
      // RemoveLayoutButton
      // 
      this.RemoveLayoutButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.RemoveLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.RemoveLayoutButton.Image = global::RouterManualControl.Properties.Resources.delete_mp;
      resources.ApplyResources(this.RemoveLayoutButton, "RemoveLayoutButton");
      this.RemoveLayoutButton.Name = "RemoveLayoutButton";
      this.RemoveLayoutButton.Click += new System.EventHandler(this.RemoveGroupButton_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // CanceButton
      // 
      resources.ApplyResources(this.CanceButton, "CanceButton");
      this.CanceButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.CanceButton.Name = "CanceButton";
      this.CanceButton.UseVisualStyleBackColor = true;
      // 
      // LayoutsDataGridView
      // 
      this.LayoutsDataGridView.AllowUserToAddRows = false;
      this.LayoutsDataGridView.AllowUserToDeleteRows = false;
      resources.ApplyResources(this.LayoutsDataGridView, "LayoutsDataGridView");
      this.LayoutsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.LayoutsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.LayoutsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ActiveLayoutColumn,
            this.LayoutNameColumn,
            this.LayoutColName});
      this.LayoutsDataGridView.ContextMenuStrip = this.FiltersContextMenuStrip;
      this.LayoutsDataGridView.Name = "LayoutsDataGridView";
      this.LayoutsDataGridView.ReadOnly = true;
      this.LayoutsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.LayoutsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.LayoutsDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellClick);
      this.LayoutsDataGridView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
      this.LayoutsDataGridView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
      this.LayoutsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
      // 
      // ActiveLayoutColumn
      // 
      this.ActiveLayoutColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.ActiveLayoutColumn.DataPropertyName = "IsActiveLayout";
      this.ActiveLayoutColumn.FillWeight = 65F;
      this.ActiveLayoutColumn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.ActiveLayoutColumn.Frozen = true;
      resources.ApplyResources(this.ActiveLayoutColumn, "ActiveLayoutColumn");
      this.ActiveLayoutColumn.Name = "ActiveLayoutColumn";
      this.ActiveLayoutColumn.ReadOnly = true;
      this.ActiveLayoutColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      // 
      // LayoutNameColumn
      // 
      this.LayoutNameColumn.DataPropertyName = "Name";
      resources.ApplyResources(this.LayoutNameColumn, "LayoutNameColumn");
      this.LayoutNameColumn.Name = "LayoutNameColumn";
      this.LayoutNameColumn.ReadOnly = true;
      // 
      // LayoutColName
      // 
      this.LayoutColName.DataPropertyName = "Layout";
      resources.ApplyResources(this.LayoutColName, "LayoutColName");
      this.LayoutColName.Name = "LayoutColName";
      this.LayoutColName.ReadOnly = true;
      // 
      // FiltersContextMenuStrip
      // 
      this.FiltersContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddToolStripMenuItem,
            this.EditToolStripMenuItem,
            this.RemoveToolStripMenuItem});
      this.FiltersContextMenuStrip.Name = "FiltersContextMenuStrip";
      resources.ApplyResources(this.FiltersContextMenuStrip, "FiltersContextMenuStrip");
      // 
      // AddToolStripMenuItem
      // 
      this.AddToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.add_mp;
      this.AddToolStripMenuItem.Name = "AddToolStripMenuItem";
      resources.ApplyResources(this.AddToolStripMenuItem, "AddToolStripMenuItem");
      this.AddToolStripMenuItem.Click += new System.EventHandler(this.AddGroupButton_Click);
      // 
      // EditToolStripMenuItem
      // 
      resources.ApplyResources(this.EditToolStripMenuItem, "EditToolStripMenuItem");
      this.EditToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.edit_mp;
      this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
      this.EditToolStripMenuItem.Click += new System.EventHandler(this.EditGroupButton_Click);
      // 
      // RemoveToolStripMenuItem
      // 
      resources.ApplyResources(this.RemoveToolStripMenuItem, "RemoveToolStripMenuItem");
      this.RemoveToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.delete_mp;
      this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
      this.RemoveToolStripMenuItem.Click += new System.EventHandler(this.RemoveGroupButton_Click);
      // 
      // MatrixLayoutFilterList
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.CanceButton);
      this.Controls.Add(this.LayoutsDataGridView);
      this.Controls.Add(this.ToolBar);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MatrixLayoutFilterList";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
      this.ToolBar.ResumeLayout(false);
      this.ToolBar.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutsDataGridView)).EndInit();
      this.FiltersContextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private ToolStrip ToolBar;
    private ToolStripButton AddLayoutButton;
    private ToolStripButton EditLayoutButton;
    private ToolStripButton RemoveLayoutButton;
    private ToolStripSeparator toolStripSeparator1;
    private Button CanceButton;
    private DataGridView LayoutsDataGridView;
    private DataGridViewCheckBoxColumn ActiveLayoutColumn;
    private DataGridViewTextBoxColumn LayoutNameColumn;
    private DataGridViewTextBoxColumn LayoutColName;
    private ContextMenuStrip FiltersContextMenuStrip;
    private ToolStripMenuItem AddToolStripMenuItem;
    private ToolStripMenuItem EditToolStripMenuItem;
    private ToolStripMenuItem RemoveToolStripMenuItem;
  }
}
