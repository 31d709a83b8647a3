/*
 * Drives the window that either creates a new issue or, when given an existing IssueInfo, posts a
 * comment on it. It collects the title, body and attachments, and enforces a combined attachment
 * limit of 600 MB. Creation checks the login, prepends application details to new issues, and asks
 * the user to choose a disk speed. It then archives the attachments and posts the message, both on
 * background tasks. IsCreating disables every command while this runs, and closing the window
 * deletes the archive files made along the way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows;
using Microsoft.Win32;
using CommonUtils.Log.Helpers;
using WpfUtils.Notifiers;
using WpfUtils.Windows.BaseViewModels;
using WpfUtils.Windows.Helpers;
using WpfUtils.Converters;
using RemoteIssueCreator.Properties;
using RemoteIssueCreator.IssueManager;
using RemoteIssueCreator.Utils;
using RemoteIssueCreator.DjinDataProvider;
using RemoteIssueCreator.Views;
using RemoteIssueCreator.ObjectModel;

namespace RemoteIssueCreator.ViewModels
{
    public sealed class NewIssueViewModel : BaseWindowViewModel
    {
        public override string WindowTitle { get; set; }
        public ICommand CreateCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand AddAttachmentCommand { get; }
        public ICommand AddStandardAttachmentsViewCommand { get; }
        public ICommand RemoveSelectedAttachmentCommand { get; }
        public ICommand RemoveAllAttachmentsCommand { get; }
        /// <summary>
        /// The limit in bytes is 600 * 1024 * 1024 = 629,145,600, which still fits in int before it
        /// is compared with the long size totals.
        /// </summary>
        private const int MAX_ATTACHMENT_SIZE_MB = 600;
        private readonly IRemoteIssueManager _issueManager;
        private readonly IDjinDataProvider _djinDataProvider;
        private string _titleText;
        private string _bodyText;
        private DateTime _incidentDateTime = DateTime.Now; // Время на запись аттачмента с логом
        /// <summary>
        /// Stays null for a new issue; in comment mode it holds the target issue id sent as
        /// IssueMessage.Id.
        /// </summary>
        private readonly int? _issueId;
        private string _additionalFilesTextInfo;
        /// <summary>
        /// Holds the log attachment currently added, so that RefreshLogAttachments can remove it
        /// before adding the one for a new date.
        /// </summary>
        private AttachmentInfo _logOnIncidentDate;
        public bool CommentMode { get; }
        public Window MainWindow { get; set; }
        public ObservableCollection<AttachmentInfo> AttachedFiles { get; } = new ObservableCollection<AttachmentInfo>();
        /// <summary>
        /// Moves the Closing subscription from the old window to the new one, so the cleanup
        /// handler runs once and only for the window currently shown.
        /// </summary>
        public override Window CurrentWindow
        {
            get { return _currentWindow; }
            set
            {
                if (_currentWindow != null)
                    _currentWindow.Closing -= NewIssueViewModel_OnClosedWindow;
                _currentWindow = value;
                if (_currentWindow != null)
                    _currentWindow.Closing += NewIssueViewModel_OnClosedWindow;
            }
        }
        private Window _currentWindow;
        private bool _isCreating;
        public NewIssueViewModel
        (
            IRemoteIssueManager issue_manager,
            IDjinDataProvider djin_data_provider,
            IssueInfo issue_info = null
        )
        {
            _issueManager = issue_manager ?? throw new ArgumentNullException(nameof(issue_manager));
            _djinDataProvider = djin_data_provider ?? throw new ArgumentNullException(nameof(djin_data_provider));
            // Comment mode is chosen solely by whether issue_info was passed.
            CommentMode = issue_info != null;
            // Each CanExecute predicate includes !IsCreating, so buttons lock while a submission
            // is in progress.
            CreateCommand = new RelayCommand(CreateClick, () => !IsCreating && CanCreate);
            CancelCommand = new RelayCommand(CancelClick, () => !IsCreating);
            AddAttachmentCommand = new RelayCommand(x => AddAttachment(), x => !IsCreating);
            AddStandardAttachmentsViewCommand = new RelayCommand(ShowAddStandardAttachmentsView, () => !IsCreating);
            RemoveSelectedAttachmentCommand = new RelayCommand(
                x => RemoveAttachment(x as AttachmentInfo),
                x => CanRemoveAttachment(x as AttachmentInfo) && !IsCreating);
            RemoveAllAttachmentsCommand = new RelayCommand(x => AttachedFiles.Clear(), x => AttachedFiles.Any() && !IsCreating);
            if (CommentMode)
            {
                if (issue_info == null)
                    return;
                WindowTitle = Resources.NewIssueView_CommentWindowTitle;
                TitleText = $"#{issue_info.Id} - {issue_info.Title}";
                _issueId = issue_info.Id;
            }
            else
            {
                WindowTitle = Resources.NewIssueView_NewWindowTitle;
                // New issues start with the settings attachment and the logs for the incident
                // date; comments start with no attachments.
                AttachedFiles.Add(
                    new AttachmentInfo(Resources.ApplicationSettings,
                        Resources.SettingsZip, _djinDataProvider.GetSettings()));
                RefreshLogAttachments();
            }
        }
        /// <summary>
        /// Sets IsCreating before the first text update so the header shows the progress message.
        /// CreateAsync catches its own errors and handles cancellation, so the flags are restored
        /// after every outcome except a successful close.
        /// </summary>
        private async void CreateClick()
        {
            if (IsCreating)
                return;
            CanCloseWindow = false;
            IsCreating = true;
            UpdateAdditionalFilesTextInfo();
            await CreateAsync();
            IsCreating = false;
            CanCloseWindow = true;
            UpdateAdditionalFilesTextInfo();
        }
        private void CancelClick()
        {
            if (IsCreating)
                return;
            Dispose();
        }
        /// <summary>
        /// Deletes the archives produced by ArchiveAttachments, recognised as MustBeArchived
        /// entries with a FilePath. The paths are copied with ToList first. A failed delete is only
        /// logged and does not cancel the closing.
        /// </summary>
        private void NewIssueViewModel_OnClosedWindow(object sender, CancelEventArgs e)
        {
            foreach (var file_path in AttachedFiles.Where(x => (x.MustBeArchived && !string.IsNullOrEmpty(x.FilePath))).Select(x => x.FilePath).ToList())
                try
                {
                    File.Delete(file_path);
                }
                catch (Exception e1)
                {
                    AppModel.DebugLog?.Info("NewIssueViewModel_OnClosedWindow fault", ExceptionExpander.Expand(e1));
                }
        }
        private void ShowAddStandardAttachmentsView()
        {
            var add_standard_files_view = new AttachStandardFilesView();
            var add_standard_files_view_model = new AttachStandardFilesViewModel(_djinDataProvider);
            var window = WindowBuilder.BuildWindow(add_standard_files_view, add_standard_files_view.GetType(), add_standard_files_view_model.WindowTitle);
            // Anything other than a true dialog result discards the user's choices.
            if (WindowShowHelper.ShowModal(add_standard_files_view_model, window, CurrentWindow) != true)
                return;
            foreach (var vm_attached_file in add_standard_files_view_model.AttachedFiles)
                if (AttachedFiles.All(x => x.ViewName != vm_attached_file.ViewName))
                    AttachedFiles.Add(vm_attached_file);
            RefreshLogAttachments();
        }
        private void AddAttachment()
        {
            try
            {
                var open_file_dlg = new OpenFileDialog { Multiselect = true };
                if (open_file_dlg.ShowDialog() != true)
                    return;
                // Keeps a running total that starts from the current attachments. For example,
                // with 550 MB attached and picks of 30 MB and 40 MB: 580 MB passes, 620 MB exceeds
                // the limit, the message is shown and the loop stops. The 30 MB file stays
                // attached.
                var attached_data_size = AttachedFiles.Sum(x => x.Size); // Размер общей кучи аттачей на сервере
                foreach (var file_path in open_file_dlg.FileNames) // для каждого выбранного файла
                {
                    var file_info = new FileInfo(file_path);
                    var file_size = file_info.Length;
                    if (attached_data_size + file_size > MAX_ATTACHMENT_SIZE_MB * 1024 * 1024)
                    {
                        MessageBox.Show(string.Format(Resources.NewIssueView_MB_MaxSize, MAX_ATTACHMENT_SIZE_MB), Resources.MB_Title_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                        break;
                    }
                    attached_data_size += file_size;
                    // The same path picked again is not added a second time.
                    if (!AttachedFiles.Any(x => x.FilePath == file_path))
                        AttachedFiles.Add(new AttachmentInfo(Path.GetFileName(file_path), Path.GetFileName(file_path), 
                            Path.GetFullPath(file_path), file_size));
                }
                UpdateAdditionalFilesTextInfo();
            }
            catch (Exception e)
            {
                AppModel.DebugLog?.Error("AddAttachment fault", ExceptionExpander.Expand(e));
            }
        }
        private bool CanRemoveAttachment(AttachmentInfo attachment_info)
        {
            return (attachment_info != null) && AttachedFiles.Contains(attachment_info);
        }
        private void RemoveAttachment(AttachmentInfo attachment_info)
        {
            if (CanRemoveAttachment(attachment_info))
                AttachedFiles.Remove(attachment_info);
        }
        /// <summary>Обновить информацию об аттачах в заголовке CollapsedView</summary>
        private void UpdateAdditionalFilesTextInfo()
        {
            // During creation the header shows only the progress text for issue or comment.
            // Otherwise it shows the count and formatted total size, or an empty string when
            // nothing is attached.
            if (IsCreating)
            {
                AdditionalFilesTextInfo = CommentMode ? Resources.NewIssueView_CreatingComment : Resources.NewIssueView_CreatingIssue;
                return;
            }
            var att_size = AttachedFiles.Sum(x => x.Size);
            var att_size_str = FileSizeToStringConverter.ConvertSize(att_size);
            AdditionalFilesTextInfo = AttachedFiles.Any()
                ? string.Format(Resources.NewIssueView_FilesTextInfo, AttachedFiles.Count, att_size_str)
                : string.Empty;
        }
        /// <summary>Обновить файлы логов за консретную дату</summary>
        public void RefreshLogAttachments()
        {
            // On the first call _logOnIncidentDate is null, and Remove simply returns false. The
            // new entry is skipped when another attachment already has the same ViewName.
            AttachedFiles.Remove(_logOnIncidentDate);
            var incident_date = IncidentDateTime.ToString("yyyy-MM-dd");
            _logOnIncidentDate = new AttachmentInfo(string.Format(Resources.LogsOnDate, incident_date),
                string.Format(Resources.LogsOnDateZip, incident_date), _djinDataProvider.GetDebugLogs(IncidentDateTime));
            if (AttachedFiles.All(x => x.ViewName != _logOnIncidentDate.ViewName)) AttachedFiles.Add(_logOnIncidentDate);
        }
        public string TitleText
        {
            get { return _titleText; }
            set
            {
                _titleText = value;
                OnPropertyChanged();
            }
        }
        public DateTime IncidentDateTime
        {
            // date and time of incident
            get { return _incidentDateTime; }
            set
            {
                // DateTime equality compares ticks, so changing only the time still reloads the
                // logs; an identical value does not.
                if (value.Equals(_incidentDateTime))
                    return;
                _incidentDateTime = value;
                OnPropertyChanged();
                RefreshLogAttachments();
            }
        }
        /// <summary>
        /// Only a non-empty title allows creation; the body may be empty.
        /// </summary>
        public bool CanCreate => !string.IsNullOrEmpty(TitleText);
        public string BodyText
        {
            get { return _bodyText; }
            set
            {
                _bodyText = value;
                OnPropertyChanged();
            }
        }
        public string AdditionalFilesTextInfo
        {
            get { return _additionalFilesTextInfo; }
            set
            {
                _additionalFilesTextInfo = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The incident date only selects the log attachment, so it is hidden in comment mode.
        /// </summary>
        public Visibility DateVisibility => CommentMode ? Visibility.Collapsed : Visibility.Visible;
        public bool IsCreating
        {
            get { return _isCreating; }
            set
            {
                if (value == _isCreating)
                    return;
                _isCreating = value;
                OnPropertyChanged();
            }
        }
        private async Task CreateAsync()
        {
            try
            {
                // When not logged in, the method returns before anything is archived or sent, and
                // the window stays open.
                if (!_issueManager.Logged)
                {
                    MessageBox.Show(Resources.NewIssueView_MB_NeedToLogin, Resources.MB_Title_Information,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                IsCreating = true;
                var body_text = BodyText;
                if (!CommentMode) // если это создание новой заявки
                {
                    var app_info = _djinDataProvider.GetAppInfo(); // получить информацию о Djin
                    body_text = string.Format(Resources.IssueHeaderText, app_info.AppName, app_info.AppVersion,
                            app_info.LicenceInfo, app_info.RootPath, app_info.WorkStation) + // добавить к тексту заявки
                        body_text;
                }
                var issue = new IssueMessage
                {
                    Id = _issueId,
                    Title = TitleText,
                    Body = body_text
                };
                // предложить выбрать пользователю скорость подготовки приложений
                var speed_choice = MessageBox.Show(Resources.MB_Text_DiskAccessSpeedChoose, Resources.MB_Title_DiskAccessSpeedChoose, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (speed_choice == MessageBoxResult.Cancel)
                    return;
                var speed_limit_enabled = speed_choice == MessageBoxResult.Yes;
                // архивировать все необходимые файлы
                await Task.Run(() => { ArchiveAttachments(AttachedFiles, speed_limit_enabled); });
                issue.AttachedFiles = AttachedFiles.ToList();
                // проверить общий размер аттачей на сервере
                if (AttachedFiles.Sum(x => x.Size) > MAX_ATTACHMENT_SIZE_MB * 1024 * 1024)
                {
                    MessageBox.Show(
                        string.Format(Resources.NewIssueView_MB_MaxSize, MAX_ATTACHMENT_SIZE_MB),
                        Resources.MB_Title_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                var issue_posted = false;
                // отправить сообщение на сервер
                await Task.Run(() => issue_posted = _issueManager.TryWriteNewIssue(issue));
                if (!issue_posted) // если попытка создания заявки не увенчалась успехом
                {
                    MessageBox.Show(Resources.MB_FailedToConnectToServer, Resources.MB_Title_Error,
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }
            catch (Exception e) // если есть ошибка
            {
                MessageBox.Show(CommentMode ? Resources.ErrorWhileCommentCreation : Resources.ErrorWhileIssueCreation, Resources.MB_Title_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                AppModel.DebugLog?.Error("Create new issue fault", ExceptionExpander.Expand(e));
                return;
            }
            if (CurrentWindow != null) // если успех, то закрыть окно
            {
                CanCloseWindow = true;
                // In WPF, setting DialogResult works only for a window opened with ShowDialog and
                // throws InvalidOperationException otherwise.
                CurrentWindow.DialogResult = true;
                CurrentWindow.Close();
            }
        }
        private static void ArchiveAttachments(IEnumerable<AttachmentInfo> attachments, bool speed_limit_mode)
        {
            foreach (var attachmentInfo in attachments)
                if (attachmentInfo.MustBeArchived)
                    if ((attachmentInfo.FilePath = DjinDataProvider.DjinDataProvider.CreateArchiveFromMap(
                        attachmentInfo.FileName, attachmentInfo.ArchiveContent, speed_limit_mode)) != null)
                        attachmentInfo.Size = new FileInfo(attachmentInfo.FilePath).Length;
        }
        /// <summary>
        /// Closing the window raises Closing, which removes the temporary archives.
        /// </summary>
        public override void Dispose()
        {
            CurrentWindow?.Close();
        }
    }
}
