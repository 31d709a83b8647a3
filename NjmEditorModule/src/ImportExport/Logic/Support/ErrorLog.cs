/*
 * Collects import and export error messages in a pooled string builder, one line per failure, each
 * formatted from a resource string with CurrentLayoutName as its last argument. Callers set
 * CurrentLayoutName before reporting failures for that layout. GetLogAndRelease takes the text
 * out, and from then on every report method returns without appending.
 */
using System.Text;

namespace NjmEditorModule.ImportExport.Logic.Support
{
    public class ErrorLog
    {
        private readonly StringBuilder _sb;
        /// <summary>
        /// Set by GetLogAndRelease once the builder has gone back to the cache; each report method
        /// checks it first so nothing is written to a returned builder.
        /// </summary>
        private bool _released;

        public string CurrentLayoutName { get; set; }

        public ErrorLog()
        {
            _sb = StringBuilderCache.Acquire(16);
        }

        /// <summary>
        /// Marks the log released before handing back the text, so later report calls are dropped
        /// rather than appended.
        /// </summary>
        public string GetLogAndRelease()
        {
            _released = true;
            return StringBuilderCache.GetStringAndRelease(_sb);
        }

        public void FailedToLoadLayout()
        {
            if (_released)
                return;

            _sb.AppendLine(string.Format(Properties.Resources.ImportExportFailedToLoadLayout, CurrentLayoutName));
        }

        /// <summary>
        /// Image can be null too.
        /// </summary>
        public void FailedToLoadPageImage(string page_name, string image)
        {
            if (_released)
                return;

            // Arguments go image, page, layout in that order; a null image formats as empty text
            // under string.Format.
            _sb.AppendLine(string.Format(Properties.Resources.ImportExportFailedToLoadPageImage, image, page_name,
                CurrentLayoutName));
        }

        /// <summary>
        /// Image can be null too.
        /// </summary>
        public void FailedToLoadButtonImage(string page_name, string button_name, string image)
        {
            if (_released)
                return;

            // The resource placeholders receive image, button, page and layout in this order.
            _sb.AppendLine(string.Format(Properties.Resources.ImportExportFailedToLoadButtonImage, image, button_name,
                page_name, CurrentLayoutName));
        }

        public void FailedToLoadMediaItem(string page_name, string button_name, string media_item_id)
        {
            if (_released)
                return;

            _sb.AppendLine(string.Format(Properties.Resources.ImportExportFailedToLoadMediaItem, media_item_id,
                button_name, page_name, CurrentLayoutName));
        }
    }
}
