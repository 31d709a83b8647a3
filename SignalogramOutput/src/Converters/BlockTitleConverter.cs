/*
 * Builds a one-line title for WPF binding from a block item: start time, first letter of its type
 * label, and its text, or the label if the text is blank. The labels are settable properties with
 * English defaults. Conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Linq;
using TORBEVIA.Schedule.Types;
using Controls.Signalogram.Models;

namespace SignalogramOutput.Converters
{
    internal class BlockTitleConverter : System.Windows.Data.IValueConverter
    {
		public string News { get; set; }
        public string Music { get; set; }
        public string Commercial { get; set; }
        public string Broadcast { get; set; }
        public string Undefined { get; set; }

        public BlockTitleConverter()
        {
            News = "News";
            Music = "Music";
            Commercial = "Commercial";
            Broadcast = "Broadcast";
            Undefined = "Undefined";
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value as BlockItemModel;
            if (item == null)
            {
                return null;
            }
            // Block types outside the four cases below keep the Undefined label.
            var str = Undefined;
            switch (item.Type)
            {
                case BlockTypes.NewsBlock:
                    str = News;
                    break;
                case BlockTypes.MusicBlock:
                    str = Music;
                    break;
                case BlockTypes.CommercialBlock:
                    str = Commercial;
                    break;
                case BlockTypes.BroadcastBlock:
                    str = Broadcast;
                    break;
            }
            // Takes the first character of the upper-cased label. An empty label yields the
            // default char.
            var c = str.ToUpper().FirstOrDefault();
            // Example: T0 of 1:05:30, Music type, blank Text gives "1:05:30 — M — Music".
            var o = string.Format(
                "{0} — {1} — {2}",
                item.T0.ToString(@"h\:mm\:ss"),
                c,
                !string.IsNullOrWhiteSpace(item.Text)
                    ? item.Text
                    : str);
            return o;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Titles can't be turned back into items, so reverse binding is refused.
            throw new NotSupportedException();
        }
    }
}
