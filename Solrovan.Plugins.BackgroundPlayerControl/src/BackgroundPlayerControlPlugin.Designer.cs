using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solrovan.Plugins.BackgroundPlayerControl
{
    partial class BackgroundPlayerControlPlugin : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.mainControlGroup = new System.Windows.Forms.GroupBox();
            this.disableControlButton = new System.Windows.Forms.Button();
            this.enableControlButton = new System.Windows.Forms.Button();
            this.mainMenuButton = new System.Windows.Forms.Button();
            this.mainContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainControlGroup.SuspendLayout();
            this.mainContextMenu.SuspendLayout();
            this.SuspendLayout();
            settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            settingsToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            settingsToolStripMenuItem.Text = "Настройки...";
            settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            this.mainControlGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mainControlGroup.Controls.Add(this.disableControlButton);
            this.mainControlGroup.Controls.Add(this.enableControlButton);
            this.mainControlGroup.Controls.Add(this.mainMenuButton);
            this.mainControlGroup.Location = new System.Drawing.Point(13, 7);
            this.mainControlGroup.Name = "mainControlGroup";
            this.mainControlGroup.Size = new System.Drawing.Size(410, 295);
            this.mainControlGroup.TabIndex = 0;
            this.mainControlGroup.TabStop = false;
            this.mainControlGroup.Text = "Управление фоновым плеером";
            this.disableControlButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.disableControlButton.Location = new System.Drawing.Point(205, 71);
            this.disableControlButton.Name = "disableControlButton";
            this.disableControlButton.Size = new System.Drawing.Size(135, 86);
            this.disableControlButton.TabIndex = 2;
            this.disableControlButton.Text = "Выключить";
            this.disableControlButton.UseVisualStyleBackColor = true;
            this.disableControlButton.Click += new System.EventHandler(this.disableControlButton_Click);
            this.enableControlButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.enableControlButton.Location = new System.Drawing.Point(59, 71);
            this.enableControlButton.Name = "enableControlButton";
            this.enableControlButton.Size = new System.Drawing.Size(135, 86);
            this.enableControlButton.TabIndex = 1;
            this.enableControlButton.Text = "Включить";
            this.enableControlButton.UseVisualStyleBackColor = true;
            this.enableControlButton.Click += new System.EventHandler(this.enableControlButton_Click);
            this.mainMenuButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mainMenuButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.mainMenuButton.Location = new System.Drawing.Point(373, 13);
            this.mainMenuButton.Name = "mainMenuButton";
            this.mainMenuButton.Size = new System.Drawing.Size(31, 23);
            this.mainMenuButton.TabIndex = 0;
            this.mainMenuButton.Text = "...";
            this.mainMenuButton.UseVisualStyleBackColor = true;
            this.mainMenuButton.Click += new System.EventHandler(this.mainMenuButton_Click);
            this.mainContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                settingsToolStripMenuItem});
            this.mainContextMenu.Name = "mainContextMenu";
            this.mainContextMenu.Size = new System.Drawing.Size(144, 26);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainControlGroup);
            this.Name = "BackgroundPlayerControlPlugin";
            this.Size = new System.Drawing.Size(435, 316);
            this.mainControlGroup.ResumeLayout(false);
            this.mainContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox mainControlGroup;
        private System.Windows.Forms.Button mainMenuButton;
        private System.Windows.Forms.ContextMenuStrip mainContextMenu;
        private System.Windows.Forms.Button disableControlButton;
        private System.Windows.Forms.Button enableControlButton;

    }
}
