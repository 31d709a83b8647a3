/*
 * Backs a dialog that collects a date range, debug log and dump options, and schedule choices, and
 * turns them into attachment entries. The constructor loads the available schedules from the data
 * provider. The add command walks each date in the range and asks the provider for logs, dumps and
 * data for the selected schedules. It appends the results to AttachedFiles and then closes the
 * window with a true dialog result. The date setters keep the start no later than the end and the
 * span within seven days, and flag when they clamp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CommonUtils.Common;
using CommonUtils.Log.Helpers;
using RemoteIssueCreator.DjinDataProvider;
using RemoteIssueCreator.ObjectModel;
using RemoteIssueCreator.Properties;
using WpfUtils.Notifiers;
using WpfUtils.Windows.BaseViewModels;

namespace RemoteIssueCreator.ViewModels
{

    public class AttachStandardFilesViewModel : BaseWindowViewModel
    {
        private readonly IDjinDataProvider _djinDataProvider;

        /// <summary>
        /// Both bounds start at today's date with the time part zeroed.
        /// </summary>
        private DateTime _incidentStartDateTime = DateTime.Now.Date;
        private DateTime _incidentEndDateTime = DateTime.Now.Date;
        private bool _includeDebugLogs;
        private bool _includeDumps;
        private bool _dayLimitTextVisible;

        public override string WindowTitle { get; set; }

        public ICommand CancelCommand { get; }

        public ICommand AddStandardAttachmentsCommand { get; }

        public ObservableCollection<ScheduleInfo> Schedules { get; set; } = new ObservableCollection<ScheduleInfo>();

        /// <summary>
        /// Filled by the add command and exposed as a public field, so the collected entries can be
        /// read after the dialog closes.
        /// </summary>
        public readonly List<AttachmentInfo> AttachedFiles = new List<AttachmentInfo>();

        public bool CommentMode { get; }

        /// <summary>
        /// These availability flags come from the provider and are checked together with the
        /// include options before anything is fetched.
        /// </summary>
        public bool CanGetDebugLogs => _djinDataProvider.CanGetDebugLogs;

        public bool CanGetDumps => _djinDataProvider.CanGetDumps;

        public AttachStandardFilesViewModel(IDjinDataProvider djin_data_provider)
        {
            _djinDataProvider = djin_data_provider ?? throw new ArgumentNullException(nameof(djin_data_provider));

            foreach (var schedule_info in _djinDataProvider.GetSchedules())
            {
                Schedules.Add(schedule_info);
            }

            // Cancel only closes the window and sets no dialog result.
            CancelCommand = new RelayCommand(x => Dispose());

            AddStandardAttachmentsCommand = new RelayCommand(x => AddStandardAttachments());

            WindowTitle = Resources.AttachStandardFilesView_Title;
        }

        private void AddStandardAttachments()
        {
            try
            {
                foreach (DateTime date in IncidentStartDateTime.GetDatesBetween(IncidentEndDateTime))
                {
                    // A fixed year-month-day pattern is used for the text placed into the
                    // attachment labels.
                    string date_str = date.Date.ToString("yyyy-MM-dd");

                    // IncludeDebugLogs also reads true whenever dumps or any schedule is selected,
                    // so logs are fetched in those cases too.
                    if (CanGetDebugLogs && IncludeDebugLogs)
                    {
                        var debug_logs = _djinDataProvider.GetDebugLogs(date);

                        // An empty result is skipped, so no attachment is created for a day with
                        // nothing to attach.
                        if (debug_logs.Any())
                        {
                            AttachedFiles.Add(new AttachmentInfo(
                                string.Format(Resources.LogsOnDate, date_str),
                                string.Format(Resources.LogsOnDateZip, date_str),
                                debug_logs));
                        }
                    }

                    if (CanGetDumps && IncludeDumps)
                    {
                        var dump_logs = _djinDataProvider.GetDumps(date);

                        if (dump_logs.Any())
                        {
                            AttachedFiles.Add(new AttachmentInfo(
                                string.Format(Resources.DumpsOnDate, date_str),
                                string.Format(Resources.DumpsOnDateZip, date_str),
                                dump_logs));
                        }
                    }

                    // Only checked schedules are passed in. For each returned pair, Item1 fills
                    // both formatted labels and Item2 becomes the attachment content.
                    foreach (var schedules in _djinDataProvider.GetSchedules(date, Schedules.Where(x => x.IsSelected).ToList()))
                    {
                        AttachedFiles.Add(new AttachmentInfo(
                            string.Format(Resources.AnyScheduleOnDate, schedules.Item1, date_str),
                            string.Format(Resources.AnyScheduleOnDateZip, schedules.Item1, date_str),
                            schedules.Item2));
                    }
                }

                // This is reached only if every fetch succeeds, and the true result tells the
                // modal caller to use AttachedFiles.
                CurrentWindow.DialogResult = true;
                CurrentWindow.Close();
            }
            catch (Exception e)
            {
                // On any failure the error is logged when logging exists and the window stays
                // open. Entries added before the failure remain in AttachedFiles.
                AppModel.DebugLog?.Error("AddStandardAttachments fault", e.Expand());
            }
        }

        public DateTime IncidentStartDateTime
        {
            get { return _incidentStartDateTime; }
            set
            {
                // The equality check suppresses redundant notifications and ends the chain when
                // the two date setters adjust each other.
                if (value.Equals(_incidentStartDateTime))
                {
                    return;
                }
                _incidentStartDateTime = value;
                // Moving the start past the end drags the end along, so the range is never
                // inverted.
                if (IncidentStartDateTime > IncidentEndDateTime)
                {
                    IncidentEndDateTime = IncidentStartDateTime;
                }

                // Example: with the end on day 10, moving the start to day 1 leaves the end beyond
                // day 8, so the end becomes day 8 and the limit text shows.
                var limited = IncidentEndDateTime > IncidentStartDateTime + TimeSpan.FromDays(7);
                if (limited)
                {
                    IncidentEndDateTime = IncidentStartDateTime + TimeSpan.FromDays(7);
                }
                // The flag reflects only the latest change, so a later edit that needs no clamping
                // hides the text again.
                DayLimitTextVisible = limited;
                OnPropertyChanged(nameof(IncidentStartDateTime));
            }
        }

        public DateTime IncidentEndDateTime
        {
            get { return _incidentEndDateTime; }
            set
            {
                if (value.Equals(_incidentEndDateTime))
                {
                    return;
                }
                _incidentEndDateTime = value;
                // Moving the end before the start drags the start along with it.
                if (IncidentStartDateTime > IncidentEndDateTime)
                {
                    IncidentStartDateTime = IncidentEndDateTime;
                }

                // Example: with the start on day 10, setting the end to day 20 moves the start to
                // day 13.
                var limited = IncidentEndDateTime > IncidentStartDateTime + TimeSpan.FromDays(7);
                if (limited)
                {
                    IncidentStartDateTime = IncidentEndDateTime - TimeSpan.FromDays(7);
                }
                DayLimitTextVisible = limited;
                OnPropertyChanged(nameof(IncidentEndDateTime));
            }
        }

        public bool IncludeDebugLogs
        {
            get
            {
                // The getter reads true whenever dumps or any schedule is selected, whatever the
                // stored flag says. Selecting a schedule raises no notification here; the view
                // sets this property to true instead.
                return _includeDebugLogs || _includeDumps || Schedules.Any(x => x.IsSelected);
            }
            set
            {
                _includeDebugLogs = value;
                OnPropertyChanged(nameof(IncludeDebugLogs));
            }
        }

        public bool IncludeDumps
        {
            get
            {
                return _includeDumps;
            }
            set
            {
                _includeDumps = value;
                if (_includeDumps)
                {
                    // Turning dumps on forces debug logs on. Turning dumps off leaves the stored
                    // debug log flag unchanged.
                    IncludeDebugLogs = true;
                }
                OnPropertyChanged(nameof(IncludeDumps));
            }
        }

        public bool DayLimitTextVisible
        {
            get { return _dayLimitTextVisible; }
            set
            {
                if (value == _dayLimitTextVisible) return;
                _dayLimitTextVisible = value;
                OnPropertyChanged(nameof(DayLimitTextVisible));
            }
        }

        public override void Dispose()
        {
            // CurrentWindow may be null if the view model was never shown in a window.
            CurrentWindow?.Close();
        }
    }
}
