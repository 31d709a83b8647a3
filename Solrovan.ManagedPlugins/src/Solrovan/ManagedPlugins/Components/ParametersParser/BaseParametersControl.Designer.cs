namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
	partial class BaseParametersControl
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
            this.ParametersFl = new Solrovan.ManagedPlugins.Components.FixedList.FixedList();
            this.SourceNameCb = new System.Windows.Forms.ComboBox();
            this.SourceTypeCb = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.EditSourcesBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ParametersFl
            // 
            this.ParametersFl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ParametersFl.CanMove = false;
            this.ParametersFl.Enabled = false;
            this.ParametersFl.Location = new System.Drawing.Point(3, 87);
            this.ParametersFl.Name = "ParametersFl";
            this.ParametersFl.Size = new System.Drawing.Size(390, 181);
            this.ParametersFl.TabIndex = 4;
            this.ParametersFl.UseBtn = true;
            this.ParametersFl.UseValueColumn = false;
            this.ParametersFl.EditElement += new System.EventHandler(this.ParametersFl_EditElement);
            this.ParametersFl.AddElement += new System.EventHandler(this.ParametersFl_AddElement);
            this.ParametersFl.DeletedElement += new System.EventHandler(this.ParametersFl_DeletedElement);
            // 
            // SourceNameCb
            // 
            this.SourceNameCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SourceNameCb.FormattingEnabled = true;
            this.SourceNameCb.Location = new System.Drawing.Point(3, 60);
            this.SourceNameCb.Name = "SourceNameCb";
            this.SourceNameCb.Size = new System.Drawing.Size(238, 21);
            this.SourceNameCb.TabIndex = 2;
            this.SourceNameCb.SelectedIndexChanged += new System.EventHandler(this.SourceNameCb_SelectedIndexChanged);
            // 
            // SourceTypeCb
            // 
            this.SourceTypeCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SourceTypeCb.FormattingEnabled = true;
            this.SourceTypeCb.Location = new System.Drawing.Point(3, 18);
            this.SourceTypeCb.Name = "SourceTypeCb";
            this.SourceTypeCb.Size = new System.Drawing.Size(238, 21);
            this.SourceTypeCb.TabIndex = 1;
            this.SourceTypeCb.SelectedIndexChanged += new System.EventHandler(this.SourceTypeCb_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Source type";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Source name";
            // 
            // EditSourcesBtn
            // 
            this.EditSourcesBtn.Enabled = false;
            this.EditSourcesBtn.Location = new System.Drawing.Point(247, 58);
            this.EditSourcesBtn.Name = "EditSourcesBtn";
            this.EditSourcesBtn.Size = new System.Drawing.Size(26, 23);
            this.EditSourcesBtn.TabIndex = 3;
            this.EditSourcesBtn.Text = "...";
            this.EditSourcesBtn.UseVisualStyleBackColor = true;
            // 
            // BaseParametersControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EditSourcesBtn);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SourceTypeCb);
            this.Controls.Add(this.SourceNameCb);
            this.Controls.Add(this.ParametersFl);
            this.Name = "BaseParametersControl";
            this.Size = new System.Drawing.Size(396, 271);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		private FixedList.FixedList ParametersFl;
		private System.Windows.Forms.ComboBox SourceNameCb;
		private System.Windows.Forms.ComboBox SourceTypeCb;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button EditSourcesBtn;
	}
}
