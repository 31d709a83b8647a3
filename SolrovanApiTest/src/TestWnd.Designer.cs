namespace SolrovanApiTest
{
    partial class TestWnd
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
            this.eventLog1 = new System.Diagnostics.EventLog();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.ComboDevices = new System.Windows.Forms.ComboBox();
            this.BtnGo = new System.Windows.Forms.Button();
            this.ComboCommand = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.EditPlayFileName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.EditRecFileName = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
            this.SuspendLayout();
            // 
            // eventLog1
            // 
            this.eventLog1.SynchronizingObject = this;
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBox1.Location = new System.Drawing.Point(0, 83);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(814, 305);
            this.textBox1.TabIndex = 1;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(739, 57);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "Clear";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // ComboDevices
            // 
            this.ComboDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboDevices.FormattingEnabled = true;
            this.ComboDevices.Location = new System.Drawing.Point(74, 30);
            this.ComboDevices.Name = "ComboDevices";
            this.ComboDevices.Size = new System.Drawing.Size(277, 21);
            this.ComboDevices.TabIndex = 3;
            // 
            // BtnGo
            // 
            this.BtnGo.Location = new System.Drawing.Point(357, 3);
            this.BtnGo.Name = "BtnGo";
            this.BtnGo.Size = new System.Drawing.Size(75, 21);
            this.BtnGo.TabIndex = 4;
            this.BtnGo.Text = "GO";
            this.BtnGo.UseVisualStyleBackColor = true;
            this.BtnGo.Click += new System.EventHandler(this.btn_go_Click);
            // 
            // ComboCommand
            // 
            this.ComboCommand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboCommand.FormattingEnabled = true;
            this.ComboCommand.Location = new System.Drawing.Point(74, 3);
            this.ComboCommand.Name = "ComboCommand";
            this.ComboCommand.Size = new System.Drawing.Size(277, 21);
            this.ComboCommand.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Media device";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Command";
            // 
            // EditPlayFileName
            // 
            this.EditPlayFileName.Location = new System.Drawing.Point(74, 57);
            this.EditPlayFileName.Name = "EditPlayFileName";
            this.EditPlayFileName.Size = new System.Drawing.Size(277, 20);
            this.EditPlayFileName.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 60);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Play file";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(361, 60);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Record file";
            // 
            // EditRecFileName
            // 
            this.EditRecFileName.Location = new System.Drawing.Point(432, 57);
            this.EditRecFileName.Name = "EditRecFileName";
            this.EditRecFileName.Size = new System.Drawing.Size(277, 20);
            this.EditRecFileName.TabIndex = 10;
            // 
            // TestWnd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.EditRecFileName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.EditPlayFileName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ComboCommand);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BtnGo);
            this.Controls.Add(this.ComboDevices);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.textBox1);
            this.Name = "TestWnd";
            this.Size = new System.Drawing.Size(817, 391);
            this.Load += new System.EventHandler(this.TestWnd_Load);
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Diagnostics.EventLog eventLog1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ComboBox ComboDevices;
        private System.Windows.Forms.Button BtnGo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox ComboCommand;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox EditPlayFileName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox EditRecFileName;
    }
}
