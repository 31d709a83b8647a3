/*
 * Writes a Sheet to an Excel file with ClosedXML. An optional header block comes first, then a
 * bold title row that is frozen, then one row per Row with cell types taken from each
 * FieldInfo.FieldType. Sheet, Row and FieldInfo only hold the data for CreateWorkbook.
 */
using System;
using ClosedXML.Excel;

namespace LoudnessComponent.Browser
{
	public class Sheet
	{
		public string[] HeadersTitle { get; private set; }
		public Row[] RowsFields { get; private set; }
		/// <summary>
		/// The first index is the column and the second runs down the rows; each column's block
		/// stops at its first null entry.
		/// </summary>
		public string[,] Headers { get; set; }

		public Sheet(int column_count, int row_count)
		{
			HeadersTitle = new string[column_count];
			// The array starts with null entries, and CreateWorkbook reads every one, so each must
			// be filled before writing.
			RowsFields = new Row[row_count];
		}
	}

	public class Row
	{
		public FieldInfo[] Fields { get; private set; }

		public Row(int column_count)
		{
			Fields = new FieldInfo[column_count];
		}
	}

	public class FieldInfo
	{
		public object Value { get; private set; }
		public Type FieldType { get; private set; }

		public FieldInfo(object value, Type field_type)
		{
			Value = value;
			FieldType = field_type;
		}
	}

	public static class OpenXmlHelper
	{
		/// <summary>
		/// Only DateTime and TimeSpan get their own cell types; every other type, numbers included,
		/// is written as text.
		/// </summary>
		private static XLDataType GetXmlType(this Type field_type)
		{
			if (field_type == typeof(DateTime))
				return XLDataType.DateTime;
			if (field_type == typeof(TimeSpan))
				return XLDataType.TimeSpan;
			return XLDataType.Text;
		}

		public static void CreateWorkbook(string file_name, string worksheet_name, Sheet sheet)
		{
			using (var wb = new XLWorkbook())
			{
				IXLWorksheet worksheet = wb.Worksheets.Add(worksheet_name);
				int row = 1;

				if (sheet.Headers != null)
				{
					for (int i = 0; i < sheet.Headers.GetLength(0); i++)
					{
						row = 1;
						for (int j = 0; j < sheet.Headers.GetLength(1); j++)
						{
							string header = sheet.Headers[i, j];
							if (header == null) break;
							IXLColumn column = worksheet.Column(i + 1);
							IXLCell cell = column.Cell(row);
							cell.Value = header;
							// Only the first entry of each header column is bold.
							if(j == 0)
								cell.Style.Font.Bold = true;
							row++;
						}
					}
					// The title row goes one blank row below the full header height. Example: with
					// a 3x4 header array, headers fill rows 1 to 4 and titles go on row 6; without
					// headers, titles go on row 1.
					row = sheet.Headers.GetLength(1) + 2;
				}

				for (int i = 0; i < sheet.HeadersTitle.Length; i++)
				{
					IXLColumn column = worksheet.Column(i + 1);
					IXLCell cell = column.Cell(row);
					cell.Style.Font.Bold = true;
					cell.Style.Font.FontSize = cell.Style.Font.FontSize + 2;
					cell.DataType = XLDataType.Text;
					cell.Value = sheet.HeadersTitle[i];
				}

				// Freezes everything through the title row, so the titles stay visible while the
				// data scrolls.
				worksheet.SheetView.FreezeRows(row);
				row++;

				foreach (Row r in sheet.RowsFields)
				{
					for (int i = 0; i < r.Fields.Length; i++)
					{
						FieldInfo data = r.Fields[i];
						IXLCell cell = worksheet.Column(i + 1).Cell(row);
						cell.Value = data.Value;
						cell.DataType = data.FieldType.GetXmlType();
					}

					row++;
				}

				worksheet.Columns().AdjustToContents();
				worksheet.Rows().AdjustToContents();

				wb.SaveAs(file_name);
			}
		}
	}
}
