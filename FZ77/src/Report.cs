/*
 * Packs converted files onto numbered disks and writes an Excel report from a template. Add places
 * each file on the first disk with room and opens a new Disk_N folder when none fits. SaveReport
 * then fills the template's Table range with one block of rows per disk and writes the disk
 * counts, so it reports only disks added before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace FZ77
{
	public class Report
	{
		private List<Disk> disks = new List<Disk>();
        private IList<Disk> disksReadonly;

        public Report(string templatePath, string reportFolder, long maxDiskSize)
        {
            TemplatePath = templatePath;
            ReportFolder = reportFolder;
            MaxDiskSize = maxDiskSize;
            // The read-only wrapper is made once and still shows disks added later.
            disksReadonly = disks.AsReadOnly();
        }

		public string TemplatePath { get; private set; }

		public string ReportFolder { get; private set; }

		public long MaxDiskSize { get; private set; }

        public IList<Disk> Disks
        {
            get
            {
                return disksReadonly;
            }
        }

		private static void SetText(IXLCell cell, string text)
		{
			cell.SetValue(text);
			cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);
			cell.Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
		}

		public void SaveReport()
		{
			XLWorkbook workbook = new XLWorkbook(TemplatePath);
			IXLWorksheet worksheet = workbook.Worksheet(1);

			// The template must define ranges named Table, DisksCount and TotalDisksCount.
			IXLRange tableRange = workbook.NamedRange("Table").Ranges.FirstOrDefault();
			IXLRange diskRange = workbook.NamedRange("DisksCount").Ranges.FirstOrDefault();
			IXLRange totalDisksRange = workbook.NamedRange("TotalDisksCount").Ranges.FirstOrDefault();

		    int firstColNum = tableRange.FirstCell().WorksheetColumn().ColumnNumber();
			for (int diskIndex = 0; diskIndex < Disks.Count; ++diskIndex)
			{
				Disk disk = Disks[diskIndex];

				// Each new row is inserted above the template table, so generated rows keep their
				// order and the template range is pushed down below them.
				IXLRangeRow row = tableRange.InsertRowsAbove(1).First();

                int firstRowNum = row.RowNumber();
				// The disk label shares its row with the first element, and its column pair is
				// merged downward after the loop.
				SetText(row.Cell(firstColNum),
					string.Format("Диск №{0}\r\n(в 2-х экз.)", diskIndex + 1));

				foreach (Element el in disk.Elements)
				{
					// Дата выхода
				    string airTime;
				    if (el.AirCount <= 2)
				    {
						// AirTimes is sorted, so more than two air dates collapse into a
						// first-to-last range.
						airTime = string.Join(", ", el.AirTimes.ConvertAll(date => date.ToString("dd.MM.yyyy")));
				    }
				    else
				    {
						var firstDate = el.AirTimes.First();
					    var lastDate = el.AirTimes.Last();
					    if (firstDate != lastDate)
					    {
							airTime = firstDate.ToString("dd.MM.yyyy") + " - " + lastDate.ToString("dd.MM.yyyy");
					    }
					    else
					    {
							airTime = firstDate.ToString("dd.MM.yyyy");
					    }
				    }

				    SetText(row.Cell(firstColNum + 2), airTime);

					// Информация
				    string info = el.Name;
					if (el.AirCount > 1)
					{
						info += "\nКол-во выпусков: " + el.AirCount;
					}
					SetText(row.Cell(firstColNum + 4), info);

					// Длит
					SetText(row.Cell(firstColNum + 6), el.Duration.AsDurationString());
					// Примечание
					SetText(row.Cell(firstColNum + 8), el.Creator);

					// Merges the column pairs +2/+3 through +8/+9 so each value spans two columns.
					for (int cellNum = 1; cellNum <= 4; ++cellNum)
					{
						worksheet.Range(row.Cell(firstColNum + 2 * cellNum),
										row.Cell(firstColNum + 2 * cellNum + 1)).Merge();
					}
					row.WorksheetRow().Height = 30;

					// After the last element, this empty row becomes the disk's total row.
					row = tableRange.InsertRowsAbove(1).First();
				}

                worksheet.Range(firstRowNum, firstColNum, row.RowNumber() - 1, firstColNum + 1).Merge();
                SetText(row.FirstCell(), string.Format("Итого на каждом диске: {0}", disk.Duration.AsDurationString()));

                worksheet.Range(row.RowNumber(), firstColNum, row.RowNumber(), firstColNum + 9).Merge();
			}

			// Removes the template's own rows, leaving only the generated ones.
			tableRange.Delete(XLShiftDeletedCells.ShiftCellsUp);

			diskRange.FirstCell().SetValue(Disks.Count);
			// Twice the disk count, since each disk is labelled as made in two copies.
			totalDisksRange.FirstCell().SetValue(Disks.Count * 2);

			workbook.SaveAs(System.IO.Path.Combine(ReportFolder, "Report.xlsx"));
		}

		public void Add(ConvertedElement element)
		{
			// A file larger than an empty disk could fit on no disk.
			if (element.FileSize > MaxDiskSize)
			{
				throw new Exception(Properties.Resources.ExceedsDiskSizeLimit);

			}
			foreach (Disk d in disks)
			{
				if (d.Add(element))
				{
					return;
				}
			}

			Disk disk = new Disk(System.IO.Path.Combine(ReportFolder, "Disk_" + (disks.Count + 1)), MaxDiskSize);
			// A new disk has all its space free, so this Add succeeds.
			disk.Add(element);
			disks.Add(disk);
		}
	}
}
