namespace Solrovan.Plugins
{
    partial class ValueClientTest
    {
        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnGetValue = new System.Windows.Forms.Button();
            this.btnGetInfo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnGetValue
            // 
            this.btnGetValue.Location = new System.Drawing.Point(3, 3);
            this.btnGetValue.Name = "btnGetValue";
            this.btnGetValue.Size = new System.Drawing.Size(132, 23);
            this.btnGetValue.TabIndex = 0;
            this.btnGetValue.Text = "GET_VALUE";
            this.btnGetValue.UseVisualStyleBackColor = true;
            this.btnGetValue.Click += new System.EventHandler(this.btnGetValue_Click);
            // 
            // btnGetInfo
            // 
            this.btnGetInfo.Location = new System.Drawing.Point(3, 32);
            this.btnGetInfo.Name = "btnGetInfo";
            this.btnGetInfo.Size = new System.Drawing.Size(132, 23);
            this.btnGetInfo.TabIndex = 1;
            this.btnGetInfo.Text = "GET_INFO";
            this.btnGetInfo.UseVisualStyleBackColor = true;
            this.btnGetInfo.Click += new System.EventHandler(this.btnGetInfo_Click);
            // 
            // ValueClientTest
            // 
            this.Controls.Add(this.btnGetInfo);
            this.Controls.Add(this.btnGetValue);
            this.Name = "ValueClientTest";
            this.Size = new System.Drawing.Size(457, 271);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
