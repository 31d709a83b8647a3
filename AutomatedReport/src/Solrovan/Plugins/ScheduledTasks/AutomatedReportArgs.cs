/*
 * Holds the settings for one automated report, and clones, validates, saves and loads them. Every
 * property setter raises PropertyChanging before storing and PropertyChanged after, which the
 * editor view model relies on. The allowed range of the time shift depends on the report source,
 * and the upper bound of the length depends on both the source and the current shift, so Validate
 * checks the shift before the length. Static helpers expand the %-delimited date formats in the
 * path mask and turn a day offset into a file time. Validation stops at the first failing check
 * and returns that check's message.
 */
#region Using directives

using D3API.Common;
using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Helpers;
using NetHelpers;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

#endregion

namespace Solrovan.Plugins.ScheduledTasks
{
    [Editor(typeof(AutomatedReportEditor), typeof(System.Windows.Forms.UserControl))]
    public class AutomatedReportArgs : NotifyPropertyChange, ICloneable, IValidable, IVCSerializable, IVCDeserializable
    {
        /// <summary>
        /// SaveTo writes enum values as ints, so these explicit numbers must stay fixed for saved
        /// settings to load back unchanged.
        /// </summary>
        public enum ReportSources
        {
            [LocalizedDescription("PlaybackLogs", typeof(global::AutomatedReport.Properties.Resources))]
            PlaybackLogs = 0,
            [LocalizedDescription("Schedules", typeof(global::AutomatedReport.Properties.Resources))]
            Schedules = 1
        };

        /// <summary>
        /// Saved as its int value like the other enums, so the numbers must stay stable.
        /// </summary>
        public enum SyncronizationTypes
        {
            [LocalizedDescription("None", typeof(global::AutomatedReport.Properties.Resources))]
            None = 0,
            [LocalizedDescription("DbId", typeof(global::AutomatedReport.Properties.Resources))]
            DbId = 1,
            [LocalizedDescription("IdNumber", typeof(global::AutomatedReport.Properties.Resources))]
            IdNumber = 2,
            [LocalizedDescription("DdbId", typeof(global::AutomatedReport.Properties.Resources))]
            DdbId = 3,
            [LocalizedDescription("SourceDbId", typeof(global::AutomatedReport.Properties.Resources))]
            SourceDbId = 4
        }

        /// <summary>
        /// Saved as its int value, so reordering or renumbering would change how stored settings
        /// load.
        /// </summary>
        public enum ReportEncodings
        {
            [LocalizedDescription("ActiveCodePage", typeof(global::AutomatedReport.Properties.Resources))]
            ActiveCodePage = 0,
            [LocalizedDescription("Utf8", typeof(global::AutomatedReport.Properties.Resources))]
            Utf8 = 1,
            [LocalizedDescription("Utf8Bom", typeof(global::AutomatedReport.Properties.Resources))]
            Utf8Bom = 2,
            [LocalizedDescription("Utf16", typeof(global::AutomatedReport.Properties.Resources))]
            Utf16 = 3,
            [LocalizedDescription("Utf16Bom", typeof(global::AutomatedReport.Properties.Resources))]
            Utf16Bom = 4,
            [LocalizedDescription("Windows1251", typeof(global::AutomatedReport.Properties.Resources))]
            Windows1251 = 5,
            [LocalizedDescription("Windows1252", typeof(global::AutomatedReport.Properties.Resources))]
            Windows1252 = 6
        }

        /// <summary>
        /// Shift bounds per source: PlaybackLogs allows only zero or positive shifts, Schedules
        /// allows negative ones as well.
        /// </summary>
        private const int _reportTimeShiftMinimumPlaybackLogs = 0;
        private const int _reportTimeShiftMaximumPlaybackLogs = 370;
        private const int _reportTimeShiftMinimumSchedules = -370;
        private const int _reportTimeShiftMaximumSchedules = 370;

        private ReportSources _reportSource;
        private int _reportTimeShift;
        private int _reportTimeLength;
        private bool _onAirOnly;
        /// <summary>
        /// The constructor creates this list, but the setter accepts null; Clone, SaveTo and
        /// CheckSourceDirectories handle null, while LoadFrom requires a non-null list.
        /// </summary>
        private BindingList<string> _sourceDirectories;
        private SyncronizationTypes _syncronizationType;
        private string _filter;
        private string _reportTemplate;
        private ReportEncodings _reportEncoding;
        /// <summary>
        /// Text between pairs of '%' is a DateTime format string; see FormatPathMask.
        /// </summary>
        private string _pathMask;

        public ReportSources ReportSource
        {
            get
            {
                return _reportSource;
            }
            set
            {
                // Raised before the value is stored, so a listener still sees the old value; the
                // view model uses this to save the old source's state.
                NotifyPropertyChanging();

                _reportSource = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Must lie within ReportTimeShiftMinimum and ReportTimeShiftMaximum for the current
        /// source, and it also sets the upper bound of ReportTimeLength.
        /// </summary>
        public int ReportTimeShift
        {
            get
            {
                return _reportTimeShift;
            }
            set
            {
                NotifyPropertyChanging();

                _reportTimeShift = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Valid range is 1 to ReportTimeLengthMaximum(source, shift).
        /// </summary>
        public int ReportTimeLength
        {
            get
            {
                return _reportTimeLength;
            }
            set
            {
                NotifyPropertyChanging();

                _reportTimeLength = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// May be true only when ReportSource is Schedules; see CheckOnAirOnly.
        /// </summary>
        public bool OnAirOnly
        {
            get
            {
                return _onAirOnly;
            }
            set
            {
                NotifyPropertyChanging();

                _onAirOnly = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The setter replaces the whole list instance; the view model's LoadState assigns a saved
        /// list here.
        /// </summary>
        public BindingList<string> SourceDirectories
        {
            get
            {
                return _sourceDirectories;
            }
            set
            {
                NotifyPropertyChanging();

                _sourceDirectories = value;

                NotifyPropertyChanged();
            }
        }

        public SyncronizationTypes SyncronizationType
        {
            get
            {
                return _syncronizationType;
            }
            set
            {
                NotifyPropertyChanging();

                _syncronizationType = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Any value passes validation; the editor offers an empty first choice for no filter.
        /// </summary>
        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                NotifyPropertyChanging();

                _filter = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Must be non-empty to pass validation.
        /// </summary>
        public string ReportTemplate
        {
            get
            {
                return _reportTemplate;
            }
            set
            {
                NotifyPropertyChanging();

                _reportTemplate = value;

                NotifyPropertyChanged();
            }
        }

        public ReportEncodings ReportEncoding
        {
            get
            {
                return _reportEncoding;
            }
            set
            {
                NotifyPropertyChanging();

                _reportEncoding = value;

                NotifyPropertyChanged();
            }
        }

        public string PathMask
        {
            get
            {
                return _pathMask;
            }
            set
            {
                NotifyPropertyChanging();

                _pathMask = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Splits on '%': even-numbered pieces are copied as literal text, and odd-numbered pieces
        /// are formatted from the current local time. For "out\%yyyyMMdd%.csv" the pieces are
        /// "out\", "yyyyMMdd" and ".csv", so the middle piece becomes year, month and day digits.
        /// There is no escape for a literal '%'. With an odd number of '%', the text after the last
        /// one is formatted too. A null or empty mask gives "".
        /// </summary>
        public static string FormatPathMask(string pathMask)
        {
            StringBuilder builder = new StringBuilder("");

            if (!string.IsNullOrEmpty(pathMask))
            {
                DateTime now = DateTime.Now;

                string[] parts = pathMask.Split('%');

                int index = 0;

                foreach (string part in parts)
                {
                    if (index % 2 == 0)
                    {
                        builder.Append(part);
                    }
                    else
                    {
                        try
                        {
                            // A one-letter piece such as "d" is a standard format, not a custom
                            // one. "%%" yields an empty piece, which ToString formats with the
                            // general "G" pattern.
                            builder.Append(now.ToString(part));
                        }
                        catch (Exception)
                        {
                            // If any piece is rejected (FormatException), the whole result becomes
                            // "", and CheckPathMask reports that as an unformattable mask.
                            return "";
                        }
                    }

                    index++;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Steps back offset days from the local current time and returns a Windows file time,
        /// which ToFileTime converts to UTC. An offset of 0 is now, 1 is the same time yesterday,
        /// and a negative offset is in the future.
        /// </summary>
        public static long GetReportStartDate(int offset)
        {
            DateTime now = DateTime.Now;

            return now.AddDays(-offset).ToFileTime();
        }

        /// <summary>
        /// Used both by validation and by the view model's clamping; a source value outside the
        /// enum, such as a cast int, throws a bare Exception.
        /// </summary>
        public static int ReportTimeShiftMinimum(ReportSources source)
        {
            if (source == ReportSources.PlaybackLogs)
            {
                return _reportTimeShiftMinimumPlaybackLogs;
            }
            else if (source == ReportSources.Schedules)
            {
                return _reportTimeShiftMinimumSchedules;
            }
            else
            {
                throw new Exception();
            }
        }

        public static int ReportTimeShiftMaximum(ReportSources source)
        {
            if (source == ReportSources.PlaybackLogs)
            {
                return _reportTimeShiftMaximumPlaybackLogs;
            }
            else if (source == ReportSources.Schedules)
            {
                return _reportTimeShiftMaximumSchedules;
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// The minimum is 1 for every source; source is not used.
        /// </summary>
        public static int ReportTimeLengthMinimum(ReportSources source)
        {
            return 1;
        }

        /// <summary>
        /// Equals shift minus the source's minimum shift plus 1, the count of steps from the shift
        /// down to that minimum inclusive. Examples: PlaybackLogs with shift 7 gives 7 - 0 + 1 = 8,
        /// and Schedules with shift 0 gives 0 + 370 + 1 = 371.
        /// </summary>
        public static int ReportTimeLengthMaximum(ReportSources source, int shift)
        {
            return -(ReportTimeShiftMinimum(source) - shift) + 1;
        }


        #region Construction and destruction

        /// <summary>
        /// Constructs instance.
        /// </summary>
        public AutomatedReportArgs()
        {
            // Starting with an empty list lets LoadFrom and the view model add to it without a
            // null check.
            SourceDirectories = new BindingList<string>();
        }

        #endregion Construction and destruction

        #region ICloneable Members

        /// <summary>
        /// Clones instance.
        /// </summary>
        public object Clone()
        {
            // SourceDirectories is copied into a new list, so adding or removing on the clone does
            // not touch the original. Each initializer goes through a setter, but the new object
            // has no listeners yet.
            return new AutomatedReportArgs
            {
                ReportSource = this.ReportSource,
                ReportTimeShift = this.ReportTimeShift,
                ReportTimeLength = this.ReportTimeLength,
                OnAirOnly = this.OnAirOnly,
                SourceDirectories = this.SourceDirectories != null ? new BindingList<string>(SourceDirectories.ToList()) : null,
                SyncronizationType = this.SyncronizationType,
                Filter = this.Filter,
                ReportTemplate = this.ReportTemplate,
                ReportEncoding = this.ReportEncoding,
                PathMask = this.PathMask
            };
        }

        #endregion ICloneable Members

        #region IValidable Members

        /// <summary>
        /// Validates instance.
        /// </summary>
        public bool Validate(out string message)
        {
            // Stays null when every check passes; each check sets it only when it fails.
            message = null;

            // Shift comes first because the length bound below is computed from the shift.
            if (!CheckReportTimeShift(ref message))
            {
                return false;
            }

            if (!CheckReportTimeLength(ref message))
            {
                return false;
            }

            if (!CheckOnAirOnly(ref message))
            {
                return false;
            }

            // This check and CheckPathMask touch the file system, so the result can change with
            // disk state.
            if (!CheckSourceDirectories(ref message))
            {
                return false;
            }

            if (!CheckFilter(ref message))
            {
                return false;
            }

            if (!CheckReportTemplate(ref message))
            {
                return false;
            }

            // Last, because it may create and delete a probe file at the expanded path.
            if (!CheckPathMask(ref message))
            {
                return false;
            }

            return true;
        }

        #endregion IValidable Members

        #region IVCSerializable Members

        /// <summary>
        /// Enums are stored as ints and null strings as "". The directory list goes into a child
        /// node under keys Value0, Value1 and so on, in list order.
        /// </summary>
        public void SaveTo(IValueContainer dst, ISerializeOptions options)
        {
            dst.SetValue("ReportSource", (int)this.ReportSource);
            dst.SetValue("ReportTimeShift", ReportTimeShift);
            dst.SetValue("ReportTimeLength", ReportTimeLength);
            dst.SetValue("OnAirOnly", OnAirOnly);

            // The node is created even for a null or empty list, so LoadFrom finds it and loads an
            // empty list.
            IValueContainer sourceDirectories = dst.CreateNode("SourceDirectories");
            if (this.SourceDirectories != null)
            {
                for (int i = 0; i < this.SourceDirectories.Count; i++)
                {
                    sourceDirectories.SetValue(string.Format("Value{0}", i), this.SourceDirectories[i]);
                }
            }
            dst.SetValue("SyncronizationType", (int)this.SyncronizationType);
            dst.SetValue("Filter", this.Filter != null ? this.Filter : "");
            dst.SetValue("ReportTemplate", this.ReportTemplate != null ? this.ReportTemplate : "");
            dst.SetValue("ReportEncoding", (int)this.ReportEncoding);
            dst.SetValue("PathMask", this.PathMask != null ? this.PathMask : "");
        }

        /// <summary>
        /// Missing keys fall back to PlaybackLogs, 0, 0, false, None, "", "", ActiveCodePage and
        /// "". A missing length therefore loads as 0, below the minimum of 1 that Validate
        /// requires.
        /// </summary>
        public void LoadFrom(IValueContainer src)
        {
            // Each assignment goes through a setter and raises change events, so an attached
            // editor view model reacts here to the ReportSource change.
            this.ReportSource = D3API.Common.ValueContainer.VCLoader.LoadEnum<ReportSources>(src, "ReportSource", ReportSources.PlaybackLogs);
            this.ReportTimeShift = D3API.Common.ValueContainer.VCLoader.Load(src, "ReportTimeShift", 0);
            this.ReportTimeLength = D3API.Common.ValueContainer.VCLoader.Load(src, "ReportTimeLength", 0);
            this.OnAirOnly = D3API.Common.ValueContainer.VCLoader.Load(src, "OnAirOnly", false);

            // Clears the existing list in place instead of replacing it; this throws if
            // SourceDirectories was set to null.
            SourceDirectories.Clear();
            IValueContainer sourceDirectories = src.FindNode("SourceDirectories");
            if (sourceDirectories != null)
            {
                // Entries are added in the order the container enumerates them, not by reading the
                // Value{i} key names. Each value must hold a string, or the cast throws.
                foreach (IValue value in sourceDirectories.Values)
                {
                    SourceDirectories.Add((string)value.Value);
                }
            }
            this.SyncronizationType = D3API.Common.ValueContainer.VCLoader.LoadEnum<SyncronizationTypes>(src, "SyncronizationType", SyncronizationTypes.None);
            this.Filter = D3API.Common.ValueContainer.VCLoader.Load(src, "Filter", "");
            this.ReportTemplate = D3API.Common.ValueContainer.VCLoader.Load(src, "ReportTemplate", "");
            this.ReportEncoding = D3API.Common.ValueContainer.VCLoader.LoadEnum<ReportEncodings>(src, "ReportEncoding", ReportEncodings.ActiveCodePage);
            this.PathMask = D3API.Common.ValueContainer.VCLoader.Load(src, "PathMask", "");
        }

        #endregion IVCSerializable Members

        #region Helpers

        /// <summary>
        /// Example: PlaybackLogs with shift -1 is below its minimum of 0 and fails here.
        /// </summary>
        private bool CheckReportTimeShift(ref string message)
        {
            int min = ReportTimeShiftMinimum(ReportSource);
            int max = ReportTimeShiftMaximum(ReportSource);

            if (ReportTimeShift < min)
            {
                message = global::AutomatedReport.Properties.Resources.ReportTimeShiftLessThanMinimum;
                return false;
            }

            if (ReportTimeShift > max)
            {
                message = global::AutomatedReport.Properties.Resources.ReportTimeShiftMoreThanMaximum;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Example: Schedules with shift -370 gives a maximum of -(-370 + 370) + 1 = 1, so only a
        /// length of 1 passes.
        /// </summary>
        private bool CheckReportTimeLength(ref string message)
        {
            int min = ReportTimeLengthMinimum(ReportSource);
            int max = ReportTimeLengthMaximum(ReportSource, ReportTimeShift);

            if (ReportTimeLength < min)
            {
                message = global::AutomatedReport.Properties.Resources.ReportTimeLengthLessThanMinimum;
                return false;
            }

            if (ReportTimeLength > max)
            {
                message = global::AutomatedReport.Properties.Resources.ReportTimeLengthMoreThanMaximum;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The view model also forces OnAirOnly to false and disables it for PlaybackLogs, so this
        /// normally fails only for settings built or loaded outside the editor.
        /// </summary>
        private bool CheckOnAirOnly(ref string message)
        {
            if ((ReportSource == ReportSources.PlaybackLogs) && OnAirOnly == true)
            {
                message = global::AutomatedReport.Properties.Resources.OnAirOnlyCannotBeSetWithPlaybackLogsSources;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each directory must exist at validation time. The first missing one fails with a generic
        /// message that does not name it, and Directory.Exists is false for a null or empty entry.
        /// </summary>
        private bool CheckSourceDirectories(ref string message)
        {
            if (SourceDirectories == null || SourceDirectories.Count == 0)
            {
                message = global::AutomatedReport.Properties.Resources.SourceDirectoriesCannotBeEmpty;
                return false;
            }

            foreach (string directory in SourceDirectories)
            {
                if (!Directory.Exists(directory))
                {
                    message = global::AutomatedReport.Properties.Resources.SourceDirectoryDoesNotExist;
                    return false;
                }
            }

            return true;
        }

        private bool CheckFilter(ref string message)
        {
            return true;
        }

        private bool CheckReportTemplate(ref string message)
        {
            if (string.IsNullOrEmpty(ReportTemplate))
            {
                message = global::AutomatedReport.Properties.Resources.TemplateNameCannotBeEmpty;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Expands the mask with the current time and checks that the resulting file can be opened
        /// for writing.
        /// </summary>
        private bool CheckPathMask(ref string message)
        {
            if (string.IsNullOrEmpty(PathMask))
            {
                message = global::AutomatedReport.Properties.Resources.PathMaskCannotBeEmpty;
                return false;
            }

            try
            {
                string value = FormatPathMask(PathMask);

                // An empty result comes only from a format rejected inside FormatPathMask, because
                // an empty mask was already caught above.
                if (String.IsNullOrEmpty(value))
                {
                    message = global::AutomatedReport.Properties.Resources.CannotFormatPathMask;
                    return false;
                }

                // Creates and at once deletes a probe file to show that the path is writable; an
                // existing file at that path is only opened for writing and left as it is.
                using (FileStream fileStream = File.Exists(value) ? new FileStream(value, FileMode.Open, FileAccess.Write) : File.Create(value, 512, FileOptions.DeleteOnClose))
                {

                }
            }
            catch (Exception exception)
            {
                // Any path or IO error, such as a missing folder, denied access or invalid
                // characters, becomes the validation message as it is.
                message = exception.Message;
                return false;
            }

            return true;
        }

        #endregion Helpers
    }
}
