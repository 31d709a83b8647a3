/*
 * Holds the export settings edited in the property grid: target path, schedule name and day
 * offset. SaveTo and LoadFrom store these settings under three fixed keys in a value container,
 * and Validate checks them before the action runs. The path setter sanitizes the text and previews
 * the expanded file name in SaveToFileNameExample. DateTimeEvalutor and DateTimeEvalutorRegExp are
 * shared with the export code, so the preview and the real name use the same expansion rule.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;
using D3API.PropertyGrid;
using Solrovan.Plugins.ScheduledTasks.Properties;
using NetHelpers.Localized;
using D3API.Common.ValueContainer;

namespace Solrovan.Plugins.ScheduledTasks
{
    internal class ScheduleToXmlFileArgs : IVCSerializable, IVCDeserializable, ICloneable, IValidable
    {
        [Editor(typeof(XmlFileEditor), typeof(UITypeEditor))]
        [LocalizedDescription("SaveToFilenameDescription", _schToXmlArgs)]
        [LocalizedDisplayName("SaveToFilename",_schToXmlArgs)]
        [LocalizedCategory(_categorySetting,_schToXmlArgs)]
        public string SaveToFilename
        {
            get { return _saveToFilename; }
            set
            {
                if (_saveToFilename != value)
                {
                    // Each run of the characters / * ? + < > | becomes one underscore, so
                    // "a**b.xml" turns into "a_b.xml". Backslash and colon are not in the set, so
                    // drive paths survive. A null value would throw here, which is why LoadFrom
                    // supplies an empty default.
                    _saveToFilename = Regex.Replace(value, _validateRegExp, "_");
                    
                    // The example is recomputed only when the new path contains a token; otherwise
                    // it keeps its previous value.
                    if (Regex.IsMatch(_saveToFilename, ScheduleToXmlFileArgs.DateTimeEvalutorRegExp))
                    {
                        SaveToFileNameExample = Regex.Replace(_saveToFilename, ScheduleToXmlFileArgs.DateTimeEvalutorRegExp, ScheduleToXmlFileArgs.DateTimeEvalutor);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Read-only preview for the grid, set only inside the SaveToFilename setter.
        /// </summary>
        [LocalizedCategory(_categorySetting, _schToXmlArgs)]
        [LocalizedDisplayName("SaveToFilenameResult", _schToXmlArgs)]
        public string SaveToFileNameExample { get; private set; }

        [LocalizedDisplayName("ScheduleName", _schToXmlArgs)]
        [TypeConverter(typeof(ScheduleToXmlFile.SchedulesListTypeConverter))]
        [LocalizedDescription("ScheduleNameDescription", _schToXmlArgs)]
        [LocalizedCategory(_categorySetting, _schToXmlArgs)]
        public string ScheduleName { get; set; }
        
        
        [LocalizedDisplayName("DaysDeviationFromTheNowDate", _schToXmlArgs)]
        [TypeConverter(typeof (Int32Converter))]
        [LocalizedCategory(_categorySetting, _schToXmlArgs)]
        public int DaysDeviationFromTheNowDate { get; set; }

        /// <summary>
        /// Regex match evaluator. It drops the surrounding percent signs and formats the current
        /// local time with the inner text. "%yyyy%" uses the custom format "yyyy", while a single
        /// letter such as "%d%" is read as a standard format and gives the culture's short date.
        /// </summary>
        public static string DateTimeEvalutor(Match match)
        {
            string format = match.Value.Substring(1, match.Value.Length - 2);
            return DateTime.Now.ToString(format);
        }

        #region Implementation of IVCSerializable, IVCDeserializable, ICloneable, IValidable

        public void SaveTo(Solrovan.IValueContainer dst, Solrovan.ISerializeOptions options)
        {
            dst.SetValue(_saveToFileNameProperty, SaveToFilename);
            dst.SetValue(_scheduleNameProperty, ScheduleName);
            dst.SetValue(_daysDeviationFromTheNowDateProperty, DaysDeviationFromTheNowDate);
        }

        

        /// <summary>
        /// Goes through the property setters, so a loaded path is sanitized and its preview
        /// rebuilt. Absent keys fall back to an empty string or 0.
        /// </summary>
        public void LoadFrom(Solrovan.IValueContainer src)
        {
            SaveToFilename = VCLoader.Load(src, _saveToFileNameProperty, String.Empty);
            ScheduleName = VCLoader.Load(src, _scheduleNameProperty, String.Empty);
            DaysDeviationFromTheNowDate = VCLoader.Load(src, _daysDeviationFromTheNowDateProperty, 0);
        }

        /// <summary>
        /// Because the path is assigned through its setter, the clone gets a fresh
        /// SaveToFileNameExample computed at clone time.
        /// </summary>
        public object Clone()
        {
            ScheduleToXmlFileArgs scheduleToXmlFileArgs = new ScheduleToXmlFileArgs
            {
                DaysDeviationFromTheNowDate = DaysDeviationFromTheNowDate,
                SaveToFilename = SaveToFilename,
                ScheduleName = ScheduleName
            };
            return scheduleToXmlFileArgs;
        }

        /// <summary>
        /// Checks run in order, and only the first failure's message is returned. The day offset is
        /// not checked, so any integer passes.
        /// </summary>
        public bool Validate(out string message)
        {
            message = null;

            if (String.IsNullOrEmpty(SaveToFilename))
            {
                message = Resources.msg_valid_SaveToFilenameNotSet;
                return false;
            }

            if (String.IsNullOrEmpty(ScheduleName))
            {
                message = Resources.msg_valid_ScheduleNameNotSet;
                return false;
            }
            return true;
        } 
        #endregion

        public static readonly string DateTimeEvalutorRegExp = @"%(\w+)%";

        /// <summary>
        /// Save-style file picker for the path property: CheckFileExists is off so a new file name
        /// can be chosen, and the filter offers XML or all files.
        /// </summary>
        private class XmlFileEditor : FileNameEditor
        {
            protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
            {
                openFileDialog.CheckFileExists = false;
                openFileDialog.Filter = String.Concat(Resources.txt_XmlFiles, " (*.xml)|*.xml|", Resources.txt_AllFiles, " (*.*)|*.*");
            }
        }
        private const string _schToXmlArgs = "ScheduleToXmlFileArgs";
        private const string _categorySetting = "Category_Settings";
        private const string _saveToFileNameProperty = "SaveToFilename";
        private const string _scheduleNameProperty = "ScheduleName";
        private const string _daysDeviationFromTheNowDateProperty = "DaysDeviationFromTheNowDate";
        /// <summary>
        /// Character class used by the SaveToFilename setter. The trailing + collapses consecutive
        /// matches into one underscore.
        /// </summary>
        private const string _validateRegExp = "[/*?+<>|]+";
        private string _saveToFilename;

        /// <summary>
        /// Registers the resource manager under the _schToXmlArgs key for the three localized
        /// attribute types, so the display names, descriptions and categories above can resolve
        /// their text. This is repeated on every construction.
        /// </summary>
        public ScheduleToXmlFileArgs()
        {
            LocalizedDisplayNameAttribute.SetResourceManager(_schToXmlArgs, Resources.ResourceManager);
            LocalizedDescriptionAttribute.SetResourceManager(_schToXmlArgs, Resources.ResourceManager);
            LocalizedCategoryAttribute.SetResourceManager(_schToXmlArgs, Resources.ResourceManager);
        }
    }
}
