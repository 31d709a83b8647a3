/*
 * Code-behind for the issues window: it focuses the create-issue button, closes on Escape, and
 * turns a row double-click into the view model's add-comment command.
 */
using System.Windows.Controls;
using System.Windows.Input;
using RemoteIssueCreator.ViewModels;
using WpfUtils.Windows.BaseViews;
using WpfUtils.Windows.Helpers;

namespace RemoteIssueCreator.Views
{
    /// <summary>
    /// Interaction logic for IssuesView.xaml
    /// </summary>
    public partial class IssuesView : BaseView
    {
        public IssuesView()
        {
            InitializeComponent();
            CreateIssueButton.Focus();
            this.CloseWindowByEscape();
        }

        private void BroadcastRow_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            var view_model = DataContext as IssuesViewModel;
            if (view_model == null)
            {
                return;
            }

            // The clicked row is passed as the command parameter. The command's own CanExecute
            // decides whether a comment can be added, and otherwise the double-click does nothing.
            if (!view_model.AddCommentCommand.CanExecute(sender))
            {
                return;
            }
            view_model.AddCommentCommand.Execute(sender);
        }
    }
}
