using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.Forms;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Utility forr MediaPlanner enities.
    /// </summary>
    public static class MediaPlannerEntityHelper
    {
        /// <summary>
        /// Creates user selection editor form.
        /// </summary>
        /// <param name="users">User list.</param>
        /// <param name="owners">Selected users owners.</param>
        /// <param name="wnd_owner">Following form owner, parent window.</param>
        /// <returns>Selected users list.</returns>
        public static IEnumerable<User> EditMediaplanOwners(List<User> users, List<User> owners, IWin32Window wnd_owner)
        {
            // Checked state is applied after DataSource is bound, because SetItemChecked looks
            // items up by index and the list is empty before binding.
            var form = new ManagersEditor();
            form.LBox.DataSource = users;
            form.LBox.DisplayMember = "FullName";
            form.StartPosition = FormStartPosition.CenterParent;
            // Owners not present in users are silently skipped, since SetItemChecked ignores an
            // index of -1.
            foreach (var user in owners)
            {
                SetItemChecked(form.LBox, user, true);
            }
            var res = form.ShowDialog(wnd_owner);
            // Cancelling the dialog returns the original owners list unchanged.
            if (res != DialogResult.OK) return owners;
            // An empty selection is refused and the previous owners are kept, so a plan never ends
            // up with no managers.
            if (form.LBox.CheckedItems.Count == 0)
            {
                MessageBox.Show("Managers list can't be empty.", "Managers", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return owners;
            }
            // The result is a lazy cast over CheckedItems; enumerate it before the form is
            // discarded if a stable list is needed.
            return form.LBox.CheckedItems.Cast<User>();
        }

        /// <summary>
        /// Sets the state of the checked item with the control bothering to find its index (and checking for -1)
        /// </summary>
        public static void SetItemChecked(CheckedListBox lb, object item, bool check_value)
        {
            // IndexOf uses the item's Equals, so a different instance that compares equal is also
            // found.
            var index = lb.Items.IndexOf(item);
            if (index >= 0)
            {
                lb.SetItemChecked(index, check_value);
            }
        }

        /// <summary>
        /// Serializes mediaplan owner list to string.
        /// </summary>
        /// <param name="owners">Owner list.</param>
        /// <returns>Serialized mediaplan owner list.</returns>
        public static string MediaplanOwnersToString(List<User> owners)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var user in owners)
            {
                // Every name is followed by "; ", so two owners give "A; B; " with a trailing
                // separator, and an empty list gives an empty string.
                sb.AppendFormat("{0}; ", user.FullName);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Creates root schedule.
        /// </summary>
        public static Schedule CreateRootSchedule(int tariff_scale_id)
        {
            // The root schedule carries only a placeholder name and the tariff scale id; no id is
            // passed, so it is not tied to a stored record.
            return new Schedule {Name = " ---- ", TariffScaleId = tariff_scale_id};
        }
    }
}
