/*
 * Copies grid cells to the clipboard as XML text and pastes them back, by way of
 * GridBlocksXmlFormat. Copying builds one format object keyed by the media plan id, adds each cell
 * in turn, then replaces the clipboard contents with the resulting XML. Pasting and the spot check
 * read the clipboard text and parse it with external resolving turned off. On empty or malformed
 * text they return without change, or report false, before handing the document to the format
 * object. CellLocationTwice pairs a cell's real location with its mapped location for the copy
 * step.
 */
using storm.controls.planningGrid;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace MediaPlanner.ObjectModel
{
    public class CellLocationTwice
    {
        /// <summary>
        /// The field initializers create fresh locations, but the only constructor replaces both
        /// with the arguments, which may be null.
        /// </summary>
        public CellLocation realLocation = new CellLocation();
        public CellLocation mappingLocation = new CellLocation();

        public CellLocationTwice(CellLocation realLoc, CellLocation mapLoc)
        {
            realLocation = realLoc;
            mappingLocation = mapLoc;
        }
    }

    /// <summary>
    /// Класс для работы с блоками.
    /// </summary>
    public class GridBlocksBuffer
    {
        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        private GridBlocksBuffer()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Скопировать ячейки в буффер.
        /// </summary>
        /// <param name="gridView">Грид.</param>
        /// <param name="cells">Набор ячеек</param>
        public static void CopyCells(MediaGridView gridView, IEnumerable<CellLocationTwice> cells)
        {
            // The plan id is recorded once for the whole copy, so every cell is written under the
            // same plan.
            var xmlFormat = new GridBlocksXmlFormat(gridView.MediaPlan.Id);

            // Cells are added in the order the sequence yields them.
            foreach (var cell in cells)
                xmlFormat.GridBlocksToXml(gridView, cell);

            // Clipboard calls must run on a single-threaded apartment thread, as with any WinForms
            // Clipboard use.
            Clipboard.Clear();
            Clipboard.SetText(xmlFormat.GetFormatResult().InnerXml);
        }

        public static void CopyCells(GridBlock block, MediaPlan mediaPlan, IEnumerable<CellLocationTwice> cells, int version)
        {
            // This overload writes the one given block for every cell, together with the plan and
            // the version, instead of reading blocks from a view.
            var xmlFormat = new GridBlocksXmlFormat(mediaPlan.Id);

            foreach (var cell in cells)
                xmlFormat.GridBlocksToXml(block, cell, mediaPlan, version);

            Clipboard.Clear();
            Clipboard.SetText(xmlFormat.GetFormatResult().InnerXml);
        }

        /// <summary>
        /// Вставить ячейки в грид.
        /// </summary>
        /// <param name="gridView">Грид.</param>
        /// <param name="activeCell">Активная ячейка.</param>
        /// <param name="appendType">Тип вставки ячейки.</param>
        public static void PasteCells(MediaGridView gridView, CellLocation activeCell, GridBlocksXmlFormat.AppendType appendType)
        {
            // No try block wraps this read, unlike IsContainsSpots, so a failure to access the
            // clipboard reaches the caller.
            var bufferData = Clipboard.GetText();
            if (string.IsNullOrEmpty(bufferData))
                return;

            XmlDocument xmlDocument = new XmlDocument();
            // A null resolver stops the parser from fetching external entities or DTDs named in
            // the clipboard text.
            xmlDocument.XmlResolver = null;
            try
            {
                // Text that is not well-formed XML ends the paste silently and leaves the grid
                // untouched.
                xmlDocument.LoadXml(bufferData);
            }
            catch (XmlException) { return; }

            var xmlFormat = new GridBlocksXmlFormat(xmlDocument);
            xmlFormat.XmlToGridBlocks(gridView, activeCell, appendType);
        }
        
        /// <summary>
        /// Вставить ячейки в грид.
        /// </summary>
        /// <param name="gridView">Грид.</param>
        /// <param name="spots">Список сюжетов.</param>
        /// <param name="activeCell">Активная ячейка.</param>
        /// <param name="appendType">Тип вставки ячейки.</param>
        public static void PasteCells(AdvertisingGridView gridView, MediaPlan mediaPlan, List<Phonogram> spots, 
            CellLocation activeCell, GridBlocksXmlFormat.AppendType appendType)
        {
            // This overload also passes the plan and the spot list through to the format object
            // for the advertising grid.
            var bufferData = Clipboard.GetText();
            if (string.IsNullOrEmpty(bufferData))
                return;

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            try
            {
                xmlDocument.LoadXml(bufferData);
            }
            catch (XmlException) { return; }

            var xmlFormat = new GridBlocksXmlFormat(xmlDocument);
            xmlFormat.XmlToGridBlocks(gridView, mediaPlan, spots, activeCell, appendType);
        }

        /// <summary>
        /// Определяет хранит ли буффер данные соответствующие сюжетам.
        /// </summary>
        /// <returns>True, если хранит, false - в противном случае.</returns>
        public static bool IsContainsSpots()
        {
            string bufferData = string.Empty;

            // Any exception while reading the clipboard is treated as "no spots".
            try
            {
                bufferData = Clipboard.GetText();
            }
            catch (System.Exception) { return false; }

            if (string.IsNullOrEmpty(bufferData))
                return false;

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            try
            {
                // Malformed XML also gives false, so a clipboard holding ordinary text never
                // reports spots.
                xmlDocument.LoadXml(bufferData);
            }
            catch (XmlException) { return false; }

            var xmlFormat = new GridBlocksXmlFormat(xmlDocument);
            // Whether the parsed document holds spots is decided by the format object.
            return xmlFormat.IsContainsSpots();
        }
        #endregion
    }
}
