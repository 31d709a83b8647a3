/*
 * Backs the report settings editor. It wraps one AutomatedReportArgs, listens to its change
 * events, and exposes the numeric bounds, the enabled state of OnAirOnly and a preview of the
 * expanded path mask for binding. Assigning DataSource moves the event subscriptions and runs
 * Recalculate, which clamps shift and length into the current source's ranges. When ReportSource
 * changes, the old source's settings are cloned before the change, and the directories and
 * OnAirOnly saved for the new source are restored after it, so switching sources back and forth
 * keeps each source's choices. Static value-description lists provide the enum choices.
 */
#region Using directives

using D3API.Common;
using D3API.Common.ValueContainer;
using Solrovan.Actions;
using Solrovan.Helpers;
using NetHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

#endregion

namespace Solrovan.Plugins.ScheduledTasks
{
    internal class AutomatedReportEditorViewModel : NotifyPropertyChange
    {
        private AutomatedReportArgs _dataSource;
        /// <summary>
        /// In these four bounds, Int32.MinValue and Int32.MaxValue mean no limit yet, and
        /// AdjustTimeLength skips its work while any bound holds one of them.
        /// </summary>
        private decimal _reportTimeShiftMinimum;
        private decimal _reportTimeShiftMaximum;
        private decimal _reportTimeLengthMinimum;
        private decimal _reportTimeLengthMaximum;
        private bool _onAirOnlyEnabled;
        private string _formattedPathMask;

        /// <summary>
        /// Built once in the static constructor; each item is an anonymous object with Description
        /// and Value properties.
        /// </summary>
        public static IList ReportSources { get; private set; }

        public static IList SyncronizationTypes { get; private set; }

        public static IList ReportEncodings { get; private set; }

        public List<string> Filters { get; private set; }

        public List<string> ReportTemplates { get; private set; }

        public AutomatedReportArgs DataSource
        {
            get
            {
                return _dataSource;
            }
            // The old object is unsubscribed before the new one is subscribed, so handlers never
            // stay attached to a replaced object. Recalculate(null) then clears the saved
            // per-source states and raises the DataSource change itself, which is why
            // NotifyPropertyChanged is not called here.
            set
            {
                if (_dataSource != null)
                {
                    _dataSource.PropertyChanging -= PropertyChangingHandler;
                    _dataSource.PropertyChanged -= PropertyChangedHandler;
                }

                if (value != null)
                {
                    value.PropertyChanging += PropertyChangingHandler;
                    value.PropertyChanged += PropertyChangedHandler;
                }

                NotifyPropertyChanging();

                _dataSource = value;

                Recalculate(null);
            }
        }

        public decimal ReportTimeShiftMinimum
        {
            get
            {
                return _reportTimeShiftMinimum;
            }
            set
            {
                NotifyPropertyChanging();

                _reportTimeShiftMinimum = value;

                NotifyPropertyChanged();
            }
        }

        public decimal ReportTimeShiftMaximum
        {
            get
            {
                return _reportTimeShiftMaximum;
            }
            set
            {
                NotifyPropertyChanging();

                _reportTimeShiftMaximum = value;

                NotifyPropertyChanged();
            }
        }

        public decimal ReportTimeLengthMinimum
        {
            get
            {
                return _reportTimeLengthMinimum;
            }
            set
            {
                NotifyPropertyChanging();

                _reportTimeLengthMinimum = value;

                NotifyPropertyChanged();
            }
        }

        public decimal ReportTimeLengthMaximum
        {
            get
            {
                return _reportTimeLengthMaximum;
            }
            set
            {
                NotifyPropertyChanging();

                _reportTimeLengthMaximum = value;

                NotifyPropertyChanged();
            }
        }

        public bool OnAirOnlyEnabled
        {
            get
            {
                return _onAirOnlyEnabled;
            }
            set
            {
                NotifyPropertyChanging();

                _onAirOnlyEnabled = value;

                NotifyPropertyChanged();
            }
        }

        public string FormattedPathMask
        {
            get
            {
                return _formattedPathMask;
            }
            set
            {
                NotifyPropertyChanging();

                _formattedPathMask = value;

                NotifyPropertyChanged();
            }
        }

        #region Construction and destruction

        static AutomatedReportEditorViewModel()
        {
            // init value and description lists

            ReportSources = ToValueDescriptionList(typeof(AutomatedReportArgs.ReportSources));
            SyncronizationTypes = ToValueDescriptionList(typeof(AutomatedReportArgs.SyncronizationTypes));
            ReportEncodings = ToValueDescriptionList(typeof(AutomatedReportArgs.ReportEncodings));
        }

        /// <summary>
        /// Reads the LocalizedDescription attribute from each enum field. A member without that
        /// attribute would make the "as" result null and throw NullReferenceException.
        /// </summary>
        private static IList ToValueDescriptionList(Type source)
        {
            return Enum.GetValues(source).Cast<object>().Select(
                Value =>
                    new
                    {
                        Description = (System.Attribute.GetCustomAttribute(
                            Value.GetType().GetField(Value.ToString()),
                            typeof(LocalizedDescriptionAttribute)) as LocalizedDescriptionAttribute).Description,
                        Value
                    }).ToList();
        }

        /// <summary>
        /// Keyed by the source's enum name. Each entry holds a clone of the whole settings taken
        /// just before switching away, but LoadState restores only SourceDirectories and OnAirOnly
        /// from it.
        /// </summary>
        private Dictionary<string, AutomatedReportArgs> _savedArgs = new Dictionary<string, AutomatedReportArgs>();

        /// <summary>
        /// Invokes the static delegates on AutomatedReport, so they must be assigned before an
        /// editor view model is created. The bounds start as no-limit sentinels until a DataSource
        /// arrives.
        /// </summary>
        public AutomatedReportEditorViewModel()
        {
            Filters = LoadFilters();
            ReportTemplates = LoadReportTemplates();

            ReportTimeShiftMinimum = Int32.MinValue;
            ReportTimeShiftMaximum = Int32.MaxValue;

            ReportTimeLengthMinimum = Int32.MinValue;
            ReportTimeLengthMaximum = Int32.MaxValue;

            OnAirOnlyEnabled = true;
        }

        #endregion Construction and destruction

        #region Public methods

        /// <summary>
        /// A directory already listed is skipped, using a case-insensitive comparison. Nothing
        /// happens when there is no DataSource or no list.
        /// </summary>
        public void AddSourceDirectory(string directory)
        {
            if (DataSource != null && DataSource.SourceDirectories != null)
            {
                foreach (string value in DataSource.SourceDirectories)
                {
                    if (value.Equals(directory, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                }
                DataSource.SourceDirectories.Add(directory);
            }
        }

        /// <summary>
        /// Copies the items first, so removing cannot disturb the enumeration of directories even
        /// when it is backed by SourceDirectories. Remove uses ordinary case-sensitive string
        /// equality, unlike the check in AddSourceDirectory.
        /// </summary>
        public void RemoveSourceDirectories(IEnumerable directories)
        {
            if (DataSource != null && DataSource.SourceDirectories != null)
            {
                List<string> collection = new List<string>();
                foreach (string directory in directories)
                {
                    collection.Add(directory);
                }
                foreach (string directory in collection)
                {
                    DataSource.SourceDirectories.Remove(directory);
                }
            }
        }

        /// <summary>
        /// Replaces length characters at index with value, and a length of -1 removes everything
        /// from index to the end. Example: "a%HH%b" with index 1, length 4 and value "%mm%" becomes
        /// "ab" and then "a%mm%b". With an empty mask, value becomes the whole mask and index and
        /// length are ignored; an out-of-range index throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetPathMask(int index, int length, string value)
        {
            if (DataSource != null)
            {
                if (string.IsNullOrEmpty(DataSource.PathMask))
                {
                    DataSource.PathMask = value;
                    return;
                }
                DataSource.PathMask = (length == -1 ? DataSource.PathMask.Remove(index) : DataSource.PathMask.Remove(index, length)).Insert(index, value);
            }
        }

        #endregion Public methods

        #region Helpers

        private void PropertyChangingHandler(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "ReportSource")
            {
                // Runs before the new value is stored, so ReportSource is still the old source and
                // the snapshot is saved under the old name.
                SaveState(DataSource.ReportSource.ToString());
            }
        }

        /// <summary>
        /// A new source restores that source's saved state and recomputes every bound, while a new
        /// shift only updates the length bound. PathMask is checked separately, so the preview
        /// refreshes on every mask edit.
        /// </summary>
        private void PropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ReportSource")
            {
                Recalculate(DataSource.ReportSource.ToString());
            }
            else if (e.PropertyName == "ReportTimeShift")
            {
                AdjustTimeLength();
            }

            if (e.PropertyName == "PathMask")
            {
                SetFormattedPathMask();
            }
        }

        #region Filters

        private List<string> LoadFilters()
        {
            List<string> filters = AutomatedReport.GetFilterNames();

            // The empty first entry stands for no filter and matches the empty Filter that
            // LoadFrom defaults to.
            filters.Insert(0, "");

            return filters;
        }

        #endregion Filters

        #region ReportTemplates

        private List<string> LoadReportTemplates()
        {
            List<string> templates = AutomatedReport.GetTemplateNames();

            return templates;
        }

        #endregion ReportTemplates

        #region Recalculate

        private void SaveState(string source)
        {
            if (DataSource != null)
            {
                _savedArgs[source] = (AutomatedReportArgs)DataSource.Clone();
            }
        }

        /// <summary>
        /// Restores only directories and OnAirOnly. A source with no saved state gets an emptied
        /// list and OnAirOnly false. The saved clone's list instance is assigned directly, not
        /// copied again.
        /// </summary>
        private void LoadState(string source)
        {
            if (DataSource != null)
            {
                if (_savedArgs.ContainsKey(source))
                {
                    AutomatedReportArgs savedArgs = _savedArgs[source];

                    DataSource.SourceDirectories = savedArgs.SourceDirectories;
                    DataSource.OnAirOnly = savedArgs.OnAirOnly;
                }
                else
                {
                    DataSource.SourceDirectories.Clear();
                    DataSource.OnAirOnly = false;
                }
            }
        }

        private void ClearStates()
        {
            _savedArgs.Clear();
        }

        private void Recalculate(string source)
        {
            int reportTimeShiftMinimum = Int32.MinValue;
            int reportTimeShiftMaximum = Int32.MaxValue;

            int reportTimeLengthMinimum = Int32.MinValue;
            int reportTimeLengthMaximum = Int32.MaxValue;

            // Publishing the no-limit sentinels first means AdjustTimeLength, triggered by the
            // shift clamping below, does nothing until the final bounds are published at the end.
            ReportTimeShiftMinimum = reportTimeShiftMinimum;
            ReportTimeShiftMaximum = reportTimeShiftMaximum;

            ReportTimeLengthMinimum = reportTimeLengthMinimum;
            ReportTimeLengthMaximum = reportTimeLengthMaximum;

            // A non-null source means ReportSource just changed, so that source's state is
            // restored. Null means a new DataSource, so states saved for the previous object are
            // dropped.
            if (source != null)
            {
                LoadState(source);
            }
            else
            {
                ClearStates();
            }

            if (DataSource == null) // define settings for present state
            {
                OnAirOnlyEnabled = true;
            }
            else
            {
                reportTimeShiftMinimum = AutomatedReportArgs.ReportTimeShiftMinimum(DataSource.ReportSource);
                reportTimeShiftMaximum = AutomatedReportArgs.ReportTimeShiftMaximum(DataSource.ReportSource);

                // PlaybackLogs cannot use OnAirOnly (see CheckOnAirOnly), so it is forced to false
                // and the control is disabled.
                if (DataSource.ReportSource == AutomatedReportArgs.ReportSources.PlaybackLogs)
                {
                    DataSource.OnAirOnly = false;
                    OnAirOnlyEnabled = false;
                }
                else if (DataSource.ReportSource == AutomatedReportArgs.ReportSources.Schedules)
                {
                    OnAirOnlyEnabled = true;
                }
                else
                {
                    throw new Exception();
                }

                // Example: switching from Schedules with shift -5 to PlaybackLogs clamps the shift
                // to 0.
                if (DataSource.ReportTimeShift < reportTimeShiftMinimum)
                {
                    DataSource.ReportTimeShift = reportTimeShiftMinimum;
                }
                else if (DataSource.ReportTimeShift > reportTimeShiftMaximum)
                {
                    DataSource.ReportTimeShift = reportTimeShiftMaximum;
                }

                reportTimeLengthMinimum = AutomatedReportArgs.ReportTimeLengthMinimum(DataSource.ReportSource);
                // Uses the already clamped shift. Example: PlaybackLogs with shift 0 gives a
                // maximum of 1, so a length of 7 is cut to 1.
                reportTimeLengthMaximum = AutomatedReportArgs.ReportTimeLengthMaximum(DataSource.ReportSource, DataSource.ReportTimeShift);

                if (DataSource.ReportTimeLength < reportTimeLengthMinimum)
                {
                    DataSource.ReportTimeLength = reportTimeLengthMinimum;
                }
                else if (DataSource.ReportTimeLength > reportTimeLengthMaximum)
                {
                    DataSource.ReportTimeLength = reportTimeLengthMaximum;
                }
            }

            // Only a new DataSource announces itself, because a source switch has already raised
            // the ReportSource change.
            if (source == null)
            {
                NotifyPropertyChanged("DataSource");
            }

            ReportTimeShiftMinimum = reportTimeShiftMinimum;
            ReportTimeShiftMaximum = reportTimeShiftMaximum;

            ReportTimeLengthMinimum = reportTimeLengthMinimum;
            ReportTimeLengthMaximum = reportTimeLengthMaximum;

            SetFormattedPathMask();
        }

        /// <summary>
        /// Only ever lowers the length: a larger shift raises the maximum but leaves the length
        /// unchanged. Example: Schedules with shift -365 gives -(-370 + 365) + 1 = 6, so a length
        /// of 30 drops to 6.
        /// </summary>
        private void AdjustTimeLength()
        {
            if (DataSource != null && ReportTimeShiftMinimum != Int32.MinValue && ReportTimeShiftMaximum != Int32.MaxValue && ReportTimeLengthMinimum != Int32.MinValue && ReportTimeLengthMaximum != Int32.MaxValue)
            {
                int reportTimeLengthMaximum = AutomatedReportArgs.ReportTimeLengthMaximum(DataSource.ReportSource, DataSource.ReportTimeShift);

                if (DataSource.ReportTimeLength > reportTimeLengthMaximum)
                {
                    DataSource.ReportTimeLength = reportTimeLengthMaximum;
                }

                if (ReportTimeLengthMaximum != reportTimeLengthMaximum)
                {
                    ReportTimeLengthMaximum = reportTimeLengthMaximum;
                }
            }
        }

        /// <summary>
        /// A null or empty mask, or one with a rejected format, previews as "".
        /// </summary>
        private void SetFormattedPathMask()
        {
            if (DataSource == null)
            {
                FormattedPathMask = AutomatedReportArgs.FormatPathMask(null);
            }
            else
            {
                FormattedPathMask = AutomatedReportArgs.FormatPathMask(DataSource.PathMask);
            }
        }

        #endregion Recalculate

        #endregion Helpers
    }
}
