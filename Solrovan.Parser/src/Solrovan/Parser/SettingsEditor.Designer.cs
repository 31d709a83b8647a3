namespace Solrovan.Parser
{
    partial class SettingsEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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
            this.grbExpressions = new System.Windows.Forms.GroupBox();
            this.btnForDefault = new System.Windows.Forms.Button();
            this.txtExpression = new System.Windows.Forms.TextBox();
            this.cmbExpressionType = new System.Windows.Forms.ComboBox();
            this.btnSetLogPath = new System.Windows.Forms.Button();
            this.lblLogPath = new System.Windows.Forms.Label();
            this.txtLogPath = new System.Windows.Forms.TextBox();
            this.grbExpressions.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbExpressions
            // 
            this.grbExpressions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbExpressions.Controls.Add(this.btnForDefault);
            this.grbExpressions.Controls.Add(this.txtExpression);
            this.grbExpressions.Controls.Add(this.cmbExpressionType);
            this.grbExpressions.Location = new System.Drawing.Point(0, 32);
            this.grbExpressions.Name = "grbExpressions";
            this.grbExpressions.Size = new System.Drawing.Size(774, 332);
            this.grbExpressions.TabIndex = 7;
            this.grbExpressions.TabStop = false;
            this.grbExpressions.Text = "Expressions";
            // 
            // btnForDefault
            // 
            this.btnForDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnForDefault.Location = new System.Drawing.Point(693, 17);
            this.btnForDefault.Name = "btnForDefault";
            this.btnForDefault.Size = new System.Drawing.Size(75, 23);
            this.btnForDefault.TabIndex = 3;
            this.btnForDefault.Text = "For default";
            this.btnForDefault.UseVisualStyleBackColor = true;
            this.btnForDefault.Click += new System.EventHandler(this.btnForDefault_Click);
            // 
            // txtExpression
            // 
            this.txtExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExpression.Location = new System.Drawing.Point(6, 46);
            this.txtExpression.Multiline = true;
            this.txtExpression.Name = "txtExpression";
            this.txtExpression.Size = new System.Drawing.Size(762, 280);
            this.txtExpression.TabIndex = 4;
            this.txtExpression.TextChanged += new System.EventHandler(this.txtExpression_TextChanged);
            // 
            // cmbExpressionType
            // 
            this.cmbExpressionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbExpressionType.FormattingEnabled = true;
            this.cmbExpressionType.Items.AddRange(new object[] {
            "Exclude",
            "Error",
            "Warning",
            "Information"});
            this.cmbExpressionType.Location = new System.Drawing.Point(6, 19);
            this.cmbExpressionType.Name = "cmbExpressionType";
            this.cmbExpressionType.Size = new System.Drawing.Size(202, 21);
            this.cmbExpressionType.TabIndex = 2;
            this.cmbExpressionType.SelectedIndexChanged += new System.EventHandler(this.cmbExpressionType_SelectedIndexChanged);
            // 
            // btnSetLogPath
            // 
            this.btnSetLogPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetLogPath.Location = new System.Drawing.Point(737, 3);
            this.btnSetLogPath.Name = "btnSetLogPath";
            this.btnSetLogPath.Size = new System.Drawing.Size(31, 23);
            this.btnSetLogPath.TabIndex = 8;
            this.btnSetLogPath.Text = "...";
            this.btnSetLogPath.UseVisualStyleBackColor = true;
            this.btnSetLogPath.Click += new System.EventHandler(this.btnSetLogPath_Click);
            // 
            // lblLogPath
            // 
            this.lblLogPath.AutoSize = true;
            this.lblLogPath.Location = new System.Drawing.Point(3, 8);
            this.lblLogPath.Name = "lblLogPath";
            this.lblLogPath.Size = new System.Drawing.Size(92, 13);
            this.lblLogPath.TabIndex = 10;
            this.lblLogPath.Text = "Log files directory:";
            // 
            // txtLogPath
            // 
            this.txtLogPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLogPath.Location = new System.Drawing.Point(124, 5);
            this.txtLogPath.Name = "txtLogPath";
            this.txtLogPath.Size = new System.Drawing.Size(607, 20);
            this.txtLogPath.TabIndex = 9;
            this.txtLogPath.TextChanged += new System.EventHandler(this.txtLogPath_TextChanged);
            this.txtLogPath.Leave += new System.EventHandler(this.txtLogPath_Leave);
            // 
            // SettingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSetLogPath);
            this.Controls.Add(this.lblLogPath);
            this.Controls.Add(this.txtLogPath);
            this.Controls.Add(this.grbExpressions);
            this.Name = "SettingsEditor";
            this.Size = new System.Drawing.Size(774, 364);
            this.grbExpressions.ResumeLayout(false);
            this.grbExpressions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbExpressionType;
        private System.Windows.Forms.Button btnForDefault;
        private System.Windows.Forms.TextBox txtExpression;
        private System.Windows.Forms.GroupBox grbExpressions;
        private System.Windows.Forms.Button btnSetLogPath;
        private System.Windows.Forms.Label lblLogPath;
        private System.Windows.Forms.TextBox txtLogPath;
    }
}
