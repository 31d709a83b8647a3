using System.Collections.Generic;

namespace RemoteIssueCreator.ObjectModel
{
    /// <summary>The login and password of the user on the ticket service.</summary>
    public class Authentication
    {
        public string Login { get; set; }
        public string Password { get; set; }
    }

    /// <summary>An open issue of the user, as the issues list shows it.</summary>
    public class IssueInfo
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Status { get; set; }
        public string Updated { get; set; }
    }

    /// <summary>A new issue (Id null) or a comment on the issue Id, with its attachments.</summary>
    public class IssueMessage
    {
        public int? Id { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public List<AttachmentInfo> AttachedFiles { get; set; } = new List<AttachmentInfo>();
    }

    /// <summary>
    /// A file attached to an issue: a file of the user (FilePath, Size), or an archive made when the
    /// issue is sent from the files of ArchiveContent (name in the archive → file path).
    /// </summary>
    public class AttachmentInfo
    {
        public AttachmentInfo(string view_name, string file_name, Dictionary<string, string> archive_content)
        {
            ViewName = view_name;
            FileName = file_name;
            ArchiveContent = archive_content;
        }

        public AttachmentInfo(string view_name, string file_name, string file_path, long size)
        {
            ViewName = view_name;
            FileName = file_name;
            FilePath = file_path;
            Size = size;
        }

        public string ViewName { get; private set; }
        public string FileName { get; private set; }
        public string FilePath { get; set; }
        public long Size { get; set; }
        public Dictionary<string, string> ArchiveContent { get; private set; }
        public bool MustBeArchived { get { return ArchiveContent != null; } }

        public override string ToString() { return ViewName; }
    }

    /// <summary>A schedule of the station whose days can be attached.</summary>
    public class ScheduleInfo
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public bool IsSelected { get; set; }

        public override string ToString() { return Name; }
    }

    /// <summary>What the header of a new issue tells of the program.</summary>
    public class AppInfo
    {
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string LicenceInfo { get; set; }
        public string RootPath { get; set; }
        public string WorkStation { get; set; }
    }
}
