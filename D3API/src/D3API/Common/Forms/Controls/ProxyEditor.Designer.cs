namespace D3API.Common.Forms.Controls
{
    partial class ProxyEditor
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbtAutoProxy = new System.Windows.Forms.RadioButton();
            this.grbProxySettings = new System.Windows.Forms.GroupBox();
            this.txtProxyPassword = new System.Windows.Forms.TextBox();
            this.lblProxyPassword = new System.Windows.Forms.Label();
            this.lblProxyLogin = new System.Windows.Forms.Label();
            this.txtProxyLogin = new System.Windows.Forms.TextBox();
            this.chkProxyAutentification = new System.Windows.Forms.CheckBox();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.lblProxyAddress = new System.Windows.Forms.Label();
            this.numProxyPort = new System.Windows.Forms.NumericUpDown();
            this.txtProxyAddress = new System.Windows.Forms.TextBox();
            this.rbtProxyConnection = new System.Windows.Forms.RadioButton();
            this.rbtDirectConnection = new System.Windows.Forms.RadioButton();
            this.txtProxyPasswordConfirm = new System.Windows.Forms.TextBox();
            this.grbProxySettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numProxyPort)).BeginInit();
            this.SuspendLayout();
            // 
            // rbtAutoProxy
            // 
            this.rbtAutoProxy.AutoSize = true;
            this.rbtAutoProxy.Location = new System.Drawing.Point(3, 26);
            this.rbtAutoProxy.Name = "rbtAutoProxy";
            this.rbtAutoProxy.Size = new System.Drawing.Size(180, 17);
            this.rbtAutoProxy.TabIndex = 4;
            this.rbtAutoProxy.Text = "Automation getting proxy settings";
            this.rbtAutoProxy.UseVisualStyleBackColor = true;
            this.rbtAutoProxy.CheckedChanged += new System.EventHandler(this.rbtAutoProxy_CheckedChanged);
            // 
            // grbProxySettings
            // 
            this.grbProxySettings.Controls.Add(this.txtProxyPasswordConfirm);
            this.grbProxySettings.Controls.Add(this.txtProxyPassword);
            this.grbProxySettings.Controls.Add(this.lblProxyPassword);
            this.grbProxySettings.Controls.Add(this.lblProxyLogin);
            this.grbProxySettings.Controls.Add(this.txtProxyLogin);
            this.grbProxySettings.Controls.Add(this.chkProxyAutentification);
            this.grbProxySettings.Controls.Add(this.lblProxyPort);
            this.grbProxySettings.Controls.Add(this.lblProxyAddress);
            this.grbProxySettings.Controls.Add(this.numProxyPort);
            this.grbProxySettings.Controls.Add(this.txtProxyAddress);
            this.grbProxySettings.Enabled = false;
            this.grbProxySettings.Location = new System.Drawing.Point(3, 72);
            this.grbProxySettings.Name = "grbProxySettings";
            this.grbProxySettings.Size = new System.Drawing.Size(391, 150);
            this.grbProxySettings.TabIndex = 6;
            this.grbProxySettings.TabStop = false;
            this.grbProxySettings.Text = "Proxy (HTTP)";
            // 
            // txtProxyPassword
            // 
            this.txtProxyPassword.Enabled = false;
            this.txtProxyPassword.Location = new System.Drawing.Point(76, 94);
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.PasswordChar = '*';
            this.txtProxyPassword.Size = new System.Drawing.Size(136, 20);
            this.txtProxyPassword.TabIndex = 8;
            this.txtProxyPassword.UseSystemPasswordChar = true;
            // 
            // lblProxyPassword
            // 
            this.lblProxyPassword.AutoSize = true;
            this.lblProxyPassword.Location = new System.Drawing.Point(6, 97);
            this.lblProxyPassword.Name = "lblProxyPassword";
            this.lblProxyPassword.Size = new System.Drawing.Size(56, 13);
            this.lblProxyPassword.TabIndex = 7;
            this.lblProxyPassword.Text = "Password:";
            // 
            // lblProxyLogin
            // 
            this.lblProxyLogin.AutoSize = true;
            this.lblProxyLogin.Location = new System.Drawing.Point(6, 71);
            this.lblProxyLogin.Name = "lblProxyLogin";
            this.lblProxyLogin.Size = new System.Drawing.Size(36, 13);
            this.lblProxyLogin.TabIndex = 6;
            this.lblProxyLogin.Text = "Login:";
            // 
            // txtProxyLogin
            // 
            this.txtProxyLogin.Enabled = false;
            this.txtProxyLogin.Location = new System.Drawing.Point(76, 68);
            this.txtProxyLogin.Name = "txtProxyLogin";
            this.txtProxyLogin.Size = new System.Drawing.Size(136, 20);
            this.txtProxyLogin.TabIndex = 5;
            // 
            // chkProxyAutentification
            // 
            this.chkProxyAutentification.AutoSize = true;
            this.chkProxyAutentification.Location = new System.Drawing.Point(9, 45);
            this.chkProxyAutentification.Name = "chkProxyAutentification";
            this.chkProxyAutentification.Size = new System.Drawing.Size(93, 17);
            this.chkProxyAutentification.TabIndex = 4;
            this.chkProxyAutentification.Text = "Autentification";
            this.chkProxyAutentification.UseVisualStyleBackColor = true;
            this.chkProxyAutentification.CheckedChanged += new System.EventHandler(this.chkProxyAutentification_CheckedChanged);
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.AutoSize = true;
            this.lblProxyPort.Location = new System.Drawing.Point(218, 22);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(29, 13);
            this.lblProxyPort.TabIndex = 3;
            this.lblProxyPort.Text = "Port:";
            // 
            // lblProxyAddress
            // 
            this.lblProxyAddress.AutoSize = true;
            this.lblProxyAddress.Location = new System.Drawing.Point(6, 22);
            this.lblProxyAddress.Name = "lblProxyAddress";
            this.lblProxyAddress.Size = new System.Drawing.Size(48, 13);
            this.lblProxyAddress.TabIndex = 2;
            this.lblProxyAddress.Text = "Address:";
            // 
            // numProxyPort
            // 
            this.numProxyPort.Location = new System.Drawing.Point(281, 19);
            this.numProxyPort.Maximum = new decimal(new int[] {
            65000,
            0,
            0,
            0});
            this.numProxyPort.Name = "numProxyPort";
            this.numProxyPort.Size = new System.Drawing.Size(80, 20);
            this.numProxyPort.TabIndex = 1;
            // 
            // txtProxyAddress
            // 
            this.txtProxyAddress.Location = new System.Drawing.Point(76, 19);
            this.txtProxyAddress.Name = "txtProxyAddress";
            this.txtProxyAddress.Size = new System.Drawing.Size(136, 20);
            this.txtProxyAddress.TabIndex = 0;
            // 
            // rbtProxyConnection
            // 
            this.rbtProxyConnection.AutoSize = true;
            this.rbtProxyConnection.Location = new System.Drawing.Point(3, 49);
            this.rbtProxyConnection.Name = "rbtProxyConnection";
            this.rbtProxyConnection.Size = new System.Drawing.Size(234, 17);
            this.rbtProxyConnection.TabIndex = 5;
            this.rbtProxyConnection.Text = "Connecting to the Internet via a proxy server";
            this.rbtProxyConnection.UseVisualStyleBackColor = true;
            this.rbtProxyConnection.CheckedChanged += new System.EventHandler(this.rbtProxyConnection_CheckedChanged);
            // 
            // rbtDirectConnection
            // 
            this.rbtDirectConnection.AutoSize = true;
            this.rbtDirectConnection.Checked = true;
            this.rbtDirectConnection.Location = new System.Drawing.Point(3, 3);
            this.rbtDirectConnection.Name = "rbtDirectConnection";
            this.rbtDirectConnection.Size = new System.Drawing.Size(178, 17);
            this.rbtDirectConnection.TabIndex = 7;
            this.rbtDirectConnection.TabStop = true;
            this.rbtDirectConnection.Text = "Direct connection to the Internet";
            this.rbtDirectConnection.UseVisualStyleBackColor = true;
            this.rbtDirectConnection.CheckedChanged += new System.EventHandler(this.rbtDirectConnection_CheckedChanged);
            // 
            // txtProxyPasswordConfirm
            // 
            this.txtProxyPasswordConfirm.Enabled = false;
            this.txtProxyPasswordConfirm.Location = new System.Drawing.Point(76, 120);
            this.txtProxyPasswordConfirm.Name = "txtProxyPasswordConfirm";
            this.txtProxyPasswordConfirm.PasswordChar = '*';
            this.txtProxyPasswordConfirm.Size = new System.Drawing.Size(136, 20);
            this.txtProxyPasswordConfirm.TabIndex = 9;
            this.txtProxyPasswordConfirm.UseSystemPasswordChar = true;
            // 
            // ProxyEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbtDirectConnection);
            this.Controls.Add(this.grbProxySettings);
            this.Controls.Add(this.rbtProxyConnection);
            this.Controls.Add(this.rbtAutoProxy);
            this.Name = "ProxyEditor";
            this.Size = new System.Drawing.Size(397, 225);
            this.grbProxySettings.ResumeLayout(false);
            this.grbProxySettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numProxyPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbtAutoProxy;
        private System.Windows.Forms.GroupBox grbProxySettings;
        private System.Windows.Forms.TextBox txtProxyPassword;
        private System.Windows.Forms.Label lblProxyPassword;
        private System.Windows.Forms.Label lblProxyLogin;
        private System.Windows.Forms.TextBox txtProxyLogin;
        private System.Windows.Forms.CheckBox chkProxyAutentification;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.Label lblProxyAddress;
        private System.Windows.Forms.NumericUpDown numProxyPort;
        private System.Windows.Forms.TextBox txtProxyAddress;
        private System.Windows.Forms.RadioButton rbtProxyConnection;
        private System.Windows.Forms.RadioButton rbtDirectConnection;
        private System.Windows.Forms.TextBox txtProxyPasswordConfirm;
    }
}
