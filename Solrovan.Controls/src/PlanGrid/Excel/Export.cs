/*
 * Renders one day's plan onto an Excel worksheet as a timeline grid: column A holds line names,
 * and columns 2 to 97 hold the 96 quarter-hours of the day, four per hour. ToSheet writes a frozen
 * two-row header of hour numbers over minute labels. It then passes each plan line that has any
 * interval to AddLineToReport, which fills two rows for that line. Only the "input" axis is drawn,
 * as merged coloured blocks whose extents come from walking intervals from latest to earliest.
 * Progress and cancellation go through the optional progress form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Solrovan.PlanGrid.RetranslationPlanGrid;
using System.Drawing;
using Microsoft.Office.Interop.Excel;

namespace Solrovan.PlanGrid.Excel
{
    using Excel = Microsoft.Office.Interop.Excel;

    internal class Export
    {
        /// <summary>
        /// Returns false if plan or sheet is null, the plan has no day name, or the user cancels;
        /// otherwise returns true. With a null form there is no progress and no way to cancel.
        /// </summary>
        internal static bool ToSheet(PlanDayData plan, Excel.Workbook book, Excel.Worksheet sheet, frmToExcelProgress fToExcelProgress)
        {
            if(plan == null || sheet == null)
            {
                return false;
            }

            // Layout shared with AddLineToReport: the header starts at row 2, header and lines are
            // two rows each, and hour h occupies columns h*4+2 to h*4+5 (hour 0 → 2–5, hour 23 →
            // 94–97).
            const int _START_ROW = 2;
            const int _SEGMENT_ON_HOUR = 4;

            const int _START_CELL_TIME = 2;
            const int _TIME_HEIGHT = 1;
            const int _LINE_HEIGHT = 2;

            const int _SIZE_HEAD_FONT = 7;
            const int _SIZE_TIME_FONT = 7;

            const int _COLUMN_WIDTH = 15;
            const double _CELL_WIDTH = 3.14;

            int nRow = _START_ROW;

            string name = plan.GetPlanDayName();
            if(name == null)
            {
                return false;
            }

            if(fToExcelProgress != null)
            {
                // Form properties are set through Invoke so the change runs on the form's own
                // thread; Invoke waits until the delegate has run.
                fToExcelProgress.Invoke(new MethodInvoker(delegate
                {
                    fToExcelProgress.Info = name;
                }));
            }

            sheet.Name = name;

            ((Excel.Range)sheet.Cells[nRow, 1]).EntireColumn.ColumnWidth = _COLUMN_WIDTH;

            // заголовки

            Excel.Range cell = sheet.Range[sheet.Cells[nRow, 1], sheet.Cells[nRow + _TIME_HEIGHT, 1]];
            // Corner cell A2:A3 spans both header rows, with a hairline diagonal drawn across it
            // below.
            cell.Merge(System.Reflection.Missing.Value);

            SetBorders(cell, 3);
            cell.Borders[XlBordersIndex.xlDiagonalDown].Weight = 1;

            // столбцы

            sheet.Application.ActiveWindow.SplitRow = nRow -1 + _TIME_HEIGHT + 1;
            // The split row above works out to 2 - 1 + 1 + 1 = 3, so freezing keeps rows 1–3 and
            // column A in view while scrolling.
            sheet.Application.ActiveWindow.SplitColumn = 1;
            sheet.Application.ActiveWindow.FreezePanes = true;

            int nColumnMinutes = 15;

            for (int i_h = 0; i_h < 24; i_h++)
                {
                // First column of hour i_h; hour 10 → 10*4+2 = 42, so its quarters are columns
                // 42–45.
                int nCurrentCell = i_h * _SEGMENT_ON_HOUR + _START_CELL_TIME;

                for (int i_m = 0; i_m < _SEGMENT_ON_HOUR; i_m++)
                    {
                    // время

                    cell = sheet.Range[sheet.Cells[nRow + 1, nCurrentCell + i_m], sheet.Cells[nRow + 1, nCurrentCell + i_m]];
                    cell.EntireColumn.ColumnWidth = _CELL_WIDTH;

                    cell.Font.Size = _SIZE_TIME_FONT;
                    cell.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                    cell.Borders.Weight = 1;
                    cell.Borders.LineStyle = Excel.Constants.xlBoth;
                    cell.Value2 = (i_m * nColumnMinutes).ToString();
                    }

                // часы

                cell = sheet.Range[sheet.Cells[nRow, nCurrentCell], sheet.Cells[nRow, nCurrentCell + _SEGMENT_ON_HOUR - 1]];
                cell.Merge(System.Reflection.Missing.Value);

                cell.Font.Size = _SIZE_HEAD_FONT;
                cell.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                cell.Value2 = i_h.ToString();

                // границы

                Excel.Range rng = sheet.Range[sheet.Cells[nRow, nCurrentCell], sheet.Cells[nRow + _TIME_HEIGHT, nCurrentCell + _SEGMENT_ON_HOUR - 1]];
                // Outline around the whole hour block across both header rows, so hour boundaries
                // stand out.
                SetBorders(rng, 3);
                }

            if(fToExcelProgress != null)
            {
                fToExcelProgress.Invoke(new MethodInvoker(delegate
                {
                    // The maximum counts every line, including lines later skipped as empty.
                    fToExcelProgress.MaxProgress2 = plan.Lines.Count;
                }));
            }

            nRow += _LINE_HEIGHT;

            int progress = 0;
            foreach(string user_name in plan.Lines.Keys)
            {
                LineData line = plan.Lines[user_name];
                if(fToExcelProgress != null)
                {
                    fToExcelProgress.Invoke(new MethodInvoker(delegate
                    {
                        // Because Invoke waits, progress is advanced before the loop goes on, so
                        // the bar shows how many lines were started before this one.
                        fToExcelProgress.Progress2 = progress++;
                    }));
                    // Cancellation is checked once per line and leaves the rows already written on
                    // the sheet.
                    if(fToExcelProgress.IsCanceling) return false;
                }

                // если линия без интервалов, маппед и аутпут, то не пишем линию в документ
                int count = 0;
                // Intervals are counted over every axis, so a line with intervals only outside
                // "input" still gets rows but an empty timeline.
                foreach(string axis_name in line.AxisData.Keys)
                {
                    SortedList<TimeSpan, IntervalData> intervals = line.AxisData[axis_name];
                    count += intervals.Count;
                }

                if(count == 0)
                {
                    continue;
                }

                AddLineToReport(nRow, null, sheet, line, plan.Duration);
                // Skipped lines take no rows.
                nRow += _LINE_HEIGHT;
            }

            ((Excel.Range)sheet.Cells[1, 1]).Select();
            return true;
        }

        /// <summary>
        /// Fills rows begin_row and begin_row+1 for one line: the name and borders in column A, an
        /// outlined box per hour in both rows, and the "input" intervals as blocks in the first
        /// row.
        /// </summary>
        private static void AddLineToReport(int begin_row, object style, Excel.Worksheet sheet, LineData line, TimeSpan duration)
        {
            const int _SEGMENT_ON_HOUR = 4;

            const int _START_CELL_TIME = 2;

            // название линии

            Excel.Range cell = sheet.Range[sheet.Cells[begin_row, 1], sheet.Cells[begin_row, 1]];
            Excel.Range cell2 = sheet.Range[sheet.Cells[begin_row + 1, 1], sheet.Cells[begin_row + 1, 1]];

            // The tall top row holds the two-line interval text; the second row is a thin strip.
            cell.EntireRow.RowHeight = 30;
            cell.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            cell.VerticalAlignment = XlVAlign.xlVAlignCenter;

            cell.Value2 = line.UserName;
            cell2.EntireRow.RowHeight = 10;

            SetBorders(cell, 3);
            SetBorders(cell2, 3);

            // линия

            for(int i = 0; i < 24; i++)
            {
                cell = sheet.Range[sheet.Cells[begin_row, i * _SEGMENT_ON_HOUR + _START_CELL_TIME], sheet.Cells[begin_row, i * _SEGMENT_ON_HOUR + 1 + _SEGMENT_ON_HOUR]];

                cell2 = sheet.Range[sheet.Cells[begin_row + 1, i * _SEGMENT_ON_HOUR + _START_CELL_TIME], sheet.Cells[begin_row + 1, i * _SEGMENT_ON_HOUR + 1 + _SEGMENT_ON_HOUR]];

                SetBorders(cell, 3);
                SetBorders(cell2, 3);
            }

            if(!line.AxisData.ContainsKey("input")) return;
            SortedList<TimeSpan, IntervalData> list = line.AxisData["input"];

            TimeSpan prev_time = TimeSpan.MinValue;

            int prev_cell = 0;
            // Last quarter (1–96) still free for an interval; it starts at the end of the day and
            // shrinks as intervals are placed.
            int prev_cell_end = _SEGMENT_ON_HOUR * 24;

            int hour = 0;
            int min = 0;

            // Walking backwards lets each interval run from its own start quarter up to just
            // before the next later interval's start; the latest interval runs to the end of the
            // day.
            for (int i = list.Count -1; i >= 0; i--)
            {
                prev_time = list.Keys[i];
                IntervalData interval = list[prev_time];

                if (prev_time == TimeSpan.MinValue)
                    continue;

                hour = (int)prev_time.TotalHours;
                // Quarter within the hour, 0–3, rounded down: 10:40 → TotalHours 10.667, hour 10,
                // min = (int)(4*0.667) = 2.
                min = (int)(_SEGMENT_ON_HOUR * (prev_time.TotalHours - hour));

                // Quarters are numbered 1 (00:00) to 96 (23:45); 10:40 → 43. A start at 24:00 or
                // later gives 97 or more and is dropped below.
                prev_cell = hour * _SEGMENT_ON_HOUR + min + 1;

                // An interval starting in a quarter already taken by a later interval gets no cells.
                if (prev_cell > prev_cell_end)
                    continue;

                // Quarter q sits in column q+1 because column A holds names; quarter 43 → column
                // 44, the third column of hour 10.
                cell = sheet.Range[sheet.Cells[begin_row, prev_cell + 1], sheet.Cells[begin_row, prev_cell_end + 1]];

                // Switch-off intervals get no merge, text or colour, but still claim their
                // quarters below, cutting short the earlier interval.
                bool isSwitchOff =
                    interval.UserName.StartsWith("Выключен") ||
                    interval.UserName.StartsWith("Выключить") ||
                    interval.UserName.StartsWith("Switch off");

                if(!isSwitchOff)
                {
                    // имя программы единым куском (объединённые ячейки)
                    cell.Merge(System.Reflection.Missing.Value);

                    cell.Font.Size = 9;
                    cell.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    cell.VerticalAlignment = XlVAlign.xlVAlignCenter;

                    string begin;

                    // Shown as hh:mm unless it has seconds, then in full TimeSpan form such as
                    // 10:40:30.
                    if (interval.Begin.Seconds != 0)
                    {
                        begin = interval.Begin.ToString();
                    }
                    else
                    {
                        begin = String.Format("{0:D2}:{1:D2}", interval.Begin.Hours, interval.Begin.Minutes);
                    }

                    // The end only feeds the text; block width comes from the next interval's
                    // start.
                    TimeSpan end = interval.GetEnd(list, duration);

                    string finish;

                    if (end.Seconds == 0)
                    {
                        finish = String.Format("{0:D2}:{1:D2}", end.Hours, end.Minutes);
                    }
                    else
                    {
                        finish = end.ToString();
                    }

                    string header = null;

                    // The comment takes precedence over the user name as the first text line; the
                    // second is "begin-finish", e.g. "10:40-11:00".
                    if (!String.IsNullOrEmpty(interval.Comment))
                    {
                        header = String.Format("{2}\n{0}-{1}", begin, finish, interval.Comment);
                    }
                    else if(!isSwitchOff)
                    {
                        header = String.Format("{2}\n{0}-{1}", begin, finish, interval.UserName);
                    }

                    if (header != null)
                    {
                        cell.Value2 = header;
                    }

                    SetBorders(cell, 3);

                    if(!isSwitchOff)
                    {
                        // MetaData must implement ISourceInfo or the cast throws; ToOle gives the
                        // OLE colour value Interior.Color takes.
                        cell.Interior.Color = ColorTranslator.ToOle(((ISourceInfo)interval.MetaData).BackgroundColor);
                    }
                }

                // The next earlier interval may reach at most the quarter before this one's start.
                prev_cell_end = prev_cell -1;
            }
        }

        /// <summary>
        /// Draws continuous lines on every border of the range, inner ones included, then sets the
        /// given weight on the four outer edges only, casting width straight to XlBorderWeight.
        /// </summary>
        private static void SetBorders(Excel.Range range, int width)
        {
            if(range == null)
            {
                return;
            }

            range.Borders.LineStyle = XlLineStyle.xlContinuous;
            range.Borders[XlBordersIndex.xlEdgeTop].Weight = (XlBorderWeight)width;
            range.Borders[XlBordersIndex.xlEdgeBottom].Weight = (XlBorderWeight)width;
            range.Borders[XlBordersIndex.xlEdgeLeft].Weight = (XlBorderWeight)width;
            range.Borders[XlBordersIndex.xlEdgeRight].Weight = (XlBorderWeight)width;
        }

        /// <summary>
        /// Applies the given style object to the whole range instead of drawing borders; a null
        /// range is ignored, as in the overload above.
        /// </summary>
        private static void SetBorders(Excel.Range range, object style)
        {
            if(range == null)
            {
                return;
            }

            range.Style = style;
        }
    }
}
