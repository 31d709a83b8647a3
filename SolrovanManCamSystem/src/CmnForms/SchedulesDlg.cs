/*
 * Lets the user pick a schedule. At construction it builds a Schedule for each schedule folder
 * that ScheduleManager.GetScheduleFolders(true) returns and binds the list to a drop-down that
 * shows Name and uses Id as the value. It then preselects the id it was given. The OK and Cancel
 * buttons close the dialog through their DialogResult values. After the dialog closes, the caller
 * reads the choice with GetSelectedSchedule.
 */
using Solrovan.AirSchedule;
using System.Collections.Generic;
using Solrovan.ManCamSystem.Objects;
using System.Windows.Forms;
using System.Drawing;

namespace Solrovan.ManCamSystem.CmnForms
{
	/// <summary>
	/// Summary description for SchedulesDlg.
	/// </summary>
	public class SchedulesDlg : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox schedulesList;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SchedulesDlg(uint scheduleId)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Runs after InitializeComponent because schedulesList is created there and would be
            // null before it.
            UpdateSchedulesList(scheduleId);
		}

        private void UpdateSchedulesList(uint scheduleId)
        {
            List<Schedule> list = new List<Schedule>();

            IScheduleFolder[] Schedules = ScheduleManager.GetScheduleFolders(true);
            foreach(IScheduleFolder folder in Schedules)
            {
                list.Add(new Schedule(folder));
            }

            schedulesList.ValueMember = "Id";
            schedulesList.DisplayMember = "Name";
            // ValueMember and DisplayMember are set before DataSource, so the binding uses the Id
            // and Name properties of Schedule from the start.
            schedulesList.DataSource = list;

            if (list.Count > 0)
            {
                // Id on Schedule is a uint, so the uint scheduleId is the same type as the bound
                // values it is compared with.
                schedulesList.SelectedValue = scheduleId;
            }
        }

        public Schedule GetSelectedSchedule()
        {
            // A cast of null yields null, so the caller gets null when nothing is selected.
            return (Schedule)schedulesList.SelectedItem;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulesDlg));
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.schedulesList = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // schedulesList
            // 
            this.schedulesList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.schedulesList.FormattingEnabled = true;
            resources.ApplyResources(this.schedulesList, "schedulesList");
            this.schedulesList.Name = "schedulesList";
            // 
            // SchedulesDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.schedulesList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SchedulesDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
