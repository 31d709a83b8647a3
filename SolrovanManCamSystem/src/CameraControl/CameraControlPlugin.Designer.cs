namespace Solrovan.ManCamSystem.CameraControl
{
    partial class CameraControlPlugin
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraControlPlugin));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.RightBtn = new System.Windows.Forms.Button();
            this.LeftBtn = new System.Windows.Forms.Button();
            this.DownBtn = new System.Windows.Forms.Button();
            this.UpBtn = new System.Windows.Forms.Button();
            this.HomeBtn = new System.Windows.Forms.Button();
            this.ZoomOutBtn = new System.Windows.Forms.Button();
            this.ZoomInBtn = new System.Windows.Forms.Button();
            this.PowerButton = new System.Windows.Forms.Button();
            this.CamerasGroupBox = new System.Windows.Forms.GroupBox();
            this.Cam7Button = new System.Windows.Forms.Button();
            this.Cam6Button = new System.Windows.Forms.Button();
            this.Cam5Button = new System.Windows.Forms.Button();
            this.Cam4Button = new System.Windows.Forms.Button();
            this.Cam3Button = new System.Windows.Forms.Button();
            this.Cam2Button = new System.Windows.Forms.Button();
            this.Cam1Button = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.GainValueLabel = new System.Windows.Forms.Label();
            this.ShutterValueLabel = new System.Windows.Forms.Label();
            this.IrisValueLabel = new System.Windows.Forms.Label();
            this.StateModeBtnManual = new System.Windows.Forms.Button();
            this.StateModeBtnAuto = new System.Windows.Forms.Button();
            this.GainBtnOut = new System.Windows.Forms.Button();
            this.GainBtnIn = new System.Windows.Forms.Button();
            this.ShutterBtnOut = new System.Windows.Forms.Button();
            this.ShutterBtnIn = new System.Windows.Forms.Button();
            this.GainBtnManual = new System.Windows.Forms.Button();
            this.GainBtnAuto = new System.Windows.Forms.Button();
            this.ShutterBtnManual = new System.Windows.Forms.Button();
            this.ShutterBtnAuto = new System.Windows.Forms.Button();
            this.IrisBtnOut = new System.Windows.Forms.Button();
            this.IrisBtnIn = new System.Windows.Forms.Button();
            this.IrisBtnManual = new System.Windows.Forms.Button();
            this.IrisBtnAuto = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.FocusBtnOut = new System.Windows.Forms.Button();
            this.FocusBtnAuto = new System.Windows.Forms.Button();
            this.FocusBtnIn = new System.Windows.Forms.Button();
            this.FocusBtnManual = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.ClearAllPresetsBtn = new System.Windows.Forms.Button();
            this.ResetCamerasStateBtn = new System.Windows.Forms.Button();
            this.RefreshCamerasBtn = new System.Windows.Forms.Button();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.FocusSpeedComboBox = new System.Windows.Forms.ComboBox();
            this.ZoomSpeedComboBox = new System.Windows.Forms.ComboBox();
            this.TiltSpeedComboBox = new System.Windows.Forms.ComboBox();
            this.PanSpeedComboBox = new System.Windows.Forms.ComboBox();
            this.CameraControlConsole = new System.Windows.Forms.Panel();
            this.PresetsGroupBox = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.WbValueLabel = new System.Windows.Forms.Label();
            this.Wb5600Btn = new System.Windows.Forms.Button();
            this.Wb3200Btn = new System.Windows.Forms.Button();
            this.WbBtnLow = new System.Windows.Forms.Button();
            this.ManualWbBtn = new System.Windows.Forms.Button();
            this.WbBtnHigh = new System.Windows.Forms.Button();
            this.AWBBtnAuto = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TopPanel = new System.Windows.Forms.Panel();
            this.ToolStripMenu = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.PresetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.EventTimer = new System.Windows.Forms.Timer(this.components);
            this.groupBox2.SuspendLayout();
            this.CamerasGroupBox.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.CameraControlConsole.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.ToolStripMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.RightBtn);
            this.groupBox2.Controls.Add(this.LeftBtn);
            this.groupBox2.Controls.Add(this.DownBtn);
            this.groupBox2.Controls.Add(this.UpBtn);
            this.groupBox2.Controls.Add(this.HomeBtn);
            this.groupBox2.ForeColor = System.Drawing.Color.White;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // RightBtn
            // 
            resources.ApplyResources(this.RightBtn, "RightBtn");
            this.RightBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.RightBtn.ForeColor = System.Drawing.Color.Black;
            this.RightBtn.Name = "RightBtn";
            this.RightBtn.UseVisualStyleBackColor = false;
            this.RightBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnBtnMouseDown);
            this.RightBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnBtnMouseUp);
            // 
            // LeftBtn
            // 
            resources.ApplyResources(this.LeftBtn, "LeftBtn");
            this.LeftBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.LeftBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LeftBtn.Name = "LeftBtn";
            this.LeftBtn.UseVisualStyleBackColor = false;
            this.LeftBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnBtnMouseDown);
            this.LeftBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnBtnMouseUp);
            // 
            // DownBtn
            // 
            resources.ApplyResources(this.DownBtn, "DownBtn");
            this.DownBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.DownBtn.ForeColor = System.Drawing.Color.Black;
            this.DownBtn.Name = "DownBtn";
            this.DownBtn.UseVisualStyleBackColor = false;
            this.DownBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnBtnMouseDown);
            this.DownBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnBtnMouseUp);
            // 
            // UpBtn
            // 
            resources.ApplyResources(this.UpBtn, "UpBtn");
            this.UpBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.UpBtn.ForeColor = System.Drawing.Color.Black;
            this.UpBtn.Name = "UpBtn";
            this.UpBtn.UseVisualStyleBackColor = false;
            this.UpBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnBtnMouseDown);
            this.UpBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnBtnMouseUp);
            // 
            // HomeBtn
            // 
            resources.ApplyResources(this.HomeBtn, "HomeBtn");
            this.HomeBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.HomeBtn.ForeColor = System.Drawing.Color.Black;
            this.HomeBtn.Name = "HomeBtn";
            this.HomeBtn.UseVisualStyleBackColor = false;
            this.HomeBtn.Click += new System.EventHandler(this.HomeBtn_Click);
            // 
            // ZoomOutBtn
            // 
            resources.ApplyResources(this.ZoomOutBtn, "ZoomOutBtn");
            this.ZoomOutBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ZoomOutBtn.ForeColor = System.Drawing.Color.Black;
            this.ZoomOutBtn.Name = "ZoomOutBtn";
            this.ZoomOutBtn.UseVisualStyleBackColor = false;
            this.ZoomOutBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnZoomBtnMouseDown);
            this.ZoomOutBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnZoomBtnMouseUp);
            // 
            // ZoomInBtn
            // 
            resources.ApplyResources(this.ZoomInBtn, "ZoomInBtn");
            this.ZoomInBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ZoomInBtn.ForeColor = System.Drawing.Color.Black;
            this.ZoomInBtn.Name = "ZoomInBtn";
            this.ZoomInBtn.UseVisualStyleBackColor = false;
            this.ZoomInBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnZoomBtnMouseDown);
            this.ZoomInBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnZoomBtnMouseUp);
            // 
            // PowerButton
            // 
            resources.ApplyResources(this.PowerButton, "PowerButton");
            this.PowerButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.PowerButton.ForeColor = System.Drawing.Color.Black;
            this.PowerButton.Name = "PowerButton";
            this.PowerButton.UseVisualStyleBackColor = false;
            this.PowerButton.Click += new System.EventHandler(this.PowerButton_Click);
            // 
            // CamerasGroupBox
            // 
            resources.ApplyResources(this.CamerasGroupBox, "CamerasGroupBox");
            this.CamerasGroupBox.Controls.Add(this.Cam7Button);
            this.CamerasGroupBox.Controls.Add(this.Cam6Button);
            this.CamerasGroupBox.Controls.Add(this.Cam5Button);
            this.CamerasGroupBox.Controls.Add(this.Cam4Button);
            this.CamerasGroupBox.Controls.Add(this.Cam3Button);
            this.CamerasGroupBox.Controls.Add(this.Cam2Button);
            this.CamerasGroupBox.Controls.Add(this.Cam1Button);
            this.CamerasGroupBox.ForeColor = System.Drawing.Color.White;
            this.CamerasGroupBox.Name = "CamerasGroupBox";
            this.CamerasGroupBox.TabStop = false;
            // 
            // Cam7Button
            // 
            resources.ApplyResources(this.Cam7Button, "Cam7Button");
            this.Cam7Button.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Cam7Button.ForeColor = System.Drawing.Color.Black;
            this.Cam7Button.Name = "Cam7Button";
            this.Cam7Button.UseVisualStyleBackColor = false;
            this.Cam7Button.Click += new System.EventHandler(this.OnChangeCamera);
            // 
            // Cam6Button
            // 
            resources.ApplyResources(this.Cam6Button, "Cam6Button");
            this.Cam6Button.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Cam6Button.ForeColor = System.Drawing.Color.Black;
            this.Cam6Button.Name = "Cam6Button";
            this.Cam6Button.UseVisualStyleBackColor = false;
            this.Cam6Button.Click += new System.EventHandler(this.OnChangeCamera);
            // 
            // Cam5Button
            // 
            resources.ApplyResources(this.Cam5Button, "Cam5Button");
            this.Cam5Button.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Cam5Button.ForeColor = System.Drawing.Color.Black;
            this.Cam5Button.Name = "Cam5Button";
            this.Cam5Button.UseVisualStyleBackColor = false;
            this.Cam5Button.Click += new System.EventHandler(this.OnChangeCamera);
            // 
            // Cam4Button
            // 
            resources.ApplyResources(this.Cam4Button, "Cam4Button");
            this.Cam4Button.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Cam4Button.ForeColor = System.Drawing.Color.Black;
            this.Cam4Button.Name = "Cam4Button";
            this.Cam4Button.UseVisualStyleBackColor = false;
            this.Cam4Button.Click += new System.EventHandler(this.OnChangeCamera);
            // 
            // Cam3Button
            // 
            resources.ApplyResources(this.Cam3Button, "Cam3Button");
            this.Cam3Button.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Cam3Button.ForeColor = System.Drawing.Color.Black;
            this.Cam3Button.Name = "Cam3Button";
            this.Cam3Button.Tag = "";
            this.Cam3Button.UseVisualStyleBackColor = false;
            this.Cam3Button.Click += new System.EventHandler(this.OnChangeCamera);
            // 
            // Cam2Button
            // 
            resources.ApplyResources(this.Cam2Button, "Cam2Button");
            this.Cam2Button.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Cam2Button.ForeColor = System.Drawing.Color.Black;
            this.Cam2Button.Name = "Cam2Button";
            this.Cam2Button.Tag = "";
            this.Cam2Button.UseVisualStyleBackColor = false;
            this.Cam2Button.Click += new System.EventHandler(this.OnChangeCamera);
            // 
            // Cam1Button
            // 
            resources.ApplyResources(this.Cam1Button, "Cam1Button");
            this.Cam1Button.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Cam1Button.ForeColor = System.Drawing.Color.Black;
            this.Cam1Button.Name = "Cam1Button";
            this.Cam1Button.Tag = "";
            this.Cam1Button.UseVisualStyleBackColor = false;
            this.Cam1Button.Click += new System.EventHandler(this.OnChangeCamera);
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.GainValueLabel);
            this.groupBox5.Controls.Add(this.ShutterValueLabel);
            this.groupBox5.Controls.Add(this.IrisValueLabel);
            this.groupBox5.Controls.Add(this.StateModeBtnManual);
            this.groupBox5.Controls.Add(this.StateModeBtnAuto);
            this.groupBox5.Controls.Add(this.GainBtnOut);
            this.groupBox5.Controls.Add(this.GainBtnIn);
            this.groupBox5.Controls.Add(this.ShutterBtnOut);
            this.groupBox5.Controls.Add(this.ShutterBtnIn);
            this.groupBox5.Controls.Add(this.GainBtnManual);
            this.groupBox5.Controls.Add(this.GainBtnAuto);
            this.groupBox5.Controls.Add(this.ShutterBtnManual);
            this.groupBox5.Controls.Add(this.ShutterBtnAuto);
            this.groupBox5.Controls.Add(this.IrisBtnOut);
            this.groupBox5.Controls.Add(this.IrisBtnIn);
            this.groupBox5.Controls.Add(this.IrisBtnManual);
            this.groupBox5.Controls.Add(this.IrisBtnAuto);
            this.groupBox5.ForeColor = System.Drawing.Color.White;
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // GainValueLabel
            // 
            resources.ApplyResources(this.GainValueLabel, "GainValueLabel");
            this.GainValueLabel.Name = "GainValueLabel";
            // 
            // ShutterValueLabel
            // 
            resources.ApplyResources(this.ShutterValueLabel, "ShutterValueLabel");
            this.ShutterValueLabel.Name = "ShutterValueLabel";
            // 
            // IrisValueLabel
            // 
            resources.ApplyResources(this.IrisValueLabel, "IrisValueLabel");
            this.IrisValueLabel.Name = "IrisValueLabel";
            // 
            // StateModeBtnManual
            // 
            resources.ApplyResources(this.StateModeBtnManual, "StateModeBtnManual");
            this.StateModeBtnManual.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.StateModeBtnManual.ForeColor = System.Drawing.Color.Black;
            this.StateModeBtnManual.Name = "StateModeBtnManual";
            this.StateModeBtnManual.UseVisualStyleBackColor = false;
            this.StateModeBtnManual.Click += new System.EventHandler(this.StateModeBtnManual_Click);
            // 
            // StateModeBtnAuto
            // 
            resources.ApplyResources(this.StateModeBtnAuto, "StateModeBtnAuto");
            this.StateModeBtnAuto.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.StateModeBtnAuto.ForeColor = System.Drawing.Color.Black;
            this.StateModeBtnAuto.Name = "StateModeBtnAuto";
            this.StateModeBtnAuto.UseVisualStyleBackColor = false;
            this.StateModeBtnAuto.Click += new System.EventHandler(this.StateModeBtnAuto_Click);
            // 
            // GainBtnOut
            // 
            resources.ApplyResources(this.GainBtnOut, "GainBtnOut");
            this.GainBtnOut.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.GainBtnOut.ForeColor = System.Drawing.Color.Black;
            this.GainBtnOut.Name = "GainBtnOut";
            this.GainBtnOut.UseVisualStyleBackColor = false;
            this.GainBtnOut.Click += new System.EventHandler(this.GainBtnOut_Click);
            // 
            // GainBtnIn
            // 
            resources.ApplyResources(this.GainBtnIn, "GainBtnIn");
            this.GainBtnIn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.GainBtnIn.ForeColor = System.Drawing.Color.Black;
            this.GainBtnIn.Name = "GainBtnIn";
            this.GainBtnIn.UseVisualStyleBackColor = false;
            this.GainBtnIn.Click += new System.EventHandler(this.GainBtnIn_Click);
            // 
            // ShutterBtnOut
            // 
            resources.ApplyResources(this.ShutterBtnOut, "ShutterBtnOut");
            this.ShutterBtnOut.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ShutterBtnOut.ForeColor = System.Drawing.Color.Black;
            this.ShutterBtnOut.Name = "ShutterBtnOut";
            this.ShutterBtnOut.UseVisualStyleBackColor = false;
            this.ShutterBtnOut.Click += new System.EventHandler(this.ShutterBtnOut_Click);
            // 
            // ShutterBtnIn
            // 
            resources.ApplyResources(this.ShutterBtnIn, "ShutterBtnIn");
            this.ShutterBtnIn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ShutterBtnIn.ForeColor = System.Drawing.Color.Black;
            this.ShutterBtnIn.Name = "ShutterBtnIn";
            this.ShutterBtnIn.UseVisualStyleBackColor = false;
            this.ShutterBtnIn.Click += new System.EventHandler(this.ShutterBtnIn_Click);
            // 
            // GainBtnManual
            // 
            resources.ApplyResources(this.GainBtnManual, "GainBtnManual");
            this.GainBtnManual.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.GainBtnManual.ForeColor = System.Drawing.Color.Black;
            this.GainBtnManual.Name = "GainBtnManual";
            this.GainBtnManual.UseVisualStyleBackColor = false;
            this.GainBtnManual.Click += new System.EventHandler(this.GainBtnManual_Click);
            // 
            // GainBtnAuto
            // 
            resources.ApplyResources(this.GainBtnAuto, "GainBtnAuto");
            this.GainBtnAuto.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.GainBtnAuto.ForeColor = System.Drawing.Color.Black;
            this.GainBtnAuto.Name = "GainBtnAuto";
            this.GainBtnAuto.UseVisualStyleBackColor = false;
            this.GainBtnAuto.Click += new System.EventHandler(this.GainBtnAuto_Click);
            // 
            // ShutterBtnManual
            // 
            resources.ApplyResources(this.ShutterBtnManual, "ShutterBtnManual");
            this.ShutterBtnManual.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ShutterBtnManual.ForeColor = System.Drawing.Color.Black;
            this.ShutterBtnManual.Name = "ShutterBtnManual";
            this.ShutterBtnManual.UseVisualStyleBackColor = false;
            this.ShutterBtnManual.Click += new System.EventHandler(this.ShutterBtnManual_Click);
            // 
            // ShutterBtnAuto
            // 
            resources.ApplyResources(this.ShutterBtnAuto, "ShutterBtnAuto");
            this.ShutterBtnAuto.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ShutterBtnAuto.ForeColor = System.Drawing.Color.Black;
            this.ShutterBtnAuto.Name = "ShutterBtnAuto";
            this.ShutterBtnAuto.UseVisualStyleBackColor = false;
            this.ShutterBtnAuto.Click += new System.EventHandler(this.ShutterBtnAuto_Click);
            // 
            // IrisBtnOut
            // 
            resources.ApplyResources(this.IrisBtnOut, "IrisBtnOut");
            this.IrisBtnOut.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.IrisBtnOut.ForeColor = System.Drawing.Color.Black;
            this.IrisBtnOut.Name = "IrisBtnOut";
            this.IrisBtnOut.UseVisualStyleBackColor = false;
            this.IrisBtnOut.Click += new System.EventHandler(this.IrisBtnOut_Click);
            // 
            // IrisBtnIn
            // 
            resources.ApplyResources(this.IrisBtnIn, "IrisBtnIn");
            this.IrisBtnIn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.IrisBtnIn.ForeColor = System.Drawing.Color.Black;
            this.IrisBtnIn.Name = "IrisBtnIn";
            this.IrisBtnIn.UseVisualStyleBackColor = false;
            this.IrisBtnIn.Click += new System.EventHandler(this.IrisBtnIn_Click);
            // 
            // IrisBtnManual
            // 
            resources.ApplyResources(this.IrisBtnManual, "IrisBtnManual");
            this.IrisBtnManual.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.IrisBtnManual.ForeColor = System.Drawing.Color.Black;
            this.IrisBtnManual.Name = "IrisBtnManual";
            this.IrisBtnManual.UseVisualStyleBackColor = false;
            this.IrisBtnManual.Click += new System.EventHandler(this.IrisBtnManual_Click);
            // 
            // IrisBtnAuto
            // 
            resources.ApplyResources(this.IrisBtnAuto, "IrisBtnAuto");
            this.IrisBtnAuto.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.IrisBtnAuto.ForeColor = System.Drawing.Color.Black;
            this.IrisBtnAuto.Name = "IrisBtnAuto";
            this.IrisBtnAuto.UseVisualStyleBackColor = false;
            this.IrisBtnAuto.Click += new System.EventHandler(this.IrisBtnAuto_Click);
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Controls.Add(this.FocusBtnOut);
            this.groupBox6.Controls.Add(this.FocusBtnAuto);
            this.groupBox6.Controls.Add(this.FocusBtnIn);
            this.groupBox6.Controls.Add(this.FocusBtnManual);
            this.groupBox6.ForeColor = System.Drawing.Color.White;
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // FocusBtnOut
            // 
            resources.ApplyResources(this.FocusBtnOut, "FocusBtnOut");
            this.FocusBtnOut.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.FocusBtnOut.ForeColor = System.Drawing.Color.Black;
            this.FocusBtnOut.Name = "FocusBtnOut";
            this.FocusBtnOut.UseVisualStyleBackColor = false;
            this.FocusBtnOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FocusMouseDownClick);
            this.FocusBtnOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FocusMouseUpClick);
            // 
            // FocusBtnAuto
            // 
            resources.ApplyResources(this.FocusBtnAuto, "FocusBtnAuto");
            this.FocusBtnAuto.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.FocusBtnAuto.ForeColor = System.Drawing.Color.Black;
            this.FocusBtnAuto.Name = "FocusBtnAuto";
            this.FocusBtnAuto.UseVisualStyleBackColor = false;
            this.FocusBtnAuto.Click += new System.EventHandler(this.FocusBtnAuto_Click);
            // 
            // FocusBtnIn
            // 
            resources.ApplyResources(this.FocusBtnIn, "FocusBtnIn");
            this.FocusBtnIn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.FocusBtnIn.ForeColor = System.Drawing.Color.Black;
            this.FocusBtnIn.Name = "FocusBtnIn";
            this.FocusBtnIn.UseVisualStyleBackColor = false;
            this.FocusBtnIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FocusMouseDownClick);
            this.FocusBtnIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FocusMouseUpClick);
            // 
            // FocusBtnManual
            // 
            resources.ApplyResources(this.FocusBtnManual, "FocusBtnManual");
            this.FocusBtnManual.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.FocusBtnManual.ForeColor = System.Drawing.Color.Black;
            this.FocusBtnManual.Name = "FocusBtnManual";
            this.FocusBtnManual.UseVisualStyleBackColor = false;
            this.FocusBtnManual.Click += new System.EventHandler(this.FocusBtnManual_Click);
            // 
            // groupBox7
            // 
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Controls.Add(this.ClearAllPresetsBtn);
            this.groupBox7.Controls.Add(this.ResetCamerasStateBtn);
            this.groupBox7.Controls.Add(this.RefreshCamerasBtn);
            this.groupBox7.Controls.Add(this.PowerButton);
            this.groupBox7.ForeColor = System.Drawing.Color.White;
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // ClearAllPresetsBtn
            // 
            resources.ApplyResources(this.ClearAllPresetsBtn, "ClearAllPresetsBtn");
            this.ClearAllPresetsBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ClearAllPresetsBtn.ForeColor = System.Drawing.Color.Black;
            this.ClearAllPresetsBtn.Name = "ClearAllPresetsBtn";
            this.ClearAllPresetsBtn.UseVisualStyleBackColor = false;
            this.ClearAllPresetsBtn.Click += new System.EventHandler(this.ClearAllPresetsBtn_Click);
            // 
            // ResetCamerasStateBtn
            // 
            resources.ApplyResources(this.ResetCamerasStateBtn, "ResetCamerasStateBtn");
            this.ResetCamerasStateBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ResetCamerasStateBtn.ForeColor = System.Drawing.Color.Black;
            this.ResetCamerasStateBtn.Name = "ResetCamerasStateBtn";
            this.ResetCamerasStateBtn.UseVisualStyleBackColor = false;
            this.ResetCamerasStateBtn.Click += new System.EventHandler(this.ResetCamerasStateBtn_Click);
            // 
            // RefreshCamerasBtn
            // 
            resources.ApplyResources(this.RefreshCamerasBtn, "RefreshCamerasBtn");
            this.RefreshCamerasBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.RefreshCamerasBtn.ForeColor = System.Drawing.Color.Black;
            this.RefreshCamerasBtn.Name = "RefreshCamerasBtn";
            this.RefreshCamerasBtn.UseVisualStyleBackColor = false;
            this.RefreshCamerasBtn.Click += new System.EventHandler(this.RefreshCamerasBtn_Click);
            // 
            // groupBox8
            // 
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.Controls.Add(this.label5);
            this.groupBox8.Controls.Add(this.label4);
            this.groupBox8.Controls.Add(this.label3);
            this.groupBox8.Controls.Add(this.label2);
            this.groupBox8.Controls.Add(this.FocusSpeedComboBox);
            this.groupBox8.Controls.Add(this.ZoomSpeedComboBox);
            this.groupBox8.Controls.Add(this.TiltSpeedComboBox);
            this.groupBox8.Controls.Add(this.PanSpeedComboBox);
            this.groupBox8.ForeColor = System.Drawing.Color.White;
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // FocusSpeedComboBox
            // 
            resources.ApplyResources(this.FocusSpeedComboBox, "FocusSpeedComboBox");
            this.FocusSpeedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FocusSpeedComboBox.FormattingEnabled = true;
            this.FocusSpeedComboBox.Name = "FocusSpeedComboBox";
            this.FocusSpeedComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSpeedChanged);
            // 
            // ZoomSpeedComboBox
            // 
            resources.ApplyResources(this.ZoomSpeedComboBox, "ZoomSpeedComboBox");
            this.ZoomSpeedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ZoomSpeedComboBox.FormattingEnabled = true;
            this.ZoomSpeedComboBox.Name = "ZoomSpeedComboBox";
            this.ZoomSpeedComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSpeedChanged);
            // 
            // TiltSpeedComboBox
            // 
            resources.ApplyResources(this.TiltSpeedComboBox, "TiltSpeedComboBox");
            this.TiltSpeedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TiltSpeedComboBox.FormattingEnabled = true;
            this.TiltSpeedComboBox.Name = "TiltSpeedComboBox";
            this.TiltSpeedComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSpeedChanged);
            // 
            // PanSpeedComboBox
            // 
            resources.ApplyResources(this.PanSpeedComboBox, "PanSpeedComboBox");
            this.PanSpeedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PanSpeedComboBox.FormattingEnabled = true;
            this.PanSpeedComboBox.Name = "PanSpeedComboBox";
            this.PanSpeedComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSpeedChanged);
            // 
            // CameraControlConsole
            // 
            resources.ApplyResources(this.CameraControlConsole, "CameraControlConsole");
            this.CameraControlConsole.BackColor = System.Drawing.SystemColors.ControlDark;
            this.CameraControlConsole.Controls.Add(this.PresetsGroupBox);
            this.CameraControlConsole.Controls.Add(this.groupBox3);
            this.CameraControlConsole.Controls.Add(this.groupBox1);
            this.CameraControlConsole.Controls.Add(this.TopPanel);
            this.CameraControlConsole.Controls.Add(this.CamerasGroupBox);
            this.CameraControlConsole.Controls.Add(this.groupBox8);
            this.CameraControlConsole.Controls.Add(this.groupBox2);
            this.CameraControlConsole.Controls.Add(this.groupBox7);
            this.CameraControlConsole.Controls.Add(this.groupBox6);
            this.CameraControlConsole.Controls.Add(this.groupBox5);
            this.CameraControlConsole.Name = "CameraControlConsole";
            // 
            // PresetsGroupBox
            // 
            resources.ApplyResources(this.PresetsGroupBox, "PresetsGroupBox");
            this.PresetsGroupBox.ForeColor = System.Drawing.Color.White;
            this.PresetsGroupBox.Name = "PresetsGroupBox";
            this.PresetsGroupBox.TabStop = false;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.WbValueLabel);
            this.groupBox3.Controls.Add(this.Wb5600Btn);
            this.groupBox3.Controls.Add(this.Wb3200Btn);
            this.groupBox3.Controls.Add(this.WbBtnLow);
            this.groupBox3.Controls.Add(this.ManualWbBtn);
            this.groupBox3.Controls.Add(this.WbBtnHigh);
            this.groupBox3.Controls.Add(this.AWBBtnAuto);
            this.groupBox3.ForeColor = System.Drawing.Color.White;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // WbValueLabel
            // 
            resources.ApplyResources(this.WbValueLabel, "WbValueLabel");
            this.WbValueLabel.Name = "WbValueLabel";
            // 
            // Wb5600Btn
            // 
            resources.ApplyResources(this.Wb5600Btn, "Wb5600Btn");
            this.Wb5600Btn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Wb5600Btn.ForeColor = System.Drawing.Color.Black;
            this.Wb5600Btn.Name = "Wb5600Btn";
            this.Wb5600Btn.UseVisualStyleBackColor = false;
            this.Wb5600Btn.Click += new System.EventHandler(this.Wb5600Btn_Click);
            // 
            // Wb3200Btn
            // 
            resources.ApplyResources(this.Wb3200Btn, "Wb3200Btn");
            this.Wb3200Btn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Wb3200Btn.ForeColor = System.Drawing.Color.Black;
            this.Wb3200Btn.Name = "Wb3200Btn";
            this.Wb3200Btn.UseVisualStyleBackColor = false;
            this.Wb3200Btn.Click += new System.EventHandler(this.Wb3200Btn_Click);
            // 
            // WbBtnLow
            // 
            resources.ApplyResources(this.WbBtnLow, "WbBtnLow");
            this.WbBtnLow.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.WbBtnLow.ForeColor = System.Drawing.Color.Black;
            this.WbBtnLow.Name = "WbBtnLow";
            this.WbBtnLow.UseVisualStyleBackColor = false;
            this.WbBtnLow.Click += new System.EventHandler(this.WbBtnLow_Click);
            // 
            // ManualWbBtn
            // 
            resources.ApplyResources(this.ManualWbBtn, "ManualWbBtn");
            this.ManualWbBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ManualWbBtn.ForeColor = System.Drawing.Color.Black;
            this.ManualWbBtn.Name = "ManualWbBtn";
            this.ManualWbBtn.UseVisualStyleBackColor = false;
            this.ManualWbBtn.Click += new System.EventHandler(this.ManualBtnAuto_Click);
            // 
            // WbBtnHigh
            // 
            resources.ApplyResources(this.WbBtnHigh, "WbBtnHigh");
            this.WbBtnHigh.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.WbBtnHigh.ForeColor = System.Drawing.Color.Black;
            this.WbBtnHigh.Name = "WbBtnHigh";
            this.WbBtnHigh.UseVisualStyleBackColor = false;
            this.WbBtnHigh.Click += new System.EventHandler(this.WbBtnHigh_Click);
            // 
            // AWBBtnAuto
            // 
            resources.ApplyResources(this.AWBBtnAuto, "AWBBtnAuto");
            this.AWBBtnAuto.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.AWBBtnAuto.ForeColor = System.Drawing.Color.Black;
            this.AWBBtnAuto.Name = "AWBBtnAuto";
            this.AWBBtnAuto.UseVisualStyleBackColor = false;
            this.AWBBtnAuto.Click += new System.EventHandler(this.AWBBtnAuto_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.ZoomOutBtn);
            this.groupBox1.Controls.Add(this.ZoomInBtn);
            this.groupBox1.ForeColor = System.Drawing.Color.White;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // TopPanel
            // 
            resources.ApplyResources(this.TopPanel, "TopPanel");
            this.TopPanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.TopPanel.Controls.Add(this.ToolStripMenu);
            this.TopPanel.Controls.Add(this.label1);
            this.TopPanel.Name = "TopPanel";
            // 
            // ToolStripMenu
            // 
            resources.ApplyResources(this.ToolStripMenu, "ToolStripMenu");
            this.ToolStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1});
            this.ToolStripMenu.Name = "ToolStripMenu";
            // 
            // toolStripDropDownButton1
            // 
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.AutoToolTip = false;
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PresetToolStripMenuItem});
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            // 
            // PresetToolStripMenuItem
            // 
            resources.ApplyResources(this.PresetToolStripMenuItem, "PresetToolStripMenuItem");
            this.PresetToolStripMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.report_mp;
            this.PresetToolStripMenuItem.Name = "PresetToolStripMenuItem";
            this.PresetToolStripMenuItem.Click += new System.EventHandler(this.PresetToolStripMenuItem_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // EventTimer
            // 
            this.EventTimer.Enabled = true;
            this.EventTimer.Interval = 500;
            this.EventTimer.Tick += new System.EventHandler(this.OnTimeTick);
            // 
            // CameraControlPlugin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.CameraControlConsole);
            this.Name = "CameraControlPlugin";
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            this.groupBox2.ResumeLayout(false);
            this.CamerasGroupBox.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.CameraControlConsole.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.TopPanel.ResumeLayout(false);
            this.TopPanel.PerformLayout();
            this.ToolStripMenu.ResumeLayout(false);
            this.ToolStripMenu.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button RightBtn;
        private System.Windows.Forms.Button LeftBtn;
        private System.Windows.Forms.Button DownBtn;
        private System.Windows.Forms.Button UpBtn;
        private System.Windows.Forms.Button HomeBtn;
        private System.Windows.Forms.Button PowerButton;
        private System.Windows.Forms.GroupBox CamerasGroupBox;
        private System.Windows.Forms.Button Cam7Button;
        private System.Windows.Forms.Button Cam6Button;
        private System.Windows.Forms.Button Cam5Button;
        private System.Windows.Forms.Button Cam4Button;
        private System.Windows.Forms.Button Cam3Button;
        private System.Windows.Forms.Button Cam2Button;
        private System.Windows.Forms.Button Cam1Button;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Button ZoomInBtn;
        private System.Windows.Forms.Button ZoomOutBtn;
        private System.Windows.Forms.Button IrisBtnOut;
        private System.Windows.Forms.Button IrisBtnIn;
        private System.Windows.Forms.Button IrisBtnManual;
        private System.Windows.Forms.Button IrisBtnAuto;
        private System.Windows.Forms.Button FocusBtnOut;
        private System.Windows.Forms.Button FocusBtnAuto;
        private System.Windows.Forms.Button FocusBtnIn;
        private System.Windows.Forms.Button FocusBtnManual;
        private System.Windows.Forms.Panel CameraControlConsole;
        private System.Windows.Forms.Panel TopPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Timer EventTimer;
        private System.Windows.Forms.ToolStrip ToolStripMenu;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem PresetToolStripMenuItem;
        private System.Windows.Forms.Button ResetCamerasStateBtn;
        private System.Windows.Forms.Button RefreshCamerasBtn;
        private System.Windows.Forms.Button ClearAllPresetsBtn;
        private System.Windows.Forms.ComboBox FocusSpeedComboBox;
        private System.Windows.Forms.ComboBox ZoomSpeedComboBox;
        private System.Windows.Forms.ComboBox TiltSpeedComboBox;
        private System.Windows.Forms.ComboBox PanSpeedComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button GainBtnOut;
        private System.Windows.Forms.Button GainBtnIn;
        private System.Windows.Forms.Button ShutterBtnOut;
        private System.Windows.Forms.Button ShutterBtnIn;
        private System.Windows.Forms.Button GainBtnManual;
        private System.Windows.Forms.Button GainBtnAuto;
        private System.Windows.Forms.Button ShutterBtnManual;
        private System.Windows.Forms.Button ShutterBtnAuto;
        private System.Windows.Forms.Button StateModeBtnManual;
        private System.Windows.Forms.Button StateModeBtnAuto;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label GainValueLabel;
        private System.Windows.Forms.Label ShutterValueLabel;
        private System.Windows.Forms.Label IrisValueLabel;
        private System.Windows.Forms.GroupBox PresetsGroupBox;
        private System.Windows.Forms.Button ManualWbBtn;
        private System.Windows.Forms.Button AWBBtnAuto;
        private System.Windows.Forms.Button Wb5600Btn;
        private System.Windows.Forms.Button Wb3200Btn;
        private System.Windows.Forms.Button WbBtnLow;
        private System.Windows.Forms.Button WbBtnHigh;
        private System.Windows.Forms.Label WbValueLabel;
    }
}
