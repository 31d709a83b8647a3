/*
 * One log entry, plus a packet that carries the source and filtered lists to a tab view model.
 * Event names are not stored on the item: MainEventString and SubEventString look them up by index
 * in the shared EventCollection on each read. Display attributes turn automatic filters on only
 * for thread, time, theme and description, whose names come from resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using TORBEVIA.LogView.Properties;

namespace TORBEVIA.LogView.Models
{
    public class LogItem
    {
        /// <summary>
        /// The raw ID and error fields get no automatic filter; events are filtered through
        /// EventsFilter instead.
        /// </summary>
        [Display(AutoGenerateFilter = false)]
        public int MainEventID;
        [Display(AutoGenerateFilter = false)]
        public int SubEventID;
        [Display(AutoGenerateFilter = false)]
        public string ErrorText;

        [Display(Name = "ThreadID", ResourceType = typeof(Resources), AutoGenerateFilter = true)]
        public int ThreadID { get; set; }
        [Display(Name = "DateTime", ResourceType = typeof(Resources), AutoGenerateFilter = true)]
        public DateTime DateTime { get; set; }
        [Display(Name = "LogItem_Theme", ResourceType = typeof(Resources), AutoGenerateFilter = true)]
        public string Theme { get; set; }
        [Display(Name = "LogItem_Description", ResourceType = typeof(Resources), AutoGenerateFilter = true)]
        public string Description { get; set; }

        [Display(AutoGenerateFilter = false)]
        public string MainEventString { get { return EventCollection.Instance.GetNameOfMainEvent(MainEventID); } }
        [Display(AutoGenerateFilter = false)]
        public string SubEventString { get { return EventCollection.Instance.GetNameOfSubEvent(MainEventID, SubEventID); } }

        public override string ToString()
        {
            // The thread ID is printed as 8 upper-case hex digits (255 becomes 000000FF), and
            // fields are joined by " @ ", the same text as ConstantLibrary.subItemSep.
            string rv = string.Format("{0:X8} @ {1:dd-MM-yyyy, HH:mm:ss.fff} @ {2} @ {3} @ {4} @ {5} @ {6}"
                    , ThreadID
                    , DateTime
                    , ErrorText
                    , MainEventString
                    , SubEventString
                    , Theme
                    , Description
                    );
            // Each carriage return in any field becomes a space; line feeds are left as they are.
            return rv.Replace('\r', ' ');
        }
    }

    struct LogItemDataPacket
    {
        /// <summary>
        /// Holds the srcData argument.
        /// </summary>
        public List<LogItem> ScrData;
        public List<LogItem> FiltData;
        public ViewModels.TabItemViewModel Target;

        public LogItemDataPacket(ViewModels.TabItemViewModel target, List<LogItem> srcData, List<LogItem> filtData)
        {
            Target = target;
            ScrData = srcData;
            FiltData = filtData;
        }
    }
}
