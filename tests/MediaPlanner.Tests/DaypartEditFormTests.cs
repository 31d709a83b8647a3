using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// The daypart editor: the daypart it is given changes only when OK passes the checks.
    /// </summary>
    [Collection("Message boxes")]
    public class DaypartEditFormTests
    {
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void A_rejected_OK_leaves_the_edited_daypart_as_it_was()
        {
            var daypart = new Daypart { Name = "Morning", TimeStart = TimeSpan.FromHours(7), TimeEnd = TimeSpan.FromHours(10) };
            using (var form = new DaypartEditForm(null, daypart))
            {
                Field<TextBox>(form, "_nameTextBox").Text = "Evening";
                Field<ComboBox>(form, "_startTimeHourComboBox").Text = "25";

                // The error box the check shows is closed as the user would close it.
                DateTime deadline = DateTime.Now.AddSeconds(30);
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                        box.Close();
                    if (DateTime.Now > deadline) timer.Stop();
                };
                timer.Start();
                form.Show();
                Field<Button>(form, "_okButton").PerformClick();
                timer.Stop();

                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.Equal("Morning", daypart.Name);
            }
        }
    }
}
