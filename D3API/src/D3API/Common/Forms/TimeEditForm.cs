/*
 * Modal dialog for picking hours, minutes and seconds from three drop-down lists, read and written
 * as a TimeSpan through TimeValue.
 */
using D3API.Common.Properties;
using System;
using System.Windows.Forms;

namespace D3API.Common.Forms
{
    public partial class TimeEditForm : Form
    {
        public TimeEditForm()
        {
            InitializeComponent();
            FillControls();
        }

        /// <summary>
        /// Items are two-digit strings starting at 00, so each box's SelectedIndex equals its
        /// number: 0 to 23 for hours, 0 to 59 for minutes and seconds.
        /// </summary>
        void FillControls()
        {
            for (int i = 0; i < 60; i++)
            {
                string s = i.ToString("D2");
                if (i < 24)
                    HoursComboBox.Items.Add(s);

                MinutesComboBox.Items.Add(s);
                SecondsComboBox.Items.Add(s);


            }
        }

        public TimeSpan TimeValue
        {
            get
            {
                return new TimeSpan(HoursComboBox.SelectedIndex, MinutesComboBox.SelectedIndex, SecondsComboBox.SelectedIndex);
            }
            // Only the hour, minute and second parts are shown; days and milliseconds are dropped,
            // so 1.02:03:04 displays as 02:03:04.
            set
            {
                HoursComboBox.SelectedIndex = value.Hours;
                MinutesComboBox.SelectedIndex = value.Minutes;
                SecondsComboBox.SelectedIndex = value.Seconds;
            }
        }
    }
}
