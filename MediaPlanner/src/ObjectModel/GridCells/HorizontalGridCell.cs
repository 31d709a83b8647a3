/*
 * A SourceGrid cell that draws one GridBlock of the horizontal schedule grid for the selected
 * media plan and current schedule. The constructor caches those from the editor, checks the
 * block's conflicts once and calls SetCell, which builds the text and tooltip and stores the block
 * in Tag. UpdateCellView then picks the background from the block's occupied and free seconds,
 * closed-day and failure state. It adds a red border for conflicts, an icon for the set of
 * placement methods of the block's spots, and a bold font when a spot is bonused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MediaPlanner;
using storm.controls.planningGrid;

using MediaPlanner.Forms;
namespace MediaPlanner.ObjectModel.GridCells
{
    /// <summary>
    /// Ячейка с горизонтальной разметкой схемы
    /// </summary>
    public class HorizontalGridCell : SourceGrid.Cells.Cell
    {
        /// <summary>
        /// May be null; SetCell then leaves the text empty and UpdateCellView uses the disabled
        /// color.
        /// </summary>
        GridBlock gridBlock = null;
        IAdvertisingScheduleEditor scheduleEditor = null;
        MediaPlan mediaPlan = null;
        /// <summary>
        /// Its Id selects which PositionAttribute of each spot is read. When it is null, -1 is
        /// used, and spots of MultiLocal plans are skipped.
        /// </summary>
        Schedule currentSchedule = null;
        GridBlockConflicts blockConflicts;
        MediaPlannerComponentSettings componentSettings;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="editor">Редактор расписания</param>
        /// <param name="block">Блок</param>
        public HorizontalGridCell(IAdvertisingScheduleEditor editor, GridBlock block)
        {
            this.scheduleEditor = editor;
            this.gridBlock = block;
            this.mediaPlan = scheduleEditor.GetSelectedMediaPlan();
            this.currentSchedule = scheduleEditor.GetCurrentSchedule();
            this.componentSettings = scheduleEditor.GetMediaPlannerControl().Settings;
            this.blockConflicts = new GridBlockConflicts(block);
            // Conflicts are computed once here, and UpdateCellView reads ConflictExists when
            // drawing.
            blockConflicts.CheckConflicts(scheduleEditor, false);
            SetCell();
        }
        
        /// <summary>
        /// Получить конфликты для ячейки
        /// </summary>
        /// <returns>Конфликты</returns>
        public GridBlockConflicts GetGridBlockConflicts()
        {
            return blockConflicts;
        }

        /// <summary>
        /// Содержит ли ячейка ролик
        /// </summary>
        /// <returns>Есть ли в блоке ролики</returns>
        public bool ContainsSpot()
        {
            // Reads Tag, which SetCell sets to the block. Every reference counts here, whatever
            // its version or media plan, unlike the Trailers text.
            GridBlock block = (GridBlock)Tag;
            if (block == null)
                return false;

            return !(block.Phonograms.Count == 0);
        }

        /// <summary>
        /// Настроить ячейку
        /// </summary>
        private void SetCell()
        {
            string cellText = "";
            AdvertisingGridView gridView = scheduleEditor.GetAdvertisingGridView();
            // Without a grid view the method returns before Tag, the tooltip and the view are set.
            if (gridView == null)
                return;
            BlockDuration duration = gridView.GetPhonogramsDuration(gridBlock);
            if (gridBlock != null)
            {
                switch (gridView.BlockOccupationType)
                {
                    case BlockOccupationType.Trailers:
                        if (mediaPlan != null && gridBlock.Phonograms.Count > 0)
                        {
                            List<string> phonograms = new List<string>();
                            foreach (ReferenceSet<Phonogram>.ReferenceItem ph in gridBlock.Phonograms)
                            {
                                // Trailers mode lists only spots of the selected plan with a
                                // non-zero version, by PlanIdentifier, joined with commas and no
                                // spaces.
                                if (ph.Version != 0 && ph.Value.MediaPlan == mediaPlan)
                                {
                                    phonograms.Add(ph.Value.PlanIdentifier);
                                }
                            }
                            cellText = string.Join(",", phonograms.ToArray());
                        }
                        break;
                    // Both seconds modes share one case, and the text is the occupied or the free
                    // figure from GetPhonogramsDuration.
                    case BlockOccupationType.OccupiedSeconds:
                    case BlockOccupationType.FreeSeconds:
                        if (gridView.BlockOccupationType == BlockOccupationType.OccupiedSeconds)
                        {
                            cellText = duration.occupation.ToString();
                        }
                        if (gridView.BlockOccupationType == BlockOccupationType.FreeSeconds)
                        {
                            cellText = duration.free.ToString();
                        }
                        break;
                }
            }

            this.Tag = gridBlock;

            // Tool tip
            SourceGrid.Cells.Controllers.ToolTipText toolTipController = new SourceGrid.Cells.Controllers.ToolTipText();
            toolTipController.IsBalloon = false;
            // The tooltip shows the same text as the cell.
            this.AddController(toolTipController);

            // Set Tool Tip for individual items
            this.ToolTipText = cellText;

            UpdateCellView(cellText, duration);
        }

        /// <summary>
        /// Обновить вид ячейки
        /// </summary>
        private void UpdateCellView(string cellText, BlockDuration duration)
        {
            SourceGrid.Cells.Views.MultiImages viewBase = new SourceGrid.Cells.Views.MultiImages();
            MediaPlannerControl control = scheduleEditor.GetMediaPlannerControl();
            if (control == null)
                return;
            AdvertisingGridView gridView = scheduleEditor.GetAdvertisingGridView();
            if (gridView == null)
                return;

            // This default is replaced by cellColor below, so an open block with nothing occupied
            // and free time left is drawn white.
            viewBase.BackColor = control.Settings.DefaultEmptyCellColor;
            viewBase.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            viewBase.ElementText.AnchorArea = new DevAge.Drawing.AnchorArea(DevAge.Drawing.ContentAlignment.MiddleCenter, false);

            System.Drawing.Color cellColor = System.Drawing.Color.White;
            // Later checks override earlier ones: free 0 beats partial, negative free beats full,
            // a closed day beats all three, and a missing or failed block beats everything.
            // Example: occupation 40 and free -10 give the overflow color unless the day is
            // closed.
            if (duration.occupation != 0)
            {
                cellColor = control.Settings.HGPartialCellColor;
            }
            if (duration.free == 0)
            {
                cellColor = control.Settings.HGFullCellColor;
            }
            if (duration.free < 0)
            {
                cellColor = control.Settings.HGOverflowCellColor;
            }
            if (gridView.IsDayClosed(gridBlock))
            {
                cellColor = control.Settings.ClosedDayCellColor;
            }
            if (gridBlock == null)
            {
                cellColor = control.Settings.DefaultDisabledCellColor;
            }
            else if (gridView.IsBlockFail(gridBlock))// провал
            {
                cellColor = System.Drawing.Color.Red;
            }
            viewBase.BackColor = cellColor;

            // A red one-pixel border marks a block whose conflicts were found by the constructor.
            if (blockConflicts.ConflictExists())
            {
                DevAge.Drawing.RectangleBorder border = new DevAge.Drawing.RectangleBorder(new DevAge.Drawing.BorderLine(System.Drawing.Color.Red, 1));
                viewBase.Border = border;
            }

            // Рисуем свое сообщение
            System.Drawing.Bitmap bmp = GetGroupPlacementImage();
            // When an icon exists it is anchored at the left, and the text gets a left anchor of
            // 5.
            if (bmp != null)
            {
                viewBase.SubImages.Add(new DevAge.Drawing.VisualElements.Image(bmp));
                viewBase.SubImages[viewBase.SubImages.Count - 1].AnchorArea = new DevAge.Drawing.AnchorArea(0, float.NaN, float.NaN, float.NaN, false, true);

                viewBase.ElementText.AnchorArea = new DevAge.Drawing.AnchorArea(5, float.NaN, float.NaN, float.NaN, false, true);
            }
           
            viewBase.ElementText.Value = cellText;
            // Bold marks a block holding at least one bonus spot for the current schedule.
            viewBase.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, IsElementBonused() ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);

            this.View = viewBase;
            this.Value = cellText;
        }

        /// <summary>
        /// Получить графическое отображение способа привязки высотного ролика
        /// </summary>
        /// <returns>Гриф. отоб.</returns>
        private System.Drawing.Bitmap GetGroupPlacementImage()
        {
            // Если нет ни одного ролика в блоке, то рассчитывать не надо
            List<TrailerPlacementMethod> methods = GetPlacementMethods();
            // No collected placement, as with a null block, means no icon.
            if (methods.Count == 0)
                return null;

            // Рисуем картинки
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.Unbound }))
                return Properties.Resources.D_0;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.FirstInBlock }))
                return Properties.Resources.D_1;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.FirstInBlock, TrailerPlacementMethod.SecondInBlock }))
                return Properties.Resources.D_2;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.FirstInBlock, TrailerPlacementMethod.SecondInBlock, TrailerPlacementMethod.ThirdInBlock }))
                return Properties.Resources.D_3;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.FirstInBlock, TrailerPlacementMethod.SecondInBlock, TrailerPlacementMethod.ThirdInBlock, TrailerPlacementMethod.LastInBlock }))
                return Properties.Resources.D_4;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.SecondInBlock }))
                return Properties.Resources.D_5;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.SecondInBlock, TrailerPlacementMethod.ThirdInBlock }))
                return Properties.Resources.D_6;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.SecondInBlock, TrailerPlacementMethod.ThirdInBlock, TrailerPlacementMethod.LastInBlock }))
                return Properties.Resources.D_7;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.ThirdInBlock }))
                return Properties.Resources.D_8;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.ThirdInBlock, TrailerPlacementMethod.LastInBlock }))
                return Properties.Resources.D_9;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.LastInBlock }))
                return Properties.Resources.D_10;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.FirstInBlock, TrailerPlacementMethod.ThirdInBlock, TrailerPlacementMethod.LastInBlock }))
                return Properties.Resources.D_11;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.FirstInBlock, TrailerPlacementMethod.LastInBlock }))
                return Properties.Resources.D_12;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.FirstInBlock, TrailerPlacementMethod.SecondInBlock, TrailerPlacementMethod.LastInBlock }))
                return Properties.Resources.D_13;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.SecondInBlock, TrailerPlacementMethod.LastInBlock }))
                return Properties.Resources.D_14;
            if (ContaintMethods(methods, new TrailerPlacementMethod[] { TrailerPlacementMethod.FirstInBlock, TrailerPlacementMethod.ThirdInBlock }))
                return Properties.Resources.D_15;

            return null;
        }
        
        /// <summary>
        /// Проверить, совпадает ли набор методов привязки со списком
        /// </summary>
        /// <param name="methods">Методы, в которых ищем</param>
        /// <param name="tryCmp">Методы, которые ищем</param>
        /// <returns>Содержит ли methods ровно методы из tryCmp</returns>
        private bool ContaintMethods(List<TrailerPlacementMethod> methods, TrailerPlacementMethod[] tryCmp)
        {
            // The lengths must be equal, so a superset does not match.
            if (methods.Count != tryCmp.Length)
                return false;
            // Counts are equal and methods holds no duplicates, so containing every tryCmp item
            // means the two sets are equal.
            for (int i = 0; i < tryCmp.Length; i++)
            {
                if (!methods.Contains(tryCmp[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Получить методы привязки
        /// </summary>
        /// <returns>Методы привязки роликов блока</returns>
        private List<TrailerPlacementMethod> GetPlacementMethods()
        {
            List<TrailerPlacementMethod> methods = new List<TrailerPlacementMethod>();
            // Without a current schedule, the id -1 is used for the spot lookups.
            Int32 scheduleId = currentSchedule != null ? currentSchedule.Id : -1;

            if (gridBlock == null)
                return methods;

            for (int j = 0; j < gridBlock.Phonograms.Count; j++)
            {
                ReferenceSet<Phonogram>.ReferenceItem spot = gridBlock.Phonograms[j];
                if (spot == null)
                    continue;
                // Проверим, находимся ли мы в режиме "По всем планам и листам"
                if (scheduleId == -1 && spot.Value != null && spot.Value.MediaPlan != null && spot.Value.MediaPlan.PlanType == MediaPlanType.MultiLocal)
                    continue;

                // In the -1 mode, spots of MultiLocal plans are left out. Each placement is
                // collected once, and only values at or after Unbound in the enum's order count.
                if (spot[scheduleId].Placement >= TrailerPlacementMethod.Unbound && !methods.Contains(spot[scheduleId].Placement))
                    methods.Add(spot[scheduleId].Placement);
            }

            // Unbound перетирается имеющимися методами
            if (methods.Count > 1 && methods.Contains(TrailerPlacementMethod.Unbound))
                methods.Remove(TrailerPlacementMethod.Unbound);
            // Unbound was dropped above when other methods exist, so the Unbound icon appears only
            // when it is the block's sole method.
            return methods;
        }
        
        /// <summary>
        /// Есть ли бонусные ролики
        /// </summary>
        /// <returns>Есть ли в блоке бонусный ролик</returns>
        private bool IsElementBonused()
        {
            Int32 scheduleId = currentSchedule != null ? currentSchedule.Id : -1;
            if (gridBlock == null)
                return false;
            // Applies the same MultiLocal exclusion as GetPlacementMethods. A null Bonus counts as
            // not bonused, and the first true Bonus ends the search.
            ReferenceSet<Phonogram>.ReferenceItem bonusedSpot = gridBlock.Phonograms.FindReference(spot =>
            {
                if (scheduleId == -1 && spot.Value != null && spot.Value.MediaPlan != null && spot.Value.MediaPlan.PlanType == MediaPlanType.MultiLocal)
                    return false;
                return spot[scheduleId].Bonus.HasValue && spot[scheduleId].Bonus.Value;
            });
            return bonusedSpot != null;
        }
    }
}
