/*
 * Extracts plain text from an RTF file by loading it into a WPF FlowDocument. Open keeps a file
 * stream in a shared field, GetText parses that stream as RTF and returns its text, and Close or
 * Dispose releases the stream.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using Solrovan.Sys;

namespace ImportFormatReader
{
    public class RtfReader : IReader
    {
        private Stream _fileStream;

        public RtfReader()
        {
        }

        public bool Open(string path, int code_page)
        {
            try
            {
                // A missing file returns false here without a log entry, unlike the exceptions
                // caught below.
                if (!System.IO.File.Exists(path))
                {
                    return false;
                }

                _fileStream = new FileStream(path, FileMode.Open);
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("RtfReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
                return false;
            }
            return true;
        }

        public string GetText()
        {
            if (_fileStream == null)
            {
                return string.Empty;
            }

            try
            {
                var doc = new FlowDocument();
                var textRange = new TextRange(doc.ContentStart, doc.ContentEnd);

                // Loading into a range that spans the whole empty document replaces its content
                // with the parsed RTF, and Text then returns it without formatting.
                textRange.Load(_fileStream, System.Windows.Forms.DataFormats.Rtf);

                return textRange.Text;
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("RtfReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
            }

            return string.Empty;
        }

        public void Close()
        {
            if (_fileStream == null)
            {
                return;
            }
            _fileStream.Close();
        }

        public void Dispose()
        {
            if (_fileStream == null)
            {
                return;
            }
            _fileStream.Dispose();
        }
    }
}
