/*
 * Extracts text from a PDF with iTextSharp. Open parses the file into a shared iTextSharp reader,
 * GetText asks it for the text of each page in turn, and Close or Dispose releases it.
 */
using System;
using System.Text;
using Solrovan.Sys;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;

namespace ImportFormatReader{

    class PdfReader : IReader
    {
        private iTextSharp.text.pdf.PdfReader _pdfReader;

        public PdfReader()
        {
        }

        public bool Open(string path, int code_page)
        {
            try
            {
                // The constructor reads and parses the file at once, so a missing or malformed
                // file fails here and Open returns false.
                _pdfReader = new iTextSharp.text.pdf.PdfReader(path);
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("PdfReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
                return false;
            }
            return true;
        }

        public string GetText()
        {
            if (_pdfReader == null)
            {
                return string.Empty;
            }

            try
            {
                StringBuilder result_text = new StringBuilder();

                //important not zero based
                for (int _page = 1; _page <= _pdfReader.NumberOfPages; _page++)
                {
                    string page_text = PdfTextExtractor.GetTextFromPage(_pdfReader, _page);
                    // Page texts are appended with no separator added between pages.
                    result_text.Append(page_text);
                }

                return result_text.ToString();
            }
            catch (Exception e)
            {
                // An error on any page discards the text gathered so far, and the method returns
                // an empty string.
                DebugLog.DoDbgLog("PdfReader", "MSG", e.Message, EVT_LOG_TYPE.ERROR);
            }

            return string.Empty;
        }

        public void Close()
        {
            if (_pdfReader == null)
            {
                return;
            }
            _pdfReader.Close();
        }

        public void Dispose()
        {
            if (_pdfReader == null)
            {
                return;
            }
            _pdfReader.Dispose();
        }
    }
}
