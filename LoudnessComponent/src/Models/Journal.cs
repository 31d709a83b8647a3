/*
 * Wraps one loudness journal row and its stream row as display strings for a journal view.
 * Nullable numeric columns show the null placeholder from resources, or otherwise a fixed-point
 * number. Dates and times use fixed patterns. ControlResult maps a stored code to a localized
 * ControlState name, and GetTypes lists every state with its display name. LoudnessJournal and
 * Streams must be assigned before the derived properties are read, or they throw
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoudnessComponent.Properties;
using NetHelpers;
using NetHelpers.Localized;

namespace LoudnessComponent.Models
{
    public class Journal
    {
        /// <summary>
        /// The integer values mirror the stored ControlResult codes; each display name is looked up
        /// in resources by the key in its attribute.
        /// </summary>
        public enum ControlState
        {
            [LocalizedDisplayName("cs_InProgress", typeof(Resources))]
            InProgress = -1,
            [LocalizedDisplayName("cs_NotProcessing", typeof(Resources))]
            NotProcessed = 0,
            [LocalizedDisplayName("cs_Normal", typeof(Resources))]
            Normal = 1,
            [LocalizedDisplayName("cs_WithWarning", typeof(Resources))]
            WithWarning = 2,
            [LocalizedDisplayName("cs_WithErrors", typeof(Resources))]
            WithErrors = 3
        }
        private const string TIME_FORMAT = "HH:mm:ss";
        private const string DATE_FORMAT = "yyyy.MM.dd";
        /// <summary>
        /// "F" prints fixed-point digits with the current culture's default decimal count, so
        /// -23.456 becomes "-23.46" when that default is two.
        /// </summary>
        private string LUFS_FORMAT = "F";

        public logger_LoudnessJournal LoudnessJournal { get; set; }
        public logger_Streams Streams { get; set; }
        public int Id { get { return LoudnessJournal.Id; } }

        public string UID { get { return LoudnessJournal.Id.ToString(); } }
        /// <summary>
        /// ScheduleId and Schedule are not read from the wrapped rows, so whoever builds the
        /// Journal must fill them in.
        /// </summary>
        public int ScheduleId { get; set; }
        public int StreamId { get { return Streams.Id; } }
        public string Schedule { get; set; }
        public string Stream { get { return Streams.Name; } }
        public string LufsBefore { get { return LoudnessJournal.LufsBefore == null ? Resources.NullLufs : LoudnessJournal.LufsBefore.Value.ToString(LUFS_FORMAT); } }
        public string LufsAfter { get { return LoudnessJournal.LufsAfter == null ? Resources.NullLufs : LoudnessJournal.LufsAfter.Value.ToString(LUFS_FORMAT); } }
        public string LufsElem { get { return LoudnessJournal.LufsBlock == null ? Resources.NullLufs : LoudnessJournal.LufsBlock.Value.ToString(LUFS_FORMAT); } }
        public string BlockDate { get { return LoudnessJournal.BlockBegin.ToString(DATE_FORMAT); } }
        public string BlockBegin { get { return LoudnessJournal.BlockBegin.ToString(TIME_FORMAT); } }
        public string BlockEnd { get { return LoudnessJournal.BlockEnd.ToString(TIME_FORMAT); } }
        public string ControlMode
        {
            get
            {
                // Null shows the null placeholder, 0 shows an empty string, 1 shows the localized
                // "yes", and any other value is printed as its number, so 2 prints "2".
                return LoudnessJournal.IsManualTime == null
                           ? Resources.NullLufs
                           : (LoudnessJournal.IsManualTime == 0 ? string.Empty : LoudnessJournal.IsManualTime == 1 ? Resources.Yes : LoudnessJournal.IsManualTime.ToString());
            }
        }
        public string ControlResult
        {
            get
            {
                string result;
                if (LoudnessJournal.ControlResult == null)
                    result = Resources.NullLufs;
                else
                    result = Enum.IsDefined(typeof(ControlState), LoudnessJournal.ControlResult)
                                 ? EnumToAttributeExtension.GetDisplayName((ControlState)LoudnessJournal.ControlResult)
                                 : LoudnessJournal.ControlResult.ToString();
                return result;
                               
            }
        }
        public string ErrorMessage { get { return LoudnessJournal.ErrorText; } }

        public static Dictionary<ControlState, string> GetTypes()
		{
            // Each member has a distinct value, so ToDictionary meets no duplicate keys and the
            // result holds all five states.
            var states = (ControlState[])Enum.GetValues(typeof(ControlState));
            var values = states.ToDictionary(state => state, state => EnumToAttributeExtension.GetDisplayName(state));
			return values;
		}
    }
}
