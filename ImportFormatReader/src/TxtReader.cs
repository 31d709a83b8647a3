/*
 * Reads a plain text file in full using a chosen encoding. Open resolves the encoding from a code
 * page and opens a StreamReader kept in a shared field, GetText reads everything from it, and
 * Close or Dispose releases it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

using Solrovan.Sys;
using DocumentFormat.OpenXml.Packaging;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using MSWord = Microsoft.Office.Interop.Word;

namespace ImportFormatReader
{
    public class TxtReader : IReader
    {
        private StreamReader _textStream;

        public TxtReader()
        {
        }

        public bool Open(string path, int code_page)
        {
            try
            {
                if (!System.IO.File.Exists(path))
                {
                    return false;
                }

                Encoding encoding;
                // A code page of 0 selects Encoding.Default; any other value must match one listed
                // by Encoding.GetEncodings, otherwise First throws, the error is logged and Open
                // returns false.
                if (code_page != 0)
                {
                    EncodingInfo encoding_info = Encoding.GetEncodings().First(x => x.CodePage == code_page);
                    encoding = encoding_info.GetEncoding();
                }
                else
                {
                    encoding = Encoding.Default;
                }
                // StreamReader still detects a byte order mark, which can override the chosen
                // encoding.
                _textStream = new StreamReader(path, encoding);
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("TxtReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
                return false;
            }
            return true;
        }

        public string GetText()
        {
            if (_textStream == null)
            {
                return string.Empty;
            }

            try
            {
                // ReadToEnd reads from the current position, so a second call on the same reader
                // returns an empty string.
                string text = _textStream.ReadToEnd();
                return text;
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("TxtReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
            }

            return string.Empty;
        }

        public void Close()
        {
            if (_textStream == null)
            {
                return;
            }
            _textStream.Close();
        }

        public void Dispose()
        {
            if (_textStream == null)
            {
                return;
            }
            _textStream.Dispose();
        }
    }
}
