/*
 * Reads an import file into a list of ParsedMediaRow objects, each holding one row's cell texts as
 * strings. The file is either the first worksheet of an Excel workbook or a delimited text file.
 * Both parsers check the path first. On a missing name, a missing file or any read failure they
 * show an error box and return null, so callers must treat null as nothing to import. The first
 * row serves as the header but is also returned as the first element of the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using ClosedXML.Excel;
using MdbImportFromFileExtender.Model;
using MdbImportFromFileExtender.Properties;

namespace MdbImportFromFileExtender
{
	public static class DocumentHelper
	{
		public static List<ParsedMediaRow> ParseXlsxFile(string pathToFile)
		{
			try
			{
				if (String.IsNullOrEmpty(pathToFile))
				{
					MessageBox.Show(Resources.msgNoFileName, Resources.msgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
					return null;
				}

				if (!File.Exists(pathToFile))
				{
					MessageBox.Show(Resources.msgNoFile, Resources.msgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
					return null;
				}

				var output = new List<ParsedMediaRow>();
				using (var xlWorkbook = new XLWorkbook(pathToFile))
				{
					IXLWorksheet xlWorksheet = xlWorkbook.Worksheets.First();
					// RowsUsed with an always-true filter takes every used row of the used range,
					// so the header row is rows[0] and is parsed again by the loop below.
					var range = xlWorksheet.RangeUsed();

					var rows = range.RowsUsed(r => true).ToArray();
					var headersValues = new List<string>();

					if (rows.Length > 0)
					{
						foreach (var xlCell in rows[0].Cells())
						{
							headersValues.Add(xlCell.Value.ToString());
						}
					}

					if (rows.Length > 0)
					{
						for (int i = 0; i < rows.Length; i++)
						{
							// Each row array is sized by the header cell count: with headers
							// A1:C1, a four-cell row keeps only its first three values, and slots
							// beyond the cells returned stay null.
							var vals = new string[headersValues.Count];
							int k = 0;
							foreach (var xlCell in rows[i].Cells())
							{
								if (k == headersValues.Count)
									break;
								vals[k] = xlCell.Value.ToString();
								k++;
							}

							var parsedMediaRow = new ParsedMediaRow(vals);
							output.Add(parsedMediaRow);
						}
					}
				}

				return output;
			}
			catch
			{
				// Any failure while opening or reading the workbook ends here, and the method
				// returns null.
				MessageBox.Show(Resources.msgExcelReadingError, Resources.msgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return null;
		}

		public static List<ParsedMediaRow> ParseCsvFile(string pathToFile, char separator, int encodingCodePage)
		{
			try
			{
				if (String.IsNullOrEmpty(pathToFile))
				{
					MessageBox.Show(Resources.msgNoFileName, Resources.msgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
					return null;
				}

				if (!File.Exists(pathToFile))
				{
					MessageBox.Show(Resources.msgNoFile, Resources.msgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
					return null;
				}

				var encoding = Encoding.GetEncoding(encodingCodePage);
				// An unknown code page makes GetEncoding throw, which leads to the CSV error box
				// below.
				var filelines = File.ReadAllLines(pathToFile, encoding);

				var output = new List<ParsedMediaRow>();
				var headersValues = new List<string>();
				if (filelines.Length > 0)
				{
					//first line - headers of file
					headersValues.AddRange(filelines[0].Split(separator));
				}

				if (filelines.Length > 0)
				{
					for (int i = 0; i < filelines.Length; i++)
					{
						// Every line, the header line included, is split at each separator: with
						// ';' the line 'a;b;;c' yields four values, one of them empty.
						var parsedMediaRow = new ParsedMediaRow(filelines[i].Split(separator));
						output.Add(parsedMediaRow);
					}
				}

				return output;
			}
			catch
			{
				MessageBox.Show(Resources.msgCsvReadingError, Resources.msgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return null;
		}
	}
}
