using System.ComponentModel;
namespace storm.controls
{
    public partial class TextBoxWithButton
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private IContainer components;

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.ButtonAction = new System.Windows.Forms.Button();
            this.Tbox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.ButtonAction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.ButtonAction.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ButtonAction.Location = new System.Drawing.Point(263, 2);
            this.ButtonAction.Name = "ButtonAction";
            this.ButtonAction.Size = new System.Drawing.Size(26, 23);
            this.ButtonAction.TabIndex = 0;
            this.ButtonAction.Text = "...";
            this.ButtonAction.UseVisualStyleBackColor = true;
            this.Tbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Tbox.Location = new System.Drawing.Point(3, 4);
            this.Tbox.Name = "Tbox";
            this.Tbox.Size = new System.Drawing.Size(254, 20);
            this.Tbox.TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Tbox);            
            this.Controls.Add(this.ButtonAction);
            
            this.Name = "TextBoxWithButton";
            this.Size = new System.Drawing.Size(292, 27);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion        
        public System.Windows.Forms.TextBox Tbox;
        public System.Windows.Forms.Button ButtonAction;
    }
}
