/*
 * Builds and reads SpreadsheetML workbooks through LINQ to XML. The writing helpers append Cell
 * elements to a Row and Row elements to a Table, always in the parent's namespace so new nodes
 * match the document. The lookup helpers walk from the Workbook into its first Worksheet and first
 * Table, then find rows and cells by a 1-based position that honours Index jumps and MergeAcross
 * spans. A named range's R1C1 reference can be resolved to a cell and its StyleID read. A missing
 * row, cell, style or named range yields null, while calling a helper on the wrong element kind
 * raises ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using MediaPlanner.ObjectModel;
using ReportService.Interfaces;

namespace EltaLix
{
    public static class XDocumentExtension
    {
        #region public methods

        /// <summary>
        /// NaN becomes an empty String cell; otherwise the text "NaN" would be written into a typed
        /// data cell.
        /// </summary>
        public static void NextCell(this XElement xelement, double value, TypeFormat typeFormat = TypeFormat.String,
            int mergeAcross = 0, int mergeDown = 0, string styleId = null)
        {
            object textToAdd = value;

            if (double.IsNaN(value))
            {
                textToAdd = string.Empty;
                typeFormat = TypeFormat.String;
            }

            NextCell(xelement, textToAdd, typeFormat, mergeAcross, mergeDown, styleId);
        }

        public static void NextCell(this XElement xelement, object text, TypeFormat typeFormat = TypeFormat.String,
            int mergeAcross = 0, int mergeDown = 0, string styleId = null)
        {
            if (xelement.Name.LocalName != "Row")
                throw new ArgumentException($"Нельзя добавить элемент Cell в {xelement.Name.LocalName}");

            // New elements take the row's namespace; an element created from a bare name would
            // fall into no namespace and not be read as a SpreadsheetML cell.
            XNamespace ns = xelement.Name.Namespace;

            var newcell = new XElement(ns + "Cell");

            // Merge attributes are written only for positive spans, so zero or a negative value
            // leaves the cell unmerged.
            if (mergeAcross > 0)
                newcell.Add(new XAttribute(ns + "MergeAcross", mergeAcross));

            if (mergeDown > 0)
                newcell.Add(new XAttribute(ns + "MergeDown", mergeDown));

            if (!string.IsNullOrEmpty(styleId))
                newcell.Add(new XAttribute(ns + "StyleID", styleId));

            var newdata = new XElement(ns + "Data");

            // The Type attribute is always written; for formats other than String the enum
            // member's name becomes the type text Excel reads.
            if (typeFormat != TypeFormat.String)
                newdata.Add(new XAttribute(ns + "Type", typeFormat.ToString()));
            else
                newdata.Add(new XAttribute(ns + "Type", "String"));

            // Invariant culture keeps a dot as the decimal separator on any machine locale, so
            // 1234.5 is written as "1234.5" and never "1234,5".
            newdata.Value = $"{(Convert.ToString(text, CultureInfo.InvariantCulture))}";

            newcell.Add(newdata);

            xelement.Add(newcell);
        }

        /// <summary>
        /// Adds rowOffset empty rows, then one row holding colOffset empty cells followed by a
        /// single String cell; with rowOffset 2 and colOffset 3, the text lands in the fourth cell
        /// of the third new row. The text is formatted by string interpolation with the current
        /// culture, unlike NextCell.
        /// </summary>
        public static void SetRow(this XElement xelement, object text, int rowOffset = 0, int colOffset = 0,
            string styleId = null)
        {
            if (xelement.Name.LocalName != "Table")
                throw new ArgumentException($"Нельзя добавить элемент Row в {xelement.Name.LocalName}");

            for (int icol = 0; icol < rowOffset; icol++)
            {
                xelement.Add(new XElement(xelement.Name.Namespace + "Row"));
            }

            XElement newcell = new XElement(xelement.Name.Namespace + "Row");
            XElement cell = new XElement(xelement.Name.Namespace + "Cell");
            if (!string.IsNullOrEmpty(styleId))
                cell.Add(new XAttribute(xelement.Name.Namespace + "StyleID", styleId));

            XElement data = new XElement(xelement.Name.Namespace + "Data",
                new XAttribute(xelement.Name.Namespace + "Type", "String"));
            data.Value = $"{text}";

            cell.Add(data);

            for (int icol = 0; icol < colOffset; icol++)
            {
                newcell.Add(new XElement(xelement.Name.Namespace + "Cell"));
            }

            newcell.Add(cell);

            xelement.Add(newcell);
        }

        public static XElement FindRowByIndex(this XElement xelement, int rowIndex)
        {
            if (xelement.Name.LocalName != "Workbook")
                throw new ArgumentException(
                    $"Неправильно выбран элемент {xelement.Name.LocalName} для поиска Row. Для поиска выберите элемент Workbook");

            // Only the first Worksheet and its first Table are searched; if either is absent,
            // First throws instead of returning null.
            IEnumerable<XElement> rows = xelement.Elements()
                .First(el => el.Name.LocalName == "Worksheet")
                .Elements()
                .First(el => el.Name.LocalName == "Table")
                .Elements()
                .Where(el => el.Name.LocalName == "Row");

            XElement row = rows.FindElementByIndex(rowIndex);

            return row;
        }

        public static XElement FindCellByIndex(this XElement xelement, int rowIndex, int colIndex)
        {
            XElement row = xelement.FindRowByIndex(rowIndex);

            if (row != null)
            {
                // Cell positions inside the row are counted by the same Index and MergeAcross
                // rules as rows.
                IEnumerable<XElement> cells = row.Elements().Where(el => el.Name.LocalName == "Cell");

                XElement cell = cells.FindElementByIndex(colIndex);

                return cell;
            }

            return null;
        }

        public static string FindCellStyleByIndex(this XElement xelement, int rowIndex, int colIndex)
        {
            XElement cell = xelement.FindCellByIndex(rowIndex, colIndex);

            if (cell == null)
                return null;

            string id = cell.GetStyle();
            return id;
        }

        public static string FindCellStyleByNamedRange(this XElement xelement, string namedRange)
        {
            XElement cell = xelement.FindCellByNamedRange(namedRange);

            if (cell == null)
                return null;

            string id = cell.GetStyle();

            return id;
        }

        public static XElement FindCellByNamedRange(this XElement xelement, string namedRange)
        {
            // Looks up the Names element under the Workbook, then the NamedRange whose Name
            // matches, then its RefersTo value; the null-conditional chain turns any missing step
            // into null.
            string refersTo = xelement.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "Names")
                ?.Elements()
                .Where(el => el.Name.LocalName == "NamedRange")
                .FirstOrDefault(el => el.Attributes().Any(attr => attr.Name.LocalName == "Name" && attr.Value == namedRange))
                ?.Attributes()
                .FirstOrDefault(attr => attr.Name.LocalName == "RefersTo")
                ?.Value;

            if (refersTo == null)
                return null;

            // Parses a single-cell R1C1 reference. For "=Sheet1!R5C3", removing everything up to
            // the "!", the C part and the letter R leaves "5" for the row. Removing the prefix,
            // the R part and the letter C leaves "3" for the column.
            int rowIndex = Convert.ToInt32(Regex.Replace(refersTo, ".+!|C[0-9]+|R", ""));
            int colIndex = Convert.ToInt32(Regex.Replace(refersTo, ".+!|R[0-9]+|C", ""));

            XElement cell = xelement.FindCellByIndex(rowIndex, colIndex);

            return cell;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Walks the elements with a 1-based position counter. An element without Index takes the
        /// next position, and one with Index jumps to that value. MergeAcross then pushes the
        /// counter past the merged span. For cells A, B with Index 4 and MergeAcross 2, then C: A
        /// is 1, B is 4, the counter moves to 6, and C is 7. Asking for 5 therefore returns null
        /// even though B covers it.
        /// </summary>
        private static XElement FindElementByIndex(this IEnumerable<XElement> xelements, int index)
        {
            XElement foundElement = null;
            int lastIndex = 0;

            foreach (XElement el in xelements)
            {
                XAttribute indexAttribute = el.Attributes().FirstOrDefault(x => x.Name.LocalName == "Index");

                if (indexAttribute == null)
                    lastIndex++;
                else
                    lastIndex = Convert.ToInt32(indexAttribute.Value);

                // The loop does not stop at a match, so the whole sequence is scanned and a later
                // element that lands on the same position replaces an earlier one.
                if (lastIndex == index)
                    foundElement = el;

                XAttribute mergeAcrossAttribute = el.Attributes().FirstOrDefault(x => x.Name.LocalName == "MergeAcross");

                if (mergeAcrossAttribute != null)
                    lastIndex += Convert.ToInt32(mergeAcrossAttribute.Value);
            }

            return foundElement;
        }

        /// <summary>
        /// Matches StyleID by local name only, so any namespace prefix is accepted; returns null
        /// when the cell has no style.
        /// </summary>
        private static string GetStyle(this XElement xelement)
        {
            var styleIdAttr = xelement.Attributes().FirstOrDefault(attr => attr.Name.LocalName == "StyleID");

            if (styleIdAttr != null)
            {
                string styleId = styleIdAttr.Value;
                return styleId;
            }

            return null;
        }

        #endregion
    }
}
