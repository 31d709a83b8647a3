/*
 * Maps a file path to an ImportFormats value by its extension and creates the matching reader,
 * which the caller must still Open.
 */
using System;
using System.IO;

namespace ImportFormatReader
{
    public class ReaderFactory
    {
        public static bool CanCreateImportFormatReader(string path_to_import_file)
        {
            ImportFormats import_format;
            return GetFormatType(path_to_import_file, out import_format);
        }
        
        public static bool GetFormatType(string path_to_import_file, out ImportFormats import_format)
        {
            string extension = Path.GetExtension(path_to_import_file);
            // Removes the dot, so "report.Docx" gives "Docx", which parses case-insensitively to
            // DOCX; a path with no extension gives an empty string, which fails to parse.
            extension = extension.Replace('.', ' ').Trim();

            // IsDefined rejects numeric extensions outside the enum, such as "9", that TryParse
            // alone would accept.
            return Enum.TryParse(extension, true, out import_format)
                && Enum.IsDefined(typeof(ImportFormats), import_format);
        }
        
        public static IReader CreateImportFormatReader(ImportFormats format_type)
        {
            switch (format_type)
            {
                case ImportFormats.DOC:
                    return new DocReader();
                case ImportFormats.DOCX:
                    return new DocxReader();
                case ImportFormats.PDF:
                    return new PdfReader();
                case ImportFormats.RTF:
                    return new RtfReader();
                case ImportFormats.TXT:
                    return new TxtReader();
            }
            // Values not listed above give null.
            return null;
        }
    }
}
