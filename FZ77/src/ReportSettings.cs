/*
 * Holds a schedule's report settings as DataContract members in the plugin's personal settings
 * store, under a node named after the schedule. Load deserializes that node and validates it,
 * returning null if the node is missing or anything fails, and Save rewrites the node. The field
 * initializers give the defaults for new settings: a 700 MB disk, 192 kbps and the current day.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;
using Solrovan;
using Solrovan.Plugins;
using Solrovan.Serialization;

namespace FZ77
{
    [DataContract(Namespace = "vendor.example/fz77")]
    public class ReportSettings
    {
        /// <summary>
        /// Not a data member: it is the key of the settings node.
        /// </summary>
        public readonly string ScheduleName;
        [DataMember]
        public bool UpdateFromDB = true;
        [DataMember]
        public string AudioLogsFolderPath = "";
        [DataMember]
        public string TemplatePath = "";
        [DataMember]
        public string OutputFolderPath = "";
        /// <summary>
        /// Given in megabytes, must be at least 10, and is converted to bytes in CreateReport.
        /// </summary>
        [DataMember]
        public int DiskSize = 700;
        /// <summary>
        /// Only the date parts of both bounds are used, and the range includes both days.
        /// </summary>
        [DataMember]
        public DateTime IntervalFrom = DateTime.Today;
        [DataMember]
        public DateTime IntervalUntil = DateTime.Today.EndOfDay();
        [DataMember]
        public int Bitrate = 192;
        /// <summary>
        /// Schedule elements with no value for this attribute are left out of the report.
        /// </summary>
        [DataMember]
        public string CreatorAttribute = Properties.Resources.Creator;
        /// <summary>
        /// May be null according to Validate; the element's value marks the start or stop of a
        /// recorded span.
        /// </summary>
        [DataMember]
        public string OnairProperty = Properties.Resources.Onair;
        [DataMember]
        public string SubmittedAttribute = Properties.Resources.Submitted;

        public ReportSettings(string scheduleName)
        {
            ScheduleName = scheduleName;
        }

        /// <summary>
        /// The site must be IPluginSitePersist, or the cast throws; a node that is not editable
        /// gives null.
        /// </summary>
        private static IValueContainerEditable GetContainer(IPluginSite site)
        {
            return
                ((IPluginSitePersist)site).GetSettingsNode(SettingsScope.PluginPersonal) as IValueContainerEditable;
        }

        public static ReportSettings Load(string scheduleName, IPluginSite pluginSite)
        {
            ReportSettings result = new ReportSettings(scheduleName);

            var container = GetContainer(pluginSite);
            var containerScheduleName = container.FindNode(scheduleName) as IValueContainerEditable;
            if (containerScheduleName == null)
                return null;

            VCSerializer serializer = new VCSerializer();
            // The instance made by the constructor is replaced by the deserialized one.
            result = serializer.Deserialize<ReportSettings>(containerScheduleName); 
            
            try
            {
                // The serializer skips the constructor, so the schedule name is set back here.
                typeof(ReportSettings).GetField("ScheduleName").SetValue(result, scheduleName);
                result.Validate();
            }
            catch
            {
                // Reflection and validation failures both return null, just as a missing node
                // does.
                return null;
            }
            
            return result;
        }

        public void Save(IPluginSite pluginSite)
        {
            var container = GetContainer(pluginSite);
            var containerScheduleName = container.FindNode(ScheduleName) as IValueContainerEditable;
            // Existing values are cleared before writing so that no stale entries remain.
            if (containerScheduleName == null)
                containerScheduleName = container.CreateNode(ScheduleName, null) as IValueContainerEditable;
            else
                containerScheduleName.DeleteAllValues();

            VCSerializer serializer = new VCSerializer();
            serializer.Serialize(this, containerScheduleName);
        }

        /// <summary>
        /// Throws InvalidReportSettingsException with the message of the first failed check, in
        /// order: paths, disk size, interval, bitrate, then attribute names. It also changes the
        /// object: a MinValue bound resets both bounds to today.
        /// </summary>
        public void Validate()
        {
            if (!Path.IsPathRooted(AudioLogsFolderPath))
                throw new InvalidReportSettingsException(Properties.Resources.InvalidAudioLogFolderPath);
            if (!Directory.Exists(AudioLogsFolderPath))
                throw new InvalidReportSettingsException(Properties.Resources.AudioLogFolderNotFound);
            if (!Path.IsPathRooted(TemplatePath))
                throw new InvalidReportSettingsException(Properties.Resources.InvalidTemplatePath);
            if (!File.Exists(TemplatePath))
                throw new InvalidReportSettingsException(Properties.Resources.TemplateNotFound);
            if (!Path.IsPathRooted(OutputFolderPath))
                throw new InvalidReportSettingsException(Properties.Resources.InvalidOutputFolderPath);
            if (DiskSize < 10)
                throw new InvalidReportSettingsException(Properties.Resources.InvalidDiskSize);
            if (IntervalFrom > IntervalUntil)
                throw new InvalidReportSettingsException(Properties.Resources.FromMustBeLessThanUntil);
            if (IntervalFrom == DateTime.MinValue || IntervalUntil == DateTime.MinValue)
                IntervalFrom = IntervalUntil = DateTime.Today;
            if (!GetAvailableBitrates().Contains(Bitrate))
                throw new InvalidReportSettingsException(Properties.Resources.InvalidBitrate);
            // Names may not be blank or have leading or trailing spaces; CreatorAttribute and
            // SubmittedAttribute cannot be null here, and OnairProperty may be.
            if (CreatorAttribute.StartsWith(" ") || CreatorAttribute.EndsWith(" "))
                throw new InvalidReportSettingsException(Properties.Resources.InvalidCreatorAttribute);
            if (CreatorAttribute.Trim() == "")
                throw new InvalidReportSettingsException(Properties.Resources.CreatorAttributIsEmpty);
            if (OnairProperty != null && (OnairProperty.StartsWith(" ") || OnairProperty.EndsWith(" ")))
                throw new InvalidReportSettingsException(Properties.Resources.InvalidOnairProperty);
            if (OnairProperty != null && OnairProperty.Trim() == "")
                throw new InvalidReportSettingsException(Properties.Resources.OnairPropertyIsEmpty);
            if (SubmittedAttribute.StartsWith(" ") || SubmittedAttribute.EndsWith(" "))
                throw new InvalidReportSettingsException(Properties.Resources.InvalidSubmittedAttribute);
            if (SubmittedAttribute.Trim() == "")
                throw new InvalidReportSettingsException(Properties.Resources.SubmittedAttributeIsEmpty);
        }

        /// <summary>
        /// Returns a new array on each call; Validate checks Bitrate against it.
        /// </summary>
        public static int[] GetAvailableBitrates()
        {
            return new[] { 64, 128, 160, 192, 256, 320 };
        }
    }
}
