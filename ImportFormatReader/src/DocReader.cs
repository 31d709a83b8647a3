/*
 * Extracts the plain text of a Word document by driving a Word application instance through COM
 * interop. Open starts the application and opens the file read-only, GetText walks the paragraphs
 * of the opened document, and Close shuts the document and then quits the application; Dispose
 * only forwards to Close. Both fields are state shared between these calls, so GetText returns an
 * empty string unless Open succeeded first.
 */
using System;
using System.Reflection;
using System.Text;
using Solrovan.Sys;
using Microsoft.Office.Interop.Word;

namespace ImportFormatReader{

    class DocReader : IReader
    {
        private Application _applicationWord;
        private Document _wordDocument;

        public DocReader()
        {
        }

        public bool Open(string path, int code_page)
        {
            try
            {
                // The application is created before the document is opened, so if Documents.Open
                // throws, this field is still set and only Close will quit it.
                _applicationWord = new Application();
                object file_name = path;
                object start_from_beginning = false;
                object read_only = true;
                object do_repair = false;

                _wordDocument = _applicationWord.Documents.Open(ref file_name,
                    ref start_from_beginning,
                    ref read_only,
                    Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                    Missing.Value, Missing.Value, Missing.Value,
                    ref do_repair);
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("DocReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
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
                StringBuilder result_text = new StringBuilder();
                // Each paragraph's text is trimmed and blank ones are skipped, so paragraphs "  A
                // ", "" and "B" yield "A" and "B" on separate lines, and empty lines are lost.
                foreach (Paragraph new_parag in _wordDocument.Paragraphs)
                {
                    string old_text = new_parag.Range.Text.Trim();
                    if (old_text != string.Empty)
                    {
                        result_text.AppendLine(old_text);
                    }
                }
                return result_text.ToString();
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("DocReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
            }

            return string.Empty;
        }

        public void Close()
        {
            if (_wordDocument != null)
            {
                object save_changes = System.Reflection.Missing.Value;
                object original_format = Missing.Value;
                object route_document = Missing.Value;
                // The document is closed before the application quits, and both fields are reset,
                // so a second Close or Dispose does nothing.
                _wordDocument.Close(ref save_changes, ref original_format, ref route_document);
                _wordDocument = null;
            }

            if (_applicationWord != null)
            {
                object save_changes = Missing.Value;
                object original_format = Missing.Value;
                object route_document = Missing.Value;
                _applicationWord.Quit(ref save_changes, ref original_format, ref route_document);
                _applicationWord = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
