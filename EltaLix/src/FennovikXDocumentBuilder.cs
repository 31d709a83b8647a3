/*
 * Builds one SpreadsheetML workbook in memory, with one worksheet per report model, then uses
 * Excel through COM to add a logo to every worksheet and save the result as an Open XML workbook.
 * The output borrows the namespaces and the ss:Styles element of the template file. Each sheet
 * has, in order, a contract heading, a list of media items, and a day-by-day grid of spots per
 * time and position with extra value columns. After the grid come a totals row, a discount and VAT
 * block aligned to the totals row's right edge, and signature blocks. The XML is written to a
 * temporary file that Excel opens, converts and deletes. Cancellation is checked only while the
 * XML is being built.
 */
using Microsoft.Office.Interop.Excel;
using ReportService.Extentions;
using ReportService.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;
using Core = Microsoft.Office.Core;
using XlFileFormat = Microsoft.Office.Interop.Excel.XlFileFormat;

namespace EltaLix
{
    /// <summary>
    /// Writes every report model as one worksheet of a single SpreadsheetML workbook, then has
    /// Excel add the logo and save it as a workbook at reportSavePath. Each model must be a
    /// FennovikReportModel, because the result of the cast is used without a null check.
    /// </summary>
    internal class FennovikXDocumentBuilder : IReportBuilder
    {
        #region methods

        public void PrintReport(List<IReportModel> reportModels, string templateFolder, string reportSavePath,
            CancellationToken token)
        {
            var templeteDocument = XDocument.Load(Path.Combine(templateFolder, "plan_spaike1.xml"));
            var defaultNamespace = templeteDocument.Root.GetDefaultNamespace();
            var x = templeteDocument.Root.GetNamespaceOfPrefix("x");
            var ss = templeteDocument.Root.GetNamespaceOfPrefix("ss");
            var o = templeteDocument.Root.GetNamespaceOfPrefix("o");
            var html = templeteDocument.Root.GetNamespaceOfPrefix("html");
            var styles = templeteDocument.Root.Element(ss + "Styles");

            ExcelStyles.Fill(templeteDocument.Root);

            // The mso-application processing instruction marks the file as a SpreadsheetML
            // document meant to be opened by Excel.
            var declaration = new XDeclaration("1.0", "utf-8", "");
            var document = new XDocument(declaration, new XProcessingInstruction("mso-application", "progid=\"Excel.Sheet\""));
            // The prefixes are declared on the root so that the output uses the same x, o, ss and
            // html prefixes as the template.
            var workbook = new XElement(defaultNamespace + "Workbook",
                new XAttribute("xmlns", defaultNamespace),
                new XAttribute(XNamespace.Xmlns + "x", x),
                new XAttribute(XNamespace.Xmlns + "o", o),
                new XAttribute(XNamespace.Xmlns + "ss", ss),
                new XAttribute(XNamespace.Xmlns + "html", html));
            document.Add(workbook);

            // The XElement copy constructor makes a deep copy of the template's styles, so the
            // template document itself is not changed.
            workbook.Add(new XElement(styles));
            // Holds the 1-based position of the model and supplies the fallback sheet name, e.g.
            // the third model with no Name gives "DOC3".
            var iterator = 0;
            foreach (var reportModel in reportModels)
            {
                token.ThrowIfCancellationRequested();

                ++iterator;
                var umodel = reportModel as FennovikReportModel;
                var ws = new XElement(defaultNamespace + "Worksheet",
                    new XAttribute(ss + "Name", $@"{umodel.Name ?? $"DOC{iterator}"}"));
                workbook.Add(ws);

                // Default column width 21 and row height 14.25 are in points. Most of the layout
                // below is counted in these narrow columns through MergeAcross.
                var table = new XElement(
                    defaultNamespace + "Table",
                    new XAttribute(x + "FullColumns", 1),
                    new XAttribute(x + "FullRows", 1),
                    new XAttribute(ss + "DefaultColumnWidth", 21),
                    new XAttribute(ss + "DefaultRowHeight", 14.25)
                );
                ws.Add(table);
                // Hides the gridlines so that only the styled borders show.
                ws.Add(new XElement(x + "WorksheetOptions", new XElement(x + "DoNotDisplayGridlines")));

                //СТРОКА 1
                table.SetRow($@"МЕДИАПЛАН / ПРИЛОЖЕНИЕ - ПРОТОКОЛ СОГЛАСОВАНИЯ ДОГОВОРНЫХ ЦЕН К ДОГОВОРУ №{umodel.ContractNum} от {umodel.ContractDate:d}г.", rowOffset: 10, styleId: ExcelStyles.Blue_text_lg);

                //СТРОКА 2 - допустимна пустая строка

                //СТРОКА 3
                table.Add(new XElement(ss + "Row"));

                // The city and the contract date are written as two separate rows, both in the
                // large blue style.
                table.SetRow(@"г.Минск", styleId: ExcelStyles.Blue_text_lg);
                table.SetRow($@"{umodel.ContractDate:d}г.", styleId: ExcelStyles.Blue_text_lg);

                //СТРОКА 4
                table.Add(new XElement(ss + "Row"));

                // Advertiser and TM are separate bold rows.
                table.SetRow($@"Рекламодатель: {umodel.CovenanteeName}", styleId: ExcelStyles.TextBold_lg);
                table.SetRow($@"ТМ: {umodel.TM}", styleId: ExcelStyles.TextBold_lg);

                //СТРОКА 5
                table.Add(new XElement(ss + "Row"));
                //СТРОКА 6
                table.Add(new XElement(ss + "Row"));

                //СТРОКА 7
                var Row7 = new XElement(ss + "Row");
                table.Add(Row7);

                // Each header row starts with an empty cell, so the headers begin in column 2. The
                // spans are 3, 10, 3, 10 and 8 columns. With mergeDown 2, every header also covers
                // the two empty rows added right after this row, so the media rows start below
                // them.
                Row7.Add(new XElement(ss + "Cell"));
                Row7.NextCell("Номер", mergeAcross: 2, mergeDown: 2, styleId: ExcelStyles.TableHeader_Default);
                Row7.NextCell("Название ролика", mergeAcross: 9, mergeDown: 2, styleId: ExcelStyles.TableHeader_Default);
                Row7.NextCell("Хрон-ж", mergeAcross: 2, mergeDown: 2, styleId: ExcelStyles.TableHeader_Default);
                Row7.NextCell("Позиция размещения", mergeAcross: 9, mergeDown: 2, styleId: ExcelStyles.TableHeader_Default);
                Row7.NextCell("Количество выходов", mergeAcross: 7, mergeDown: 2, styleId: ExcelStyles.TableHeader_Default);

                //СТРОКА 8
                table.Add(new XElement(ss + "Row"));

                //СТРОКИ 9-... с медиаинформацией
                table.Add(new XElement(ss + "Row"));
                // One row per media item, with the same spans as the header above. Cancellation is
                // checked per item.
                foreach (var mediaInfo in umodel.MediaList)
                {
                    token.ThrowIfCancellationRequested();
                    var mediainfoRow = new XElement(ss + "Row");
                    table.Add(mediainfoRow);

                    mediainfoRow.Add(new XElement(ss + "Cell"));
                    // Column widths match the header row: number 3, name 10, duration 3, position
                    // 10, count 8.
                    mediainfoRow.NextCell($"Ролик {mediaInfo.LiveNumber}", mergeAcross: 2, styleId: ExcelStyles.BorderThin);
                    mediainfoRow.NextCell(mediaInfo.Name, mergeAcross: 9, styleId: ExcelStyles.BorderThin_TextLeft);
                    mediainfoRow.NextCell(mediaInfo.Duration, mergeAcross: 2, styleId: ExcelStyles.BorderThin);
                    mediainfoRow.NextCell(mediaInfo.Position, mergeAcross: 9, styleId: ExcelStyles.BorderThin_TextLeft);
                    mediainfoRow.NextCell(mediaInfo.Count, mergeAcross: 7, styleId: ExcelStyles.BorderThin);
                }

                //СТРОКА После последней строки с информацией
                table.SetRow(
                    $@"Период размещения: {umodel.BeginDate:D} - {umodel.EndDate:D}",
                    rowOffset: 1,
                    styleId: ExcelStyles.TextBold);

                //СТРОКА После последней строки с информацией
                table.SetRow(
                    $@"Охват: {string.Join(", ", umodel.Regions)}",
                    styleId: ExcelStyles.TextBold);

                table.Add(new XElement(ss + "Row"));

                table.Add(new XElement(ss + "Row"));

                //СТРОКА заголовка

                var Row12 = new XElement(ss + "Row");
                // Row12 is added empty here and filled with month labels only after the dates are
                // known. Adding it now fixes its place above Row13.
                table.Add(Row12);

                // Row13 holds the grid headers. "Время" covers columns 2–4 and the position header
                // covers columns 5–14, so the first date column is 15.
                var Row13 = new XElement(ss + "Row");
                table.Add(Row13);
                Row13.Add(new XElement(ss + "Cell"));
                Row13.NextCell("Время", mergeAcross: 2, mergeDown: 2, styleId: ExcelStyles.TableHeader_Default);
                Row13.NextCell("Позиция размещения", mergeAcross: 9, mergeDown: 2, styleId: ExcelStyles.TableHeader_Default);

                // The empty row is covered by the mergeDown of the Row13 headers and the date
                // headers. Row15 below it carries the day numbers.
                table.Add(new XElement(ss + "Row"));
                var Row15 = new XElement(ss + "Row");
                table.Add(Row15);

                //получить все даты периода размещения
                List<DateTime> allDatesInOneSpot = new List<DateTime>();
                for (int i = 0; i <= (umodel.EndDate - umodel.BeginDate).Days; i++)
                {
                    allDatesInOneSpot.Add(umodel.BeginDate.AddDays(i));
                }

                //сгруппировать даты по месяцам
                var groupedDatesByMonthArr = allDatesInOneSpot.GroupBy(d => new
                    {
                        Month = d.Month,
                        Year = d.Year
                    })
                    .ToArray();
                // The first month cell is placed at column 15 through ss:Index so it sits above
                // the first date column. It spans as many columns as its month has dates in the
                // period. With the example above, January has 4 dates (MergeAcross 3) and February
                // has 3 (MergeAcross 2).
                Row12.Add(
                    new XElement(ss + "Cell",
                        new XAttribute(ss + "Index", 15),
                        new XAttribute(ss + "MergeAcross", (groupedDatesByMonthArr.First().Count() - 1)),
                        new XAttribute(ss + "StyleID", ExcelStyles.BorderThin_TextBold),
                        new XElement(ss + "Data", new XAttribute(ss + "Type", "String"))
                        {
                            Value = $@"{CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(groupedDatesByMonthArr.First().Key.Month)} {groupedDatesByMonthArr.First().Key.Year}г."
                        })
                );

                // Each following month continues directly after the previous one. The month name
                // comes from the current culture's date format.
                for (int i = 1; i < groupedDatesByMonthArr.Count(); i++)
                {
                    Row12.NextCell($@"{CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(groupedDatesByMonthArr[i].Key.Month)} {groupedDatesByMonthArr[i].Key.Year}г.",
                        mergeAcross: groupedDatesByMonthArr[i].Count() - 1, styleId: ExcelStyles.BorderThin_TextBold);
                }

                // One weekday header per date, each spanning Row13 and the empty row under it. The
                // style is picked per date by StyleManager.
                foreach (var d in allDatesInOneSpot)
                {
                    Row13.NextCell(d.ConvertDayOfWeek(), mergeDown: 1, styleId: StyleManager.GetWeekdayStyleForHeaderTop(d));
                }

                // The first day number needs an explicit ss:Index of 15, because the merged
                // headers above occupy columns 1–14. Later day numbers simply follow it.
                int j = 0;
                foreach (var date in allDatesInOneSpot)
                {
                    if (j == 0)
                    {
                        Row15.Add(
                            new XElement(
                                ss + "Cell",
                                new XAttribute(ss + "Index", 15),
                                new XAttribute(ss + "StyleID",
                                    StyleManager.GetWeekdayStyleForHeaderBottom(date)),
                                new XElement(
                                    ss + "Data", new XAttribute(ss + "Type", "Number"),
                                    $@"{date.Day}")));
                    }
                    else
                    {
                        Row15.NextCell(date.Day, styleId: StyleManager.GetWeekdayStyleForHeaderBottom(date));
                    }
                    ++j;
                }
                // The total header comes after the last date column and spans 2 columns and 3
                // rows.
                Row13.NextCell("Всего выходов", mergeAcross: 1, mergeDown: 2, styleId: ExcelStyles.TableHeader_Font_8);
                for (var i = 0; i < umodel.AdditionalColumns.Count; i++)
                {
                    var headerColumn = umodel.AdditionalColumns[i];
                    // Every additional column spans 3 columns except the last, which spans 4. For
                    // example, three columns give widths 3, 3 and 4. The same expression is used
                    // for the data rows and the totals row so that the three stay aligned.
                    Row13.NextCell(headerColumn.Title, mergeAcross: (i < umodel.AdditionalColumns.Count - 1 ? 2 : 3), mergeDown: 2,
                        styleId: ExcelStyles.TableHeader_Font_8);
                }

                // A 10-point spacer row separates the headers from the data rows.
                table.Add(new XElement(ss + "Row", new XAttribute(ss + "Height", 10)));

                //строки с данными
                var j1 = 0;
                foreach (var row in umodel.Rows)
                {
                    token.ThrowIfCancellationRequested();
                    // A row with no spots produces no sheet row.
                    if (!row.SpotCellInfos.Any()) { continue; }
                    var dataRow = new XElement(ss + "Row");
                    table.Add(dataRow);
                    dataRow.Add(new XElement(ss + "Cell"));
                    // Bonus rows use the yellow styles for time and position; other rows use the
                    // default left-column styles.
                    dataRow.NextCell(row.Time, mergeAcross: 2, styleId: row.IsBonus ? ExcelStyles.YellowColumn : ExcelStyles.LeftColumn_Default);
                    dataRow.NextCell(row.Position, mergeAcross: 9,
                        styleId: row.IsBonus ? ExcelStyles.YellowColumn_TextLeft : ExcelStyles.LeftColumn_Text_Left);
                    foreach (var date in allDatesInOneSpot)
                    {
                        var check_date = date;
                        // Collects the LiveNumbers of this row's spots on the given date, sorted
                        // ascending, for example [5, 2] becomes [2, 5].
                        var result = row.SpotCellInfos
                            .Where(sc => sc.Block.Date == check_date)
                            .Select(sc => sc.LiveNumber)
                            .OrderBy(sc => sc)
                            .ToList();
                        if (result.Count == 1)
                        {
                            // A single spot is written as a number. Several spots are written as
                            // text joined by ";", e.g. "2;5".
                            dataRow.NextCell(result.First(), TypeFormat.Number, styleId: StyleManager.GetWeekdayStyle(date, row.IsWeekend, row.IsBonus));
                        }
                        else if (result.Count > 1)
                        {
                            dataRow.NextCell(string.Join(";", result), styleId: StyleManager.GetWeekdayStyle(date, row.IsWeekend, row.IsBonus));
                        }
                        else
                        {
                            // A day without spots gets an empty cell whose style is chosen with
                            // the bonus flag forced to false.
                            dataRow.Add(
                                new XElement(ss + "Cell", new XAttribute(ss + "StyleID", StyleManager.GetWeekdayStyle(date, row.IsWeekend, false)))
                            );
                        }
                    }

                    // The total counts all of the row's spot entries, not just those that matched
                    // a date column. It spans 2 columns under the "Всего выходов" header.
                    dataRow.NextCell(row.SpotCellInfos.Count(), mergeAcross: 1, styleId: ExcelStyles.RightColumn_Default);
                    for (var i = 0; i < umodel.AdditionalColumns.Count; i++)
                    {
                        var headerColumn = umodel.AdditionalColumns[i];
                        dataRow.NextCell(headerColumn.ColumnCellValues[j1],
                            mergeAcross: (i < umodel.AdditionalColumns.Count - 1 ? 2 : 3),
                            styleId: headerColumn.IsPercentValue
                                ? ExcelStyles.PercentValue
                                : ExcelStyles.NumberValue);
                    }
                    ++j1;
                }

                table.Add(new XElement(ss + "Row", new XAttribute(ss + "Height", 10)));

                //строка Итоговая
                var rowSumm = new XElement(ss + "Row", new XAttribute(ss + "Height", 25));
                table.Add(rowSumm);
                rowSumm.Add(new XElement(ss + "Cell"));
                // "Итого" spans 13 columns (2–14), so the per-date totals line up with the date
                // columns that start at 15.
                rowSumm.NextCell("Итого", mergeAcross: 12, styleId: ExcelStyles.TableHeader_Default);
                var i1 = 0;
                foreach (var date in allDatesInOneSpot)
                {
                    // The per-date total counts rows that have at least one spot on that date, not
                    // spots. A cell showing "2;5" therefore adds 1. i1 accumulates these counts
                    // for the grand total cell.
                    var count = umodel.Rows.Count(rc => rc.SpotCellInfos.Any(b => b.Block.Date == @date));
                    rowSumm.NextCell(count, styleId: ExcelStyles.TableHeader_Default);
                    i1 += count;
                }
                rowSumm.NextCell(i1, mergeAcross: 1, styleId: ExcelStyles.TableHeader_Default);

                for (var i = 0; i < umodel.AdditionalColumns.Count; i++)
                {
                    var headerColumn = umodel.AdditionalColumns[i];
                    // A total is shown as a number only when it has a value of 0 or more. A null
                    // or negative total gives an empty header-styled cell with the same span.
                    if (headerColumn.Total >= 0 && headerColumn.Total.HasValue)
                    {
                        rowSumm.NextCell(headerColumn.Total, TypeFormat.Number, mergeAcross: (i < umodel.AdditionalColumns.Count - 1 ? 2 : 3),
                            styleId: ExcelStyles.FooterSumm);
                    }
                    else
                    {
                        rowSumm.NextCell("",
                            mergeAcross: (i < umodel.AdditionalColumns.Count - 1 ? 2 : 3),
                            styleId: ExcelStyles.TableHeader_Default);
                    }
                }

                //ПУСТЫЕ 3 СТРОКИ
                table.Add(new XElement(ss + "Row"));
                table.Add(new XElement(ss + "Row"));
                table.Add(new XElement(ss + "Row"));

                // booleanInt is the column width of the label cells in the bottom block and norm
                // is the column width of their value cells.
                int booleanInt = 12;
                int norm = 4;

                // Adds up the columns spanned by the totals row: one per cell plus its MergeAcross
                // value. With 30 dates and two additional columns whose cells carry MergeAcross
                // 12, 1, 2 and 3, this gives 1 + 13 + 30 + 2 + 3 + 4 = 53.
                int myInt = 0;
                foreach (XElement row in rowSumm.Elements(ss + "Cell"))
                {
                    myInt++;
                    XAttribute mergeAttr = row.Attribute(ss + "MergeAcross");
                    if (mergeAttr != null)
                    {
                        myInt += Convert.ToInt32(mergeAttr.Value);
                    }
                }

                // The placeholder cell goes at this column, and the 12-column label and 4-column
                // value follow it. They end exactly at column myInt, the right edge of the totals
                // row. In the example, 53 − 12 − 4 = 37: the placeholder is at 37, the label at
                // 38–49 and the value at 50–53.
                var previousCellCount = myInt - booleanInt - norm;
                // Each volume discount adds one label/value row, in the order of the Discounts
                // collection, with the value in percent style.
                foreach (VolumeDiscountInfo discountInfo in umodel.BottomTableInfo.Discounts)
                {
                    var rowPersent1 = new XElement(ss + "Row", new XAttribute(ss + "Height", 25));
                    table.Add(rowPersent1);
                    rowPersent1.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", previousCellCount)));
                    rowPersent1.NextCell(discountInfo.Title, mergeAcross: booleanInt - 1, styleId: ExcelStyles.BorderThin_TextLeft_Bold);
                    rowPersent1.NextCell(discountInfo.Value, mergeAcross: norm - 1, styleId: ExcelStyles.TotalPercentValue);
                }

                // The final discount row uses the yellow label style and the same column placement
                // as the discount rows.
                var rowPersentResult = new XElement(ss + "Row", new XAttribute(ss + "Height", 25));
                table.Add(rowPersentResult);
                rowPersentResult.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", previousCellCount)));
                rowPersentResult.NextCell("Итоговая скидка", mergeAcross: booleanInt - 1,
                    styleId: ExcelStyles.BorderThin_TextLeft_Bold_Yellow);
                rowPersentResult.NextCell(umodel.BottomTableInfo.FinalDiscount, mergeAcross: norm - 1,
                    styleId: ExcelStyles.TotalPercentValue);

                table.Add(new XElement(ss + "Row"));

                // The cost rows and the VAT rows use the same placeholder column, so the whole
                // bottom block stays right-aligned with the totals row.
                var rowSummaWithoutNds = new XElement(ss + "Row", new XAttribute(ss + "Height", 25));
                table.Add(rowSummaWithoutNds);
                rowSummaWithoutNds.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", previousCellCount)));

                rowSummaWithoutNds.NextCell("Стоимость без НДС, бел. руб.", mergeAcross: booleanInt - 1, styleId: ExcelStyles.BorderThin_TextLeft_Bold);
                rowSummaWithoutNds.NextCell(umodel.BottomTableInfo.TotalCostWoVat, mergeAcross: norm - 1, styleId: ExcelStyles.TotalNumberValue);

                //строка ставка НДС
                var rowPersent = new XElement(ss + "Row", new XAttribute(ss + "Height", 25));
                table.Add(rowPersent);
                rowPersent.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", previousCellCount)));
                rowPersent.NextCell(@"Ставка НДС, %",
                    mergeAcross: booleanInt - 1,
                    styleId: ExcelStyles.BorderThin_TextLeft_Bold);
                // The VAT rate uses the percent style; the amounts around it use the number style.
                rowPersent.NextCell(umodel.BottomTableInfo.VatRate, mergeAcross: norm - 1, styleId: ExcelStyles.TotalPercentValue);

                var rowSummaNds = new XElement(ss + "Row", new XAttribute(ss + "Height", 25));
                table.Add(rowSummaNds);
                rowSummaNds.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", previousCellCount)));

                rowSummaNds.NextCell(@"Сумма НДС, бел. руб.", mergeAcross: booleanInt - 1, styleId: ExcelStyles.BorderThin_TextLeft_Bold);
                rowSummaNds.NextCell(umodel.BottomTableInfo.VatPrice, mergeAcross: norm - 1, styleId: ExcelStyles.TotalNumberValue);

                var rowSummaWithNds = new XElement(ss + "Row", new XAttribute(ss + "Height", 25));
                table.Add(rowSummaWithNds);
                rowSummaWithNds.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", previousCellCount)));

                rowSummaWithNds.NextCell("Стоимость с НДС, бел. руб.", mergeAcross: booleanInt - 1,
                    styleId: ExcelStyles.BorderThin_TextLeft_Bold_Yellow);
                rowSummaWithNds.NextCell(umodel.BottomTableInfo.TotalCostWithVat, mergeAcross: norm - 1,
                    styleId: ExcelStyles.TotalNumberValue);

                //ПУСТЫЕ 3 СТРОКИ
                table.Add(new XElement(ss + "Row"));
                table.Add(new XElement(ss + "Row"));
                table.Add(new XElement(ss + "Row"));

                // The signature blocks start at column 4. The second block on the same row starts
                // 20 columns further, at column 24.
                var subscribeRow = 4;
                //ПОДПИСИ
                var subscribeRow1 = new XElement(ss + "Row");
                table.Add(subscribeRow1);
                // The empty cell at ss:Index 4 fixes the starting column; the text cell after it
                // falls in column 5.
                subscribeRow1.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", subscribeRow)));
                subscribeRow1.NextCell("Исполнитель:", 0, styleId: ExcelStyles.TextBold);
                subscribeRow1.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", (subscribeRow + 20))));
                subscribeRow1.NextCell("Рекламодатель:", 0, styleId: ExcelStyles.TextBold);

                var subscribeRow2 = new XElement(ss + "Row");
                table.Add(subscribeRow2);
                subscribeRow2.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", subscribeRow)));
                subscribeRow2.NextCell("Директор ООО \"Медиа Эфир\"", 0, styleId: ExcelStyles.TextBold);

                //ПУСТЫЕ 5 СТРОК
                table.Add(new XElement(ss + "Row"));
                table.Add(new XElement(ss + "Row"));
                table.Add(new XElement(ss + "Row"));
                table.Add(new XElement(ss + "Row"));
                table.Add(new XElement(ss + "Row"));

                var subscribeRow3 = new XElement(ss + "Row");
                table.Add(subscribeRow3);
                subscribeRow3.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", subscribeRow)));
                // The underline spans 10 columns and is followed by one extra empty cell. The same
                // pattern is repeated for the second signature at column 24.
                subscribeRow3.NextCell("_______________________________________________________", mergeAcross: 9);
                subscribeRow3.NextCell("");
                subscribeRow3.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", (subscribeRow + 20))));
                subscribeRow3.NextCell("_______________________________________________________", mergeAcross: 9);
                subscribeRow3.NextCell("");

                //ПУСТЫЕ ДВЕ СТРОКИ
                table.Add(new XElement(ss + "Row"));
                table.Add(new XElement(ss + "Row"));

                var subscribeRow4 = new XElement(ss + "Row");
                table.Add(subscribeRow4);
                subscribeRow4.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", subscribeRow)));
                // The approval lines below are in italics and occupy only the left signature
                // column.
                subscribeRow4.NextCell("Согласовано:", 0, styleId: ExcelStyles.TextItalic);

                var subscribeRow5 = new XElement(ss + "Row");
                table.Add(subscribeRow5);
                subscribeRow5.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", subscribeRow)));
                subscribeRow5.NextCell("Заместитель директора по финансам", 0, styleId: ExcelStyles.TextItalic);

                var subscribeRow6 = new XElement(ss + "Row");
                table.Add(subscribeRow6);
                subscribeRow6.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", subscribeRow)));
                subscribeRow6.NextCell("Бухгалтер", 0, styleId: ExcelStyles.TextItalic);
            }

            // Replaces the extension with "_tmp.xml": "plan.xlsx" becomes "plan_tmp.xml". The XML is
            // saved there first so Excel can convert it to the final path.
            var temp_reportSavePath =
                reportSavePath.Remove(reportSavePath.Length - Path.GetExtension(reportSavePath).Length) + "_tmp.xml";
            // Saved without Excel, as plain XML with the declaration and processing instruction
            // added above.
            document.Save(temp_reportSavePath);

            Microsoft.Office.Interop.Excel.Application application = null;
            Process process = null;
            try
            {
                // Creates a COM object from a fixed class id and casts it to the Excel Application
                // interface. The cast throws if the created object does not implement it.
                application = (Microsoft.Office.Interop.Excel.Application)
                    Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")))
                    ;

                // The Excel process is located right away so that it can be killed if any later
                // step fails.
                process = GetExcelProcess(application);

                // Only the file name is given; every optional Open argument is passed as
                // Missing.Value so Excel uses its defaults.
                Workbook wbook = application.Workbooks.Open(temp_reportSavePath, Missing.Value, Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value);

                // Worksheets can also contain other sheet types, so only real Worksheet objects
                // get the picture.
                foreach (var worksheetObject in wbook.Worksheets)
                {
                    if (worksheetObject is Worksheet worksheet)
                    {
                        // The picture is embedded rather than linked (LinkToFile false,
                        // SaveWithDocument true). It is placed 20 points from the left at the top
                        // of the sheet, 380 by 100 points.
                        worksheet.Shapes.AddPicture(Path.Combine(templateFolder, "logo.bmp"), Core.MsoTriState.msoFalse,
                            Core.MsoTriState.msoCTrue,
                            20, 0,
                            380, 100);
                    }
                }

                application.DisplayAlerts = false;
                // Saves in Open XML workbook format whatever extension reportSavePath has.
                // ReadOnlyRecommended and CreateBackup are off and the file is added to the
                // recently used list.
                wbook.SaveAs(reportSavePath, XlFileFormat.xlOpenXMLWorkbook, Missing.Value, Missing.Value, false, false,
                    XlSaveAsAccessMode.xlNoChange, XlSaveConflictResolution.xlUserResolution, true, Missing.Value,
                    Missing.Value, Missing.Value);

                // Alerts are turned off before saving and before the temporary file is deleted.
                // Excel is then shown with the saved workbook left open for the user.
                File.Delete(temp_reportSavePath);
                // On success Excel is left running and visible with the saved workbook open; only
                // the COM reference is released below.
                application.Visible = true;
            }
            catch (Exception ex)
            {
                process?.Kill();
                throw;
            }
            finally
            {
                if (application != null)
                {
                    // Releases this method's reference to the Excel Application object. It runs on
                    // both success and failure.
                    Marshal.ReleaseComObject(application);
                }

                // Called only to force a full garbage collection before returning; the returned
                // byte count is discarded.
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// The Win32 function returns the thread id and writes the id of the process that owns the
        /// window to lpdwProcessId.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);

        /// <summary>
        /// Maps Excel's main window handle (Hwnd) to its owning process. Process.GetProcessById
        /// throws ArgumentException if no process with that id is running.
        /// </summary>
        private Process GetExcelProcess(Microsoft.Office.Interop.Excel.Application excelApp)
        {
            int id;

            GetWindowThreadProcessId(excelApp.Hwnd, out id);

            return Process.GetProcessById(id);
        }

        #endregion
    }
}
