/*
 * Code-behind for the new-issue form. It closes on Escape and, once a NewIssueViewModel is
 * attached, focuses the description box in comment mode or the subject box otherwise. It also
 * keeps the attached-files list from sitting without a selection while it has items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using RemoteIssueCreator.ViewModels;
using WpfUtils.Windows.BaseViews;
using WpfUtils.Windows.Helpers;

namespace RemoteIssueCreator.Views
{
    /// <summary>
    /// Interaction logic for NewIssueView.xaml
    /// </summary>
    public partial class NewIssueView : BaseView
    {
        public NewIssueView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
            // This sets the initial focus before any view model exists; OnDataContextChanged may
            // move it later.
            SubjectTextBox.Focus();
            this.CloseWindowByEscape();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var view_model = DataContext as NewIssueViewModel;
            if (view_model == null)
            {
                return;
            }

            if (view_model.CommentMode)
            {
                DescriptionTextBox.Focus();
            }
            else
            {
                SubjectTextBox.Focus();
            }
        }

        private void AttachedFilesListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list_view = sender as Selector;
            if (list_view == null)
            {
                return;
            }
            // When the selection is lost, for example because the selected item left the list, the
            // first item is reselected. An empty list stays unselected.
            if (list_view.SelectedItem == null && list_view.Items.Count != 0)
            {
                list_view.SelectedIndex = 0;
            }
        }

    }
}
