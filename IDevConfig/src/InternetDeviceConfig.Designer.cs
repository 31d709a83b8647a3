using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace IDevConfig
{
    public partial class InternetDeviceConfig
    {
        /// <summary>
                  /// Требуется переменная конструктора.
                  /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDevConfig.InternetDeviceConfig));
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.MainTabControl = new System.Windows.Forms.TabControl();
            this.CommonTabPage = new System.Windows.Forms.TabPage();
            this.ServerUrl = new System.Windows.Forms.TextBox();
            this.Description = new System.Windows.Forms.TextBox();
            this.Genre = new System.Windows.Forms.TextBox();
            this.Radio = new System.Windows.Forms.TextBox();
            this.PublishCheck = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.InternetDeviceTypes = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.StreamsTabPage = new System.Windows.Forms.TabPage();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.AddStreamButton = new System.Windows.Forms.ToolStripButton();
            this.EditStreamButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveStreamButton = new System.Windows.Forms.ToolStripButton();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.ServerSettingsTab = new System.Windows.Forms.TabPage();
            this.BufSizeLabel = new System.Windows.Forms.Label();
            this.TextBoxBufferSizeMs = new System.Windows.Forms.TextBox();
            this.DoRebuffering = new System.Windows.Forms.CheckBox();
            this.FreqFromMetadata = new System.Windows.Forms.CheckBox();
            this.StreamNameDescriptionLabel = new System.Windows.Forms.Label();
            this.StreamNameLabel = new System.Windows.Forms.Label();
            this.AudioFormat = new System.Windows.Forms.TextBox();
            this.AudioFormatLabel = new System.Windows.Forms.Label();
            this.Mp3Btn = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.InternetServerTypes = new System.Windows.Forms.ComboBox();
            this.Password = new System.Windows.Forms.TextBox();
            this.UserName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.PortTextBox = new System.Windows.Forms.TextBox();
            this.AddressTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.StreamsListView = new System.Windows.Forms.ListView();
            this.StreamNameColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.MetaDataTabPage = new System.Windows.Forms.TabPage();
            this.NewsCheck = new System.Windows.Forms.CheckBox();
            this.BroadcastsCheck = new System.Windows.Forms.CheckBox();
            this.MusicCheck = new System.Windows.Forms.CheckBox();
            this.JinglesCheck = new System.Windows.Forms.CheckBox();
            this.CommercialsCheck = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.MetaSource2TextBox = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.MetaSource1TextBox = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.CmdTabPage = new System.Windows.Forms.TabPage();
            this.label18 = new System.Windows.Forms.Label();
            this.CmdDestinationTextBox = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.CmdSource2TextBox = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.EnCmdCheckBox = new System.Windows.Forms.CheckBox();
            this.CmdSource1TextBox = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.MainTabControl.SuspendLayout();
            this.CommonTabPage.SuspendLayout();
            this.StreamsTabPage.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.ServerSettingsTab.SuspendLayout();
            this.MetaDataTabPage.SuspendLayout();
            this.CmdTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // ApplyBtn
            // 
            resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.UseVisualStyleBackColor = true;
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // MainTabControl
            // 
            this.MainTabControl.Controls.Add(this.CommonTabPage);
            this.MainTabControl.Controls.Add(this.StreamsTabPage);
            this.MainTabControl.Controls.Add(this.MetaDataTabPage);
            this.MainTabControl.Controls.Add(this.CmdTabPage);
            resources.ApplyResources(this.MainTabControl, "MainTabControl");
            this.MainTabControl.Name = "MainTabControl";
            this.MainTabControl.SelectedIndex = 0;
            // 
            // CommonTabPage
            // 
            this.CommonTabPage.Controls.Add(this.ServerUrl);
            this.CommonTabPage.Controls.Add(this.Description);
            this.CommonTabPage.Controls.Add(this.Genre);
            this.CommonTabPage.Controls.Add(this.Radio);
            this.CommonTabPage.Controls.Add(this.PublishCheck);
            this.CommonTabPage.Controls.Add(this.label9);
            this.CommonTabPage.Controls.Add(this.label8);
            this.CommonTabPage.Controls.Add(this.label7);
            this.CommonTabPage.Controls.Add(this.label6);
            this.CommonTabPage.Controls.Add(this.InternetDeviceTypes);
            this.CommonTabPage.Controls.Add(this.label10);
            resources.ApplyResources(this.CommonTabPage, "CommonTabPage");
            this.CommonTabPage.Name = "CommonTabPage";
            this.CommonTabPage.UseVisualStyleBackColor = true;
            // 
            // ServerUrl
            // 
            resources.ApplyResources(this.ServerUrl, "ServerUrl");
            this.ServerUrl.Name = "ServerUrl";
            // 
            // Description
            // 
            resources.ApplyResources(this.Description, "Description");
            this.Description.Name = "Description";
            // 
            // Genre
            // 
            resources.ApplyResources(this.Genre, "Genre");
            this.Genre.Name = "Genre";
            // 
            // Radio
            // 
            resources.ApplyResources(this.Radio, "Radio");
            this.Radio.Name = "Radio";
            // 
            // PublishCheck
            // 
            resources.ApplyResources(this.PublishCheck, "PublishCheck");
            this.PublishCheck.Name = "PublishCheck";
            this.PublishCheck.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // InternetDeviceTypes
            // 
            this.InternetDeviceTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.InternetDeviceTypes.FormattingEnabled = true;
            resources.ApplyResources(this.InternetDeviceTypes, "InternetDeviceTypes");
            this.InternetDeviceTypes.Name = "InternetDeviceTypes";
            this.InternetDeviceTypes.SelectedIndexChanged += new System.EventHandler(this.OnDeviceTypeChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // StreamsTabPage
            // 
            this.StreamsTabPage.Controls.Add(this.toolStrip1);
            this.StreamsTabPage.Controls.Add(this.tabControl2);
            this.StreamsTabPage.Controls.Add(this.StreamsListView);
            resources.ApplyResources(this.StreamsTabPage, "StreamsTabPage");
            this.StreamsTabPage.Name = "StreamsTabPage";
            this.StreamsTabPage.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.AddStreamButton,
            this.EditStreamButton,
            this.RemoveStreamButton});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // AddStreamButton
            // 
            this.AddStreamButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.AddStreamButton, "AddStreamButton");
            this.AddStreamButton.Name = "AddStreamButton";
            this.AddStreamButton.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.AddStreamButton.Click += new System.EventHandler(this.AddStreamButton_Click);
            // 
            // EditStreamButton
            // 
            this.EditStreamButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.EditStreamButton, "EditStreamButton");
            this.EditStreamButton.Name = "EditStreamButton";
            this.EditStreamButton.Click += new System.EventHandler(this.EditStreamButton_Click);
            // 
            // RemoveStreamButton
            // 
            this.RemoveStreamButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.RemoveStreamButton, "RemoveStreamButton");
            this.RemoveStreamButton.Name = "RemoveStreamButton";
            this.RemoveStreamButton.Click += new System.EventHandler(this.RemoveStreamButton_Click);
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.ServerSettingsTab);
            resources.ApplyResources(this.tabControl2, "tabControl2");
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            // 
            // ServerSettingsTab
            // 
            this.ServerSettingsTab.Controls.Add(this.BufSizeLabel);
            this.ServerSettingsTab.Controls.Add(this.TextBoxBufferSizeMs);
            this.ServerSettingsTab.Controls.Add(this.DoRebuffering);
            this.ServerSettingsTab.Controls.Add(this.FreqFromMetadata);
            this.ServerSettingsTab.Controls.Add(this.StreamNameDescriptionLabel);
            this.ServerSettingsTab.Controls.Add(this.StreamNameLabel);
            this.ServerSettingsTab.Controls.Add(this.AudioFormat);
            this.ServerSettingsTab.Controls.Add(this.AudioFormatLabel);
            this.ServerSettingsTab.Controls.Add(this.Mp3Btn);
            this.ServerSettingsTab.Controls.Add(this.label14);
            this.ServerSettingsTab.Controls.Add(this.InternetServerTypes);
            this.ServerSettingsTab.Controls.Add(this.Password);
            this.ServerSettingsTab.Controls.Add(this.UserName);
            this.ServerSettingsTab.Controls.Add(this.label4);
            this.ServerSettingsTab.Controls.Add(this.label3);
            this.ServerSettingsTab.Controls.Add(this.PortTextBox);
            this.ServerSettingsTab.Controls.Add(this.AddressTextBox);
            this.ServerSettingsTab.Controls.Add(this.label2);
            this.ServerSettingsTab.Controls.Add(this.label1);
            resources.ApplyResources(this.ServerSettingsTab, "ServerSettingsTab");
            this.ServerSettingsTab.Name = "ServerSettingsTab";
            this.ServerSettingsTab.UseVisualStyleBackColor = true;
            // 
            // BufSizeLabel
            // 
            resources.ApplyResources(this.BufSizeLabel, "BufSizeLabel");
            this.BufSizeLabel.Name = "BufSizeLabel";
            // 
            // TextBoxBufferSizeMs
            // 
            resources.ApplyResources(this.TextBoxBufferSizeMs, "TextBoxBufferSizeMs");
            this.TextBoxBufferSizeMs.Name = "TextBoxBufferSizeMs";
            // 
            // DoRebuffering
            // 
            resources.ApplyResources(this.DoRebuffering, "DoRebuffering");
            this.DoRebuffering.Name = "DoRebuffering";
            this.DoRebuffering.UseVisualStyleBackColor = true;
            // 
            // FreqFromMetadata
            // 
            resources.ApplyResources(this.FreqFromMetadata, "FreqFromMetadata");
            this.FreqFromMetadata.Name = "FreqFromMetadata";
            this.FreqFromMetadata.UseVisualStyleBackColor = true;
            // 
            // StreamNameDescriptionLabel
            // 
            resources.ApplyResources(this.StreamNameDescriptionLabel, "StreamNameDescriptionLabel");
            this.StreamNameDescriptionLabel.Name = "StreamNameDescriptionLabel";
            // 
            // StreamNameLabel
            // 
            resources.ApplyResources(this.StreamNameLabel, "StreamNameLabel");
            this.StreamNameLabel.Name = "StreamNameLabel";
            // 
            // AudioFormat
            // 
            resources.ApplyResources(this.AudioFormat, "AudioFormat");
            this.AudioFormat.Name = "AudioFormat";
            this.AudioFormat.ReadOnly = true;
            // 
            // AudioFormatLabel
            // 
            resources.ApplyResources(this.AudioFormatLabel, "AudioFormatLabel");
            this.AudioFormatLabel.Name = "AudioFormatLabel";
            // 
            // Mp3Btn
            // 
            resources.ApplyResources(this.Mp3Btn, "Mp3Btn");
            this.Mp3Btn.Name = "Mp3Btn";
            this.Mp3Btn.UseVisualStyleBackColor = true;
            this.Mp3Btn.Click += new System.EventHandler(this.Mp3Btn_Click);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // InternetServerTypes
            // 
            this.InternetServerTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.InternetServerTypes.FormattingEnabled = true;
            this.InternetServerTypes.Items.AddRange(new object[] {
            resources.GetString("InternetServerTypes.Items"),
            resources.GetString("InternetServerTypes.Items1")});
            resources.ApplyResources(this.InternetServerTypes, "InternetServerTypes");
            this.InternetServerTypes.Name = "InternetServerTypes";
            this.InternetServerTypes.SelectedIndexChanged += new System.EventHandler(this.OnServerTypeChanged);
            // 
            // Password
            // 
            resources.ApplyResources(this.Password, "Password");
            this.Password.Name = "Password";
            this.Password.UseSystemPasswordChar = true;
            // 
            // UserName
            // 
            resources.ApplyResources(this.UserName, "UserName");
            this.UserName.Name = "UserName";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // PortTextBox
            // 
            resources.ApplyResources(this.PortTextBox, "PortTextBox");
            this.PortTextBox.Name = "PortTextBox";
            // 
            // AddressTextBox
            // 
            resources.ApplyResources(this.AddressTextBox, "AddressTextBox");
            this.AddressTextBox.Name = "AddressTextBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // StreamsListView
            // 
            this.StreamsListView.AutoArrange = false;
            this.StreamsListView.Columns.AddRange(new ColumnHeader[] {
            this.StreamNameColumn});
            this.StreamsListView.FullRowSelect = true;
            this.StreamsListView.GridLines = true;
            this.StreamsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.StreamsListView.HideSelection = false;
            resources.ApplyResources(this.StreamsListView, "StreamsListView");
            this.StreamsListView.MultiSelect = false;
            this.StreamsListView.Name = "StreamsListView";
            this.StreamsListView.UseCompatibleStateImageBehavior = false;
            this.StreamsListView.View = System.Windows.Forms.View.Details;
            this.StreamsListView.SelectedIndexChanged += new System.EventHandler(this.OnStreamSelectionChanged);
            this.StreamsListView.DoubleClick += new System.EventHandler(this.OnStreamSelectionDoubleClick);
            // 
            // StreamNameColumn
            // 
            resources.ApplyResources(this.StreamNameColumn, "StreamNameColumn");
            // 
            // MetaDataTabPage
            // 
            this.MetaDataTabPage.Controls.Add(this.NewsCheck);
            this.MetaDataTabPage.Controls.Add(this.BroadcastsCheck);
            this.MetaDataTabPage.Controls.Add(this.MusicCheck);
            this.MetaDataTabPage.Controls.Add(this.JinglesCheck);
            this.MetaDataTabPage.Controls.Add(this.CommercialsCheck);
            this.MetaDataTabPage.Controls.Add(this.label13);
            this.MetaDataTabPage.Controls.Add(this.MetaSource2TextBox);
            this.MetaDataTabPage.Controls.Add(this.label12);
            this.MetaDataTabPage.Controls.Add(this.MetaSource1TextBox);
            this.MetaDataTabPage.Controls.Add(this.label11);
            resources.ApplyResources(this.MetaDataTabPage, "MetaDataTabPage");
            this.MetaDataTabPage.Name = "MetaDataTabPage";
            this.MetaDataTabPage.UseVisualStyleBackColor = true;
            // 
            // NewsCheck
            // 
            resources.ApplyResources(this.NewsCheck, "NewsCheck");
            this.NewsCheck.Name = "NewsCheck";
            this.NewsCheck.UseVisualStyleBackColor = true;
            // 
            // BroadcastsCheck
            // 
            resources.ApplyResources(this.BroadcastsCheck, "BroadcastsCheck");
            this.BroadcastsCheck.Name = "BroadcastsCheck";
            this.BroadcastsCheck.UseVisualStyleBackColor = true;
            // 
            // MusicCheck
            // 
            resources.ApplyResources(this.MusicCheck, "MusicCheck");
            this.MusicCheck.Name = "MusicCheck";
            this.MusicCheck.UseVisualStyleBackColor = true;
            // 
            // JinglesCheck
            // 
            resources.ApplyResources(this.JinglesCheck, "JinglesCheck");
            this.JinglesCheck.Name = "JinglesCheck";
            this.JinglesCheck.UseVisualStyleBackColor = true;
            // 
            // CommercialsCheck
            // 
            resources.ApplyResources(this.CommercialsCheck, "CommercialsCheck");
            this.CommercialsCheck.Name = "CommercialsCheck";
            this.CommercialsCheck.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // MetaSource2TextBox
            // 
            resources.ApplyResources(this.MetaSource2TextBox, "MetaSource2TextBox");
            this.MetaSource2TextBox.Name = "MetaSource2TextBox";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // MetaSource1TextBox
            // 
            resources.ApplyResources(this.MetaSource1TextBox, "MetaSource1TextBox");
            this.MetaSource1TextBox.Name = "MetaSource1TextBox";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // CmdTabPage
            // 
            this.CmdTabPage.Controls.Add(this.label18);
            this.CmdTabPage.Controls.Add(this.CmdDestinationTextBox);
            this.CmdTabPage.Controls.Add(this.label17);
            this.CmdTabPage.Controls.Add(this.CmdSource2TextBox);
            this.CmdTabPage.Controls.Add(this.label16);
            this.CmdTabPage.Controls.Add(this.EnCmdCheckBox);
            this.CmdTabPage.Controls.Add(this.CmdSource1TextBox);
            resources.ApplyResources(this.CmdTabPage, "CmdTabPage");
            this.CmdTabPage.Name = "CmdTabPage";
            this.CmdTabPage.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // CmdDestinationTextBox
            // 
            resources.ApplyResources(this.CmdDestinationTextBox, "CmdDestinationTextBox");
            this.CmdDestinationTextBox.Name = "CmdDestinationTextBox";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // CmdSource2TextBox
            // 
            resources.ApplyResources(this.CmdSource2TextBox, "CmdSource2TextBox");
            this.CmdSource2TextBox.Name = "CmdSource2TextBox";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // EnCmdCheckBox
            // 
            resources.ApplyResources(this.EnCmdCheckBox, "EnCmdCheckBox");
            this.EnCmdCheckBox.Name = "EnCmdCheckBox";
            this.EnCmdCheckBox.UseVisualStyleBackColor = true;
            // 
            // CmdSource1TextBox
            // 
            resources.ApplyResources(this.CmdSource1TextBox, "CmdSource1TextBox");
            this.CmdSource1TextBox.Name = "CmdSource1TextBox";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // InternetDeviceConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.MainTabControl);
            this.Controls.Add(this.ApplyBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InternetDeviceConfig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MainTabControl.ResumeLayout(false);
            this.CommonTabPage.ResumeLayout(false);
            this.CommonTabPage.PerformLayout();
            this.StreamsTabPage.ResumeLayout(false);
            this.StreamsTabPage.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabControl2.ResumeLayout(false);
            this.ServerSettingsTab.ResumeLayout(false);
            this.ServerSettingsTab.PerformLayout();
            this.MetaDataTabPage.ResumeLayout(false);
            this.MetaDataTabPage.PerformLayout();
            this.CmdTabPage.ResumeLayout(false);
            this.CmdTabPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button ApplyBtn;
        private System.Windows.Forms.TabControl MainTabControl;
        private System.Windows.Forms.TabPage StreamsTabPage;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage ServerSettingsTab;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox InternetServerTypes;
        private System.Windows.Forms.TextBox Password;
        private System.Windows.Forms.TextBox UserName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox PortTextBox;
        private System.Windows.Forms.TextBox AddressTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView StreamsListView;
        private System.Windows.Forms.ColumnHeader StreamNameColumn;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton AddStreamButton;
        private System.Windows.Forms.ToolStripButton RemoveStreamButton;
        private System.Windows.Forms.TabPage MetaDataTabPage;
        private System.Windows.Forms.CheckBox NewsCheck;
        private System.Windows.Forms.CheckBox BroadcastsCheck;
        private System.Windows.Forms.CheckBox MusicCheck;
        private System.Windows.Forms.CheckBox JinglesCheck;
        private System.Windows.Forms.CheckBox CommercialsCheck;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox MetaSource2TextBox;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox MetaSource1TextBox;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TabPage CmdTabPage;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox CmdDestinationTextBox;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox CmdSource2TextBox;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox EnCmdCheckBox;
        private System.Windows.Forms.TextBox CmdSource1TextBox;
        private System.Windows.Forms.TabPage CommonTabPage;
        private System.Windows.Forms.TextBox ServerUrl;
        private System.Windows.Forms.TextBox Description;
        private System.Windows.Forms.TextBox Genre;
        private System.Windows.Forms.TextBox Radio;
        private System.Windows.Forms.CheckBox PublishCheck;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox InternetDeviceTypes;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox AudioFormat;
        private System.Windows.Forms.Label AudioFormatLabel;
        private System.Windows.Forms.Button Mp3Btn;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ToolStripButton EditStreamButton;
        private System.Windows.Forms.Label StreamNameDescriptionLabel;
        private System.Windows.Forms.Label StreamNameLabel;
        private System.Windows.Forms.CheckBox FreqFromMetadata;
        private System.Windows.Forms.Label BufSizeLabel;
        private System.Windows.Forms.TextBox TextBoxBufferSizeMs;
        private System.Windows.Forms.CheckBox DoRebuffering;
    }
}
