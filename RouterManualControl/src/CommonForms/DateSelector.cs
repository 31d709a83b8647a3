/*
 * Date picker dialog: reading SelectedDateTime gives the start of the calendar's single-day
 * selection, and setting it moves the calendar to that date.
 */
using System;
using System.Windows.Forms;

namespace RouterManualControl.CommonForms
{
    public partial class DateSelector : Form
    {
        public DateSelector()
        {
            InitializeComponent();            
        }


        public DateTime SelectedDateTime
        {
            get
            {
                return MonthCalendar1.SelectionRange.Start;
            }
            set
            {
                MonthCalendar1.SetDate(value);
            }            
        }
    }
}
