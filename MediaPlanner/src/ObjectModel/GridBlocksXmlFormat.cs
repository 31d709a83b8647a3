/*
 * Serializes planning-grid blocks into an XML tree of CopyArea, MediaPlan, Column, Row, Spot and
 * Attribs/schedule elements, and replays such a tree onto a grid starting at an active cell. A
 * writer instance is built with a media plan id. GridBlocksToXml is then called once per copied
 * cell, and each call adds one Row under the Column whose index matches the cell; GetFormatResult
 * hands the document out. A reader instance wraps a received XmlDocument, and XmlToGridBlocks
 * checks that its MediaPlan id matches the target plan before placing rows. For each row it asks
 * CanAppendSpotsToGrid and then AppendSpotsToGrid, where SetSpotAttrs turns schedule elements back
 * into PositionAttribute values on new spot references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using storm.controls.planningGrid;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Формат передачи данных о блоках из грида в эксель
    /// </summary>
    public class GridBlocksXmlFormat
    {
        /// <summary>
        /// Set only by the id constructor. GridBlocksToXml appends columns under it, and
        /// GetColumnByIndex returns null while it is unset.
        /// </summary>
        private XmlElement MediaPlanElem;       // Ссылка на элемент, который хранит информацию о конкретном медиаплане
        private XmlDocument XmlBlocksFormat = new XmlDocument();    // Выходной формат структуры данных
        /// <summary>
        /// Element names by position: 0 CopyArea, 1 MediaPlan, 2 Column, 3 Row, 4 Spot, 5 Attribs.
        /// The writer and the XPath queries index this array by position, so reordering it changes
        /// the paths written and read.
        /// </summary>
        private string[] Elements = { "CopyArea", "MediaPlan", "Column", "Row", "Spot", "Attribs" };    // Constants that work with Excel names

        /// <summary>
        /// Создаем новый XML-формат
        /// </summary>
        /// <param name="mediaPlanId">Id медиаплана</param>
        public GridBlocksXmlFormat(Int32 mediaPlanId)
        {
            // Add Copy Area
            XmlElement copyarea = XmlBlocksFormat.CreateElement(Elements[0]);
            // CopyArea is the document root, and the reading methods find the plan through the
            // XPath //CopyArea/MediaPlan.
            XmlBlocksFormat.AppendChild(copyarea);

            // Add Media Plan
            MediaPlanElem = XmlBlocksFormat.CreateElement(Elements[1]);
            // Both XmlToGridBlocks overloads read this id back and do nothing unless it equals the
            // target media plan's Id.
            MediaPlanElem.Attributes.Append(CreateAttribute("id", mediaPlanId.ToString()));
            copyarea.AppendChild(MediaPlanElem);
        }

        /// <summary>
        /// Wraps an existing document for reading: XmlToGridBlocks and IsContainsSpots query it by
        /// XPath, and MediaPlanElem is left unset.
        /// </summary>
        public GridBlocksXmlFormat(XmlDocument xmlBlocks)
        {
            XmlBlocksFormat = xmlBlocks;
        }

        /// <summary>
        /// Конвертируем гридовский блок в формат Xml
        /// </summary>
        /// <param name="block">Блок</param>
        public void GridBlocksToXml(GridBlock block, CellLocationTwice cell, MediaPlan mediaPlan, Int32 version)
        {
            // A null block adds nothing, not even an empty Row.
            if (block == null)
                return;

            // Cells from the same real column share one Column element. Its index attribute is
            // compared as text, so column 7 matches index="7".
            XmlElement elemColumn = GetColumnByIndex(MediaPlanElem, "index", cell.realLocation.Column);
            if (elemColumn == null)
            {
                // A new Column is not attached yet; the AppendChild at the end of the method
                // attaches it.
                elemColumn = XmlBlocksFormat.CreateElement(Elements[2]);
                elemColumn.Attributes.Append(CreateAttribute("index", cell.realLocation.Column.ToString()));
            }

            // Для блока всегда создаем по одной строке
            XmlElement elemRow = XmlBlocksFormat.CreateElement(Elements[3]);
            // The Row keeps the real grid row so the MediaGridView reader can rebuild vertical
            // gaps between copied rows.
            elemRow.Attributes.Append(CreateAttribute("index", cell.realLocation.Row.ToString()));

            foreach (ReferenceSet<Phonogram>.ReferenceItem spot in block.Phonograms)
            {
                if (spot != null)
                {
                    Phonogram phonogram = spot.Value;
                    // Only references of the requested version that belong to the requested media
                    // plan are written. A block shared by several plans contributes only this
                    // plan's spots, and the Row stays empty if none qualify.
                    if (phonogram == null || spot.Version != version || phonogram.MediaPlan != mediaPlan)
                        continue;

                    XmlElement elemSpot = XmlBlocksFormat.CreateElement(Elements[4]);
                    elemSpot.Attributes.Append(CreateAttribute("PlanNum", phonogram.PlanNumber.ToString()));
                    elemSpot.Attributes.Append(CreateAttribute("DbId", phonogram.DDB_ID.ToString()));
                    // The reader compares this value with the grid's current version
                    // (MediaGridView path) or with 1 (AdvertisingGridView path).
                    elemSpot.Attributes.Append(CreateAttribute("version", spot.Version.ToString()));

                    // Дополнительные параметры (расписания, аттрибуты по расписанию)
                    XmlElement elemAttribs = XmlBlocksFormat.CreateElement(Elements[5]);
                    // One schedule element is written per schedule id in the reference's
                    // Parameters, each holding that schedule's PositionAttribute.
                    foreach (Int32 scheduleId in spot.Parameters)
                    {
                        PositionAttribute attribute = spot[scheduleId];
                        XmlElement elemSchedule = XmlBlocksFormat.CreateElement("schedule");
                        // Id and PositionId are written as -1, so SetSpotAttrs restores a
                        // PositionAttribute with both set to -1, not the source's values.
                        elemSchedule.Attributes.Append(CreateAttribute("Id", "-1"));
                        elemSchedule.Attributes.Append(CreateAttribute("PositionId", "-1"));
                        elemSchedule.Attributes.Append(CreateAttribute("ScheduleId", attribute.ScheduleId.ToString()));
                        elemSchedule.Attributes.Append(CreateAttribute("Bonus", attribute.Bonus.ToString()));
                        // Placement is stored as the enum's integer value and cast back in
                        // SetSpotAttrs.
                        elemSchedule.Attributes.Append(CreateAttribute("Placement", ((Int32)attribute.Placement).ToString()));
                        // Null dates and flags become empty strings, which SetSpotAttrs treats as
                        // absent. The date text uses the current culture's format both when
                        // written and when read back.
                        elemSchedule.Attributes.Append(CreateAttribute("ReleaseDate", attribute.ReleaseDate.HasValue ? attribute.ReleaseDate.ToString() : ""));
                        elemSchedule.Attributes.Append(CreateAttribute("Released", attribute.Released.HasValue ? attribute.Released.ToString() : ""));
                        elemAttribs.AppendChild(elemSchedule);
                    }
                    elemSpot.AppendChild(elemAttribs);

                    elemRow.AppendChild(elemSpot);
                }
            }
            elemColumn.AppendChild(elemRow);

            // AppendChild on an already attached Column moves it to the last position, because an
            // XML node has only one place in the tree; a new Column is attached here for the first
            // time.
            MediaPlanElem.AppendChild(elemColumn);
        }

        /// <summary>
        /// Конвертируем гридовский блок в формат Xml
        /// </summary>
        /// <param name="gridView">Гридовское представление</param>
        /// <param name="cell">Ячейка</param>
        public void GridBlocksToXml(MediaGridView gridView, CellLocationTwice cell)
        {
            // The block is fetched at the mapping location, while the XML indices written are
            // those of the real location.
            GridBlock block = gridView.GetBlock(cell.mappingLocation.Column, cell.mappingLocation.Row);
            // Only spots of the view's media plan and its current version are written.
            GridBlocksToXml(block, cell, gridView.MediaPlan, gridView.CurrentVersion);
        }

        /// <summary>
        /// Конвертируем Xml в гридовский формат
        /// </summary>
        public void XmlToGridBlocks(AdvertisingGridView gridView, MediaPlan mediaPlan, List<Phonogram> spots, CellLocation activeCell, AppendType appendType)
        {
            // Returns without changes when the document has no CopyArea/MediaPlan or was built for
            // a different media plan.
            XmlNode copyArea = XmlBlocksFormat.SelectSingleNode(string.Format("//{0}/{1}", Elements[0], Elements[1]));
            if (copyArea == null)
                return;

            Int32 identifier = Convert.ToInt32(GetAttributeValue(copyArea, "id"));
            if (mediaPlan.Id != identifier)
                return;

            // This overload ignores the index attributes: columns and rows are laid out one after
            // another from the active cell. Example: at row 3, column 2, two Columns with two Rows
            // each fill (3,2), (4,2), (3,3) and (4,3).
            int cellRow = activeCell.Row;
            int cellColumn = activeCell.Column;
            // Колонки
            foreach (XmlNode column in copyArea.ChildNodes)
            {
                if (column == null)
                    continue;
                // Columns past the grid's right edge are dropped; rows past the bottom are dropped
                // for that column only.
                if (cellColumn >= gridView.ColumnsCount)
                    break;

                // Строки
                foreach (XmlNode row in column.ChildNodes)
                {
                    if (row == null)
                        continue;
                    if (cellRow >= gridView.RowsCount)
                        break;

                    GridBlock block = gridView.GetBlock(cellColumn, cellRow);
                    if (block == null)
                        continue;

                    // Spots are added only when every spot in the row passes CanAppendSpotsToGrid.
                    // Otherwise the block is left untouched, in Rewrite mode as well.
                    if (CanAppendSpotsToGrid(gridView, cellRow, cellColumn, row))
                    {
                        // Спроектируем медиапланы на грид
                        if (appendType == AppendType.Rewrite)
                        {
                            // Rewrite first removes every spot of this media plan from the block,
                            // whatever its version, and leaves other plans' spots in place.
                            List<ReferenceSet<Phonogram>.ReferenceItem> removingSpots = new List<ReferenceSet<Phonogram>.ReferenceItem>();
                            foreach (ReferenceSet<Phonogram>.ReferenceItem spot in block.Phonograms)
                            {
                                if (spot.Value.MediaPlan == mediaPlan)
                                    removingSpots.Add(spot);
                            }
                            gridView.RemoveSpots(block, removingSpots);
                        }
                        AppendSpotsToGrid(gridView, mediaPlan, spots, block, row);
                    }

                    cellRow++;
                }

                cellColumn++;
                // Each new column starts again at the active row.
                cellRow = activeCell.Row;
            }
        }

        /// <summary>
        /// Конвертируем Xml в гридовский формат
        /// </summary>
        public void XmlToGridBlocks(MediaGridView gridView, CellLocation activeCell, AppendType appendType)
        {
            XmlNode copyArea = XmlBlocksFormat.SelectSingleNode(string.Format("//{0}/{1}", Elements[0], Elements[1]));
            if (copyArea == null)
                return;

            Int32 identifier = Convert.ToInt32(GetAttributeValue(copyArea, "id"));
            if (gridView.MediaPlan.Id != identifier)
                return;

            int cellRow = activeCell.Row;
            int cellColumn = activeCell.Column;
            // The grid is widened before anything is placed. Example: active column 5, four Column
            // elements and 7 grid columns give countColumns 9, so the period end moves 2 days
            // later.
            int countColumns = cellColumn + copyArea.ChildNodes.Count; // Надо проверить сколько колонок нам нужно для вставки
            if (countColumns > gridView.ColumnsCount) // Нам надо больше колонок чем есть сейчас
            {
                DateTime end = gridView.End.AddDays(countColumns - gridView.ColumnsCount);
                gridView.SetPeriod(gridView.Begin, end, false);
            }

            // lastX is the previous Column's index and lastY is reset per column. offsetX holds
            // the first Row index seen in the whole document and is never reset, so every row is
            // placed relative to that first row.
            int lastX = -1, lastY = -1, offsetX = -1;
            // Batch mode wraps all additions and is closed before RefreshAll redraws the grid.
            gridView.BeginBatchModifications();
            for (int i = 0; i < copyArea.ChildNodes.Count; ++i)// Колонки
            {
                XmlNode column = copyArea.ChildNodes[i];
                if (column == null)
                    continue;

                // Надо найти, сколько колонок мы пропускаем
                Int32 newX = Convert.ToInt32(column.Attributes["index"].Value);
                // The gap between this Column's index and the previous one is kept in visible
                // columns. Example: indices 3 then 5 give a gap of 2, so cellColumn steps past two
                // visible columns, with hidden ones not counted.
                Int32 offsetShiftRow = lastX != -1 ? newX - lastX : 0;
                lastX = newX;

                // Пропустим колонки, если нам надо
                while (offsetShiftRow > 0 && cellColumn < gridView.ColumnsCount)
                {
                    if (!gridView.IsVisible(cellRow, cellColumn))
                        ++cellColumn;
                    else
                    {
                        ++cellColumn;
                        --offsetShiftRow;
                    }
                }
                // This lands on a visible column; visibility is tested at cellRow, which is the
                // active row at this point.
                while (!gridView.IsVisible(cellRow, cellColumn) && cellColumn < gridView.ColumnsCount)
                    ++cellColumn;

                // Running off the right edge ends the whole paste, not just this column.
                if (cellColumn >= gridView.ColumnsCount)
                    break;

                for (int j = 0; j < column.ChildNodes.Count; j++)// Строки
                {
                    XmlNode row = column.ChildNodes[j];
                    if (row == null)
                        continue;

                    // Надо найти, сколько строк мы пропускаем
                    newX = Convert.ToInt32(row.Attributes["index"].Value);
                    Int32 offsetShiftColumn = lastY != -1 ? newX - lastY : 0;
                    // Once offsetX is set, it replaces the lastY-based value, so the offset is
                    // this Row's index minus the document's first Row index; the first row overall
                    // gets 0. Example, with no hidden rows: first row index 10 and active row 2;
                    // index 12 moves two rows down to row 4, and index 8 moves two rows up to row
                    // 0.
                    offsetShiftColumn = offsetX != -1 ? newX - offsetX : offsetShiftColumn;
                    lastY = newX;
                    offsetX = offsetX == -1 ? newX : offsetX;

                    // A negative offset walks upward, so hidden rows are skipped in the direction
                    // of travel.
                    bool isIncriment = offsetShiftColumn >= 0;

                    // Пропустим строки, если нам надо
                    while (offsetShiftColumn != 0 && cellRow >= 0 && cellRow < gridView.RowsCount)
                    {
                        if (!gridView.IsVisible(cellRow, cellColumn))
                            cellRow = isIncriment ? cellRow + 1 : cellRow - 1;
                        else
                        {
                            cellRow = isIncriment ? cellRow + 1 : cellRow - 1;
                            offsetShiftColumn = isIncriment ? offsetShiftColumn - 1 : offsetShiftColumn + 1;
                        }
                    }
                    // Hidden rows are passed in the same direction so the spots land on a visible
                    // row.
                    while (!gridView.IsVisible(cellRow, cellColumn) && cellRow >= 0 && cellRow < gridView.RowsCount)
                        cellRow = isIncriment ? cellRow + 1: cellRow - 1;

                    // A row below the bottom edge ends this column only.
                    if (cellRow >= gridView.RowsCount)
                        break;

                    // Spots are added only when the view allows additions and every spot in the
                    // row passes CanAppendSpotsToGrid.
                    if (gridView.AllowAdd && CanAppendSpotsToGrid(gridView, cellRow, cellColumn, row))
                    {
                        // Спроектируем медиапланы на грид
                        if (appendType == AppendType.Rewrite)
                            gridView.RemoveTrailers(cellRow, cellColumn);
                        AppendSpotsToGrid(gridView, cellRow, cellColumn, row);
                    }

                    // Each row is positioned from the active row, not from the previous row.
                    cellRow = activeCell.Row;
                }
                lastY = -1;

                cellRow = activeCell.Row;
            }
            gridView.EndBatchModifications();
            gridView.RefreshAll();
        }

        /// <summary>
        /// Добавить роликов по массиву в грид
        /// </summary>
        /// <param name="gridView">Гридовское представление</param>
        /// <param name="mediaPlan">Медиаплан</param>
        /// <param name="spots">Список медиаплана</param>
        /// <param name="block">Блок</param>
        /// <param name="row">XML ряд</param>
        private void AppendSpotsToGrid(AdvertisingGridView gridView, MediaPlan mediaPlan, List<Phonogram> spots, GridBlock block, XmlNode row)
        {
            if (block == null)
                return;

            // Собираем ролики
            foreach (XmlNode spot in row.ChildNodes)
            {
                // GetAttributeValue returns an empty string for a missing PlanNum, and
                // Convert.ToInt16 throws a FormatException on it.
                Int16 phonogramPlanNum = Convert.ToInt16(GetAttributeValue(spot, "PlanNum"));// Ищем ролик в блоке
                ReferenceSet<Phonogram>.ReferenceItem blockSpot = block.Phonograms.FindReference(ph => ph.Value.MediaPlan == mediaPlan && ph.Value.PlanNumber == phonogramPlanNum);
                int toInsertSpotVersion = 0;

                // A missing or unparsable version is treated as 0.
                try
                {
                    // Если ролик берется из версии выше нуля, то только если это не сверка
                    toInsertSpotVersion = Convert.ToInt32(GetAttributeValue(spot, "version"));
                }
                catch { }
                
                // Раскиданные объекты
                if (toInsertSpotVersion == 1)
                {
                    // Не имеет смысла вставлять объекты, которые есть в блоке
                    if (mediaPlan.Status < MediaPlanStatus.Reserved || toInsertSpotVersion != 0)
                    {
                        // Only spots whose version is 1 reach here. The phonogram is looked up by
                        // plan number in the supplied list, and a plan number not in the list is
                        // skipped.
                        Phonogram ph = spots.Find(phon => phon.PlanNumber == phonogramPlanNum);
                        if (ph != null)
                        {
                            // The new reference takes the block's id and day offset and a fresh
                            // number from GetNewNumber, not the PlanNum from the XML.
                            blockSpot = new ReferenceSet<Phonogram>.ReferenceItem(ph, block.Id, block.DayOffset, block.Phonograms.GetNewNumber());
                            SetSpotAttrs(spot, blockSpot, toInsertSpotVersion);// Ставим параметры ролику
                            block.Phonograms.Add(blockSpot);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Можно ли добавить ролики в блок грида
        /// </summary>
        /// <param name="gridView">Гридовское представление</param>
        /// <param name="rowIndex">Строка</param>
        /// <param name="columnIndex">Колонка</param>
        /// <param name="row">XML ряд</param>
        private bool CanAppendSpotsToGrid(IGridView gridView, Int32 rowIndex, Int32 columnIndex, XmlNode row)
        {
            // Блок, в который все добавляем
            GridBlock gridBlock = gridView.GetBlock(columnIndex, rowIndex);
            // No block at this cell means nothing can be pasted there.
            if (gridBlock == null)
                return false;

            // Закрытый день
            if (gridView.IsDayClosed(gridBlock))
            {
                // An alert is sent for each closed-day block the paste reaches, and that row is
                // refused.
                gridView.MediaGrid.Component.SendAlert(string.Format(Properties.Resources.AlertAddingBlockIsClosed));
                return false;
            }

            // Собираем ролики
            foreach (XmlNode spot in row.ChildNodes)
            {
                Int16 phonogramPlanNum = Convert.ToInt16(GetAttributeValue(spot, "PlanNum"));
                // Spots whose plan number the view does not know are ignored and do not refuse the
                // row.
                Phonogram phonogram = gridView.GetPhonogram(phonogramPlanNum);
                if (phonogram == null)
                    continue;

                int spotVersion = 0;
                try
                {
                    spotVersion = Convert.ToInt32(GetAttributeValue(spot, "version"));
                }
                catch { }
                // A trial reference, numbered with the plan number and never added to the block,
                // carries the XML attributes so CanAddSpot can judge the spot as it would be
                // inserted.
                ReferenceSet<Phonogram>.ReferenceItem spotBlock = new ReferenceSet<Phonogram>.ReferenceItem(phonogram, gridBlock.Id, gridBlock.DayOffset, phonogramPlanNum);
                SetSpotAttrs(spot, spotBlock, spotVersion);// Ставим параметры ролику
                // One refused spot refuses the whole row, and a row with no spots is accepted.
                if (!gridView.CanAddSpot(gridBlock, spotBlock))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Добавляем ролики в гридовский блок
        /// </summary>
        private void AppendSpotsToGrid(MediaGridView gridView, Int32 rowIndex, Int32 columnIndex, XmlNode row)
        {
            // Блок, в который все добавляем
            GridBlock block = gridView.GetBlock(columnIndex, rowIndex);
            // Nothing is added when the cell has no block.
            if (block == null)
                return;

            // Собираем ролики
            foreach (XmlNode spot in row.ChildNodes)
            {
                short phonogramPlanNum = Convert.ToInt16(GetAttributeValue(spot, "PlanNum"));
                // Ищем ролик в блоке
                ReferenceSet<Phonogram>.ReferenceItem blockSpot = block.Phonograms.FindReference(ph => ph.Value.MediaPlan == gridView.MediaPlan && ph.Value.PlanNumber == phonogramPlanNum);
                int toInsertSpotVersion = 0;

                try
                {
                    // Если ролик берется из версии выше нуля, то только если это не сверка с эфиром
                    toInsertSpotVersion = Convert.ToInt32(GetAttributeValue(spot, "version"));
                }
                catch { }
                // Only spots copied from the version the grid currently shows are inserted; a
                // version 2 spot is ignored while the grid shows version 1.
                if (gridView.CurrentVersion == toInsertSpotVersion)
                {
                    // Раскиданные объекты
                    // Не имеет смысла вставлять объекты, которые есть в блоке
                    if (gridView.MediaPlan.Status < MediaPlanStatus.Reserved || toInsertSpotVersion != 0)
                    {
                        // Version 0 spots are added only while the plan's status is below
                        // Reserved, and spots of any other version are always added.
                        Phonogram ph = gridView.MediaPlanEditor.GetPhonogram(phonogramPlanNum);
                        if (ph != null)
                        {
                            // A fresh number from GetNewNumber is used, not the copied PlanNum.
                            blockSpot = new ReferenceSet<Phonogram>.ReferenceItem(ph, block.Id, block.DayOffset, block.Phonograms.GetNewNumber());
                            SetSpotAttrs(spot, blockSpot, toInsertSpotVersion);// Ставим параметры ролику
                            block.Phonograms.Add(blockSpot);
                        }
                    }
                }
            }
            // The block is handed back to the view even when no spot was added.
            gridView.AddBlock(rowIndex, columnIndex, block);
        }
        
        /// <summary>
        /// Привязать аттрибуты к медиаплану
        /// </summary>
        /// <param name="spot">Ролик</param>
        /// <param name="phonogramRef">Ссылка на ролик в блоке</param>
        /// <param name="spotVersion">Версия объекта</param>
        private void SetSpotAttrs(XmlNode spot, ReferenceSet<Phonogram>.ReferenceItem phonogramRef, Int32 spotVersion)
        {
            // Аттрибуты по расписаниям
            XmlNode attribs = spot.ChildNodes[0];
            // The first child of a Spot is taken as its Attribs element, and each schedule under
            // it becomes one PositionAttribute keyed by ScheduleId.
            foreach (XmlNode schedule in attribs.ChildNodes)
            {
                // Обходим расписания
                Int32 scheduleId = Convert.ToInt32(GetAttributeValue(schedule, "ScheduleId"));
                PositionAttribute posAttr = new PositionAttribute();
                posAttr.Id = Convert.ToInt32(GetAttributeValue(schedule, "Id"));
                posAttr.PositionId = Convert.ToInt32(GetAttributeValue(schedule, "PositionId"));
                posAttr.ScheduleId = Convert.ToInt32(GetAttributeValue(schedule, "ScheduleId"));
                // Bonus is parsed from the text that bool's ToString wrote, such as True or False.
                posAttr.Bonus = Convert.ToBoolean(GetAttributeValue(schedule, "Bonus"));
                posAttr.Placement = (TrailerPlacementMethod)Convert.ToInt32(GetAttributeValue(schedule, "Placement"));
                string releasedDate = GetAttributeValue(schedule, "ReleaseDate");
                string released = GetAttributeValue(schedule, "Released");
                // An empty ReleaseDate or Released leaves that nullable field unset.
                if (!string.IsNullOrEmpty(releasedDate))
                    posAttr.ReleaseDate = Convert.ToDateTime(releasedDate);
                if (!string.IsNullOrEmpty(released))
                    posAttr.Released = Convert.ToBoolean(released);
                // Version is assigned inside the loop, so a Spot whose Attribs has no schedule
                // keeps the version the reference was created with.
                phonogramRef.Version = spotVersion;
                phonogramRef.AddParam(scheduleId, posAttr);
            }
        }

        /// <summary>
        /// Получить всю информацию, взятую от Excel
        /// </summary>
        /// <returns>Формат XML</returns>
        public XmlDocument GetFormatResult()
        {
            // Returns the live document, so later GridBlocksToXml calls show up in it.
            return XmlBlocksFormat;
        }

        /// <summary>
        /// Получить блок для колонки с данным индексом
        /// </summary>
        /// <param name="elem">Контейнер, в котом ищем</param>
        /// <param name="attrName">Имя аттрибута</param>
        /// <param name="index">Значение</param>
        /// <returns>Элемент колонки</returns>
        private XmlElement GetColumnByIndex(XmlElement elem, string attrName, int index)
        {
            // Searches only the direct children of elem and returns the first whose attribute text
            // equals index. Returns null when none matches or when MediaPlanElem is unset.
            if (MediaPlanElem == null)
                return null;
            foreach (XmlNode node in elem.ChildNodes)
            {
                if (node != null && node.Attributes.Count > 0)
                {
                    XmlAttribute attr = node.Attributes[attrName];
                    if (attr != null && attr.Value == index.ToString())
                    {
                        return (XmlElement)node;
                    }
                }
            }
            return null;
        }

        private XmlAttribute CreateAttribute(string attrName, string value)
        {
            // The attribute must be created by XmlBlocksFormat itself, because XmlDocument refuses
            // to attach nodes owned by another document.
            XmlAttribute attr = XmlBlocksFormat.CreateAttribute(attrName);
            attr.Value = value;
            return attr;
        }

        /// <summary>
        /// Метод получения значения аттрибута
        /// </summary>
        /// <param name="node">Узел, в котором осуществлять поиск</param>
        /// <param name="attrName">Имя аттрибута</param>
        /// <returns>Значение аттрибута</returns>
        private string GetAttributeValue(XmlNode node, string attrName)
        {
            // A missing attribute, or a node without attributes, yields an empty string instead of
            // an exception. Numeric callers then fail in Convert unless they catch it, as the
            // version reads do.
            string attrValue = "";
            try
            {
                attrValue = node.Attributes[attrName].Value;
            }
            catch
            {
            }
            return attrValue;
        }

        /// <summary>
        /// Получить метод привязки роликов
        /// </summary>
        /// <param name="objectName">Имя метода</param>
        /// <returns>Метод привязки</returns>
        private TrailerPlacementMethod GetPlacement(string objectName)
        {
            // Maps a placement name to the enum; any other text, null included, gives ClockBound.
            switch (objectName)
            {
                case "ClockBound":
                    return TrailerPlacementMethod.ClockBound;
                case "Unbound":
                    return TrailerPlacementMethod.Unbound;
                case "FirstInBlock":
                    return TrailerPlacementMethod.FirstInBlock;
                case "SecondInBlock":
                    return TrailerPlacementMethod.SecondInBlock;
                case "ThirdInBlock":
                    return TrailerPlacementMethod.ThirdInBlock;
                case "LastInBlock":
                    return TrailerPlacementMethod.LastInBlock;
                default:
                    return TrailerPlacementMethod.ClockBound;
            }
        }

        /// <summary>
        /// Есть ли в буфере что-то в ячейках, отличных от блоков
        /// </summary>
        /// <returns>Есть ли в буфере что-то в ячейках, отличных от блоков</returns>
        public bool IsContainsSpots()
        {
            // Only the first Row in document order is checked; the result is true when that Row
            // has any inner content, such as a Spot element.
            XmlNode node = XmlBlocksFormat.SelectSingleNode(string.Format("//{0}/{1}/{2}/{3}", Elements[0], Elements[1], Elements[2], Elements[3]));
            if (node == null)
                return false;
            else
                return !string.IsNullOrEmpty(node.InnerXml);
        }

        /// <summary>
        /// Типы установки медиаплана
        /// </summary>
        public enum AppendType
        {
            /// <summary>
            /// With Rewrite, the AdvertisingGridView path removes this plan's spots and the
            /// MediaGridView path calls RemoveTrailers before adding; Append keeps what the block
            /// already holds.
            /// </summary>
            Append, // Добавление
            Rewrite // Затирание
        }
    }
}
