/*
 * Code-behind for the attach-standard-files dialog. It focuses the debug log checkbox and enables
 * closing with Escape. It keeps the schedules list from holding a row selection, and copies each
 * schedule checkbox state into its ScheduleInfo, turning on the view model's debug log option when
 * a schedule is checked.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using RemoteIssueCreator.ObjectModel;
using RemoteIssueCreator.ViewModels;
using WpfUtils.Windows.BaseViews;
using WpfUtils.Windows.Helpers;

namespace RemoteIssueCreator.Views
{
    /// <summary>
    /// Interaction logic for AttachStandardFilesView.xaml
    /// </summary>
    public partial class AttachStandardFilesView : BaseView
    {
        public AttachStandardFilesView()
        {
            InitializeComponent();
            IncludeDebugLogsCheckBox.Focus();
            this.CloseWindowByEscape();
        }

        private void SchedulesListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list_view = sender as Selector;
            if (list_view == null)
            {
                return;
            }
            // The selection is cleared at once so rows never stay highlighted; schedules are
            // chosen only through their checkboxes.
            list_view.SelectedIndex = -1;
        }

        private void ScheduleCheckBoxChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            var view_model = (DataContext as AttachStandardFilesViewModel);
            var check_box = (sender as CheckBox);
            if (view_model == null || check_box == null)
            {
                return;
            }

            var schedule = check_box.DataContext as ScheduleInfo;
            if (schedule == null)
            {
                return;
            }
            // An indeterminate (null) checkbox state counts as unchecked.
            schedule.IsSelected = check_box.IsChecked == true;

            if (schedule.IsSelected)
            {
                // Unchecking does not clear the option here; the view model's getter still reads
                // true while other schedules stay selected.
                view_model.IncludeDebugLogs = true;
            }
        }
    }
}
