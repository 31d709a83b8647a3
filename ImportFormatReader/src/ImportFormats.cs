/*
 * Supported import types; ReaderFactory parses file extensions into these names case-insensitively
 * and maps each to a reader.
 */
using Solrovan.Sys;
using DocumentFormat.OpenXml.Packaging;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using MSWord = Microsoft.Office.Interop.Word;
using System.Windows;
using System.Windows.Forms;

namespace ImportFormatReader
{
    public enum ImportFormats
    {
        DOC,
        DOCX,
        PDF,
        RTF,
        TXT
    }
}
