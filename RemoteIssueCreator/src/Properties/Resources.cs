// The strings of the issue reporter (its resource designer file is not in the tree): read from
// Resources.resx beside this file; Culture is the language that ShowIssues asks for.
using System.Globalization;
using System.Resources;

namespace RemoteIssueCreator.Properties
{
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager(typeof(Resources))); }
        }

        internal static CultureInfo Culture { get; set; }

        static string Get(string name) { return ResourceManager.GetString(name, Culture); }

        internal static string AnyScheduleOnDate { get { return Get("AnyScheduleOnDate"); } }
        internal static string AnyScheduleOnDateZip { get { return Get("AnyScheduleOnDateZip"); } }
        internal static string ApplicationSettings { get { return Get("ApplicationSettings"); } }
        internal static string AttachStandardFilesView_Title { get { return Get("AttachStandardFilesView_Title"); } }
        internal static string DumpsOnDate { get { return Get("DumpsOnDate"); } }
        internal static string DumpsOnDateZip { get { return Get("DumpsOnDateZip"); } }
        internal static string ErrorWhileCommentCreation { get { return Get("ErrorWhileCommentCreation"); } }
        internal static string ErrorWhileIssueCreation { get { return Get("ErrorWhileIssueCreation"); } }
        internal static string IssueHeaderText { get { return Get("IssueHeaderText"); } }
        internal static string IssuesView_WindowTitle { get { return Get("IssuesView_WindowTitle"); } }
        internal static string LoginView_MB_InvalidAuth { get { return Get("LoginView_MB_InvalidAuth"); } }
        internal static string LoginView_WindowTitle { get { return Get("LoginView_WindowTitle"); } }
        internal static string LogsOnDate { get { return Get("LogsOnDate"); } }
        internal static string LogsOnDateZip { get { return Get("LogsOnDateZip"); } }
        internal static string MB_FailedToConnectToServer { get { return Get("MB_FailedToConnectToServer"); } }
        internal static string MB_Text_DiskAccessSpeedChoose { get { return Get("MB_Text_DiskAccessSpeedChoose"); } }
        internal static string MB_Title_DiskAccessSpeedChoose { get { return Get("MB_Title_DiskAccessSpeedChoose"); } }
        internal static string MB_Title_Error { get { return Get("MB_Title_Error"); } }
        internal static string MB_Title_Information { get { return Get("MB_Title_Information"); } }
        internal static string NewIssueView_CommentWindowTitle { get { return Get("NewIssueView_CommentWindowTitle"); } }
        internal static string NewIssueView_CreatingComment { get { return Get("NewIssueView_CreatingComment"); } }
        internal static string NewIssueView_CreatingIssue { get { return Get("NewIssueView_CreatingIssue"); } }
        internal static string NewIssueView_FilesTextInfo { get { return Get("NewIssueView_FilesTextInfo"); } }
        internal static string NewIssueView_MB_MaxSize { get { return Get("NewIssueView_MB_MaxSize"); } }
        internal static string NewIssueView_MB_NeedToLogin { get { return Get("NewIssueView_MB_NeedToLogin"); } }
        internal static string NewIssueView_NewWindowTitle { get { return Get("NewIssueView_NewWindowTitle"); } }
        internal static string SettingsZip { get { return Get("SettingsZip"); } }
    }
}
