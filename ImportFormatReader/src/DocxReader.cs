/*
 * Extracts plain text from a .docx package with the Open XML SDK, without starting Word. Open
 * opens the package read-only into a shared field, GetText takes the main document body and
 * flattens it through the recursive GetPlainText, and Close or Dispose releases the package.
 */
using System;
using System.Text;
using Solrovan.Sys;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace ImportFormatReader
{
    class DocxReader : IReader
    {
        private WordprocessingDocument _wordDocument;


        public DocxReader()
        {

        }

        public bool Open(string path, int code_page)
        {
            try
            {
                _wordDocument = WordprocessingDocument.Open(path, false);
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("DocxReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
                return false;
            }
            return true;
        }

        public string GetText()
        {
            if (_wordDocument == null)
            {
                return string.Empty;
            }

            try
            {
                // A failure while reaching the body, such as a package with no main document part,
                // is caught below and logged, and an empty string is returned.
                OpenXmlElement body = _wordDocument.MainDocumentPart.Document.Body;

                if (body == null)
                {
                    return string.Empty;
                }

                return GetPlainText(body);
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("DocxReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
            }
            return string.Empty;
        }

        /// <summary>
        /// Walks child elements depth-first: text nodes add their inner text, break nodes add a
        /// newline, tab nodes add a tab, and any other element is searched recursively for these.
        /// </summary>
        private string GetPlainText(OpenXmlElement element)
        {
            StringBuilder result_text = new StringBuilder();
            foreach (OpenXmlElement tsk in element.Elements())
            {
                switch (tsk.LocalName)
                {
                    case "t":
                        result_text.Append(tsk.InnerText);
                        break;
                    case "cr":
                    case "br":
                        result_text.Append(Environment.NewLine);
                        break;
                    case "tab":
                        result_text.Append("\t");
                        break;
                    case "p":
                        result_text.Append(GetPlainText(tsk));
                        // AppendLine given a newline ends each paragraph with two line breaks, so
                        // a paragraph holding "Hi", a tab and "there" becomes "Hi\tthere" followed
                        // by a blank line.
                        result_text.AppendLine(Environment.NewLine);
                        break;
                    default:
                        result_text.Append(GetPlainText(tsk));
                        break;
                }
            }
            return result_text.ToString();
        }

        public void Close()
        {
            if (_wordDocument == null)
            {
                return;
            }
            _wordDocument.Close();
        }

        public void Dispose()
        {
            if (_wordDocument == null)
            {
                return;
            }
            _wordDocument.Dispose();
        }
    }
}
