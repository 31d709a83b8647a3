/*
 * Draws and edits a step tariff as a row of adjacent bars on a chart. Each bar's left and right
 * edges are the MinDuration and MaxDuration of a StepTariffingItem in seconds along the x axis,
 * and its height is the item's Ratio. Initialize sorts the items and builds one BarCtrl per item,
 * and OnPaint draws the axes through CoordinateSystem before anchoring every bar to the current
 * baseline. Dragging a bar's right edge moves the border it shares with its right neighbour, the
 * mouse wheel changes the zoom held in Scales, and the context menu adds, edits or removes items.
 * After these changes UpdateBarCtrlItems realigns shared borders, and each menu action also runs
 * CheckStepsSize, which rebuilds the chain from zero and lengthens bars shorter than RangeOffset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner.StepTariffingGrid
{
	/// <summary>
	/// RectList holds the bars in order of increasing duration, and the edit methods keep each
	/// bar's MaxDuration equal to the next bar's MinDuration. Neighbours are found by list index,
	/// so any insertion has to keep that order.
	/// </summary>
	public class StepScale : Control
	{

		#region Scales
		/// <summary>
		/// Holds the horizontal zoom as static state, so every StepScale shares it. ZoomScaleX is
		/// pixels per second for the bars, and PixelsPerStepX is pixels per axis tick of
		/// BaseScaleXStep seconds. ZoomBarItems keeps PixelsPerStepX equal to ZoomScaleX times
		/// BaseScaleXStep so that ticks and bars agree.
		/// </summary>
		class Scales
		{
			private static int _stepX;
			private static int _zoomScaleX;

			//!масштаб для одного деления на оси асцисс
			public static int PixelsPerStepX
			{
				get
				{
					// A zero field means the value was never set, so the first read yields 5 * 5 =
					// 25 pixels per 5-second tick, which matches the default zoom of 5 pixels per
					// second.
					if (_stepX == 0)
						_stepX = BaseScaleXStep * BaseScaleXStep;
					return _stepX;
				}
				set
				{
					// Values below 1 are silently ignored, so the tick spacing can never become
					// zero or negative.
					if (value < 1)
						return;					
					_stepX = value;
				}
			}

			//!масштабирование по оси Ox (0 - scale step=base step)
			public static int ZoomScaleX
			{
				get
				{
					if (_zoomScaleX == 0)
						_zoomScaleX = BaseScaleXStep;
					return _zoomScaleX;
				}
				set
				{
					// Ignoring values below 1 stops the wheel from zooming out past 1 pixel per
					// second: at 1, adding -1 gives 0, and that value is dropped.
					if (value < 1)
						return;
					_zoomScaleX = value;
				}
			}

			//!шаг масштаба по оси Ox
			public static int BaseScaleXStep
			{
				get
				{
					return 5; //sec
				}
			}

			//!шаг масштаба по оси Oy
			public static int GetStepY()
			{
				// Fifty pixels per Y tick. CoordinateSystem labels each tick as half a ratio unit,
				// which matches BarCtrl drawing a ratio of 1 as 100 pixels.
				return 50; //min ratio
			}
		}
		#endregion

		#region CoordinateSystem
		/// <summary>
		/// Draws the axes and tick labels. Offset is the margin from the left and bottom edges to
		/// the origin, and from the right edge to the end of the X axis. The bars are placed using
		/// the same Offset, so they sit on this origin.
		/// </summary>
		class CoordinateSystem
		{
			private Pen LinePen = null;
			private Font TextFont = null;
			private Font ChartTitleFont = null;
			private Brush TextBrush = null;
			private Point CoordOffset;
			
			//!constructor
			public CoordinateSystem()
			{
                LinePen = new Pen(Color.Brown, 2);
                CoordOffset = new Point(40, 60);
				TextFont = new Font("Times New Roman", 7);
                ChartTitleFont = new Font("Times New Roman", 10, FontStyle.Bold);
				TextBrush = new SolidBrush(Color.Black);
			}

			//!offset
			public Point Offset
			{
				get
				{
					return CoordOffset;
				}
				set
				{
					CoordOffset = value;
				}
			}

			//!draw
			public void Draw( Graphics graph, System.Drawing.Size ctrlSize)
			{
                // The Y axis runs from 20 pixels above the top margin down to the origin; the X
                // axis runs from the origin to the right margin.
                graph.DrawLine(LinePen, CoordOffset.X, 
                    CoordOffset.Y - 20, CoordOffset.X, ctrlSize.Height - CoordOffset.Y);
                graph.DrawLine(LinePen, CoordOffset.X, 
                    ctrlSize.Height - CoordOffset.Y, ctrlSize.Width - CoordOffset.X, ctrlSize.Height - CoordOffset.Y);

                // The title is centred horizontally and placed Offset.Y / 2.5 pixels above the
                // bottom edge, inside the bottom margin.
                SizeF titleSize = graph.MeasureString(Resources.Str_CoordXSeconds, ChartTitleFont);
                graph.DrawString(Resources.Str_CoordXSeconds, ChartTitleFont, TextBrush, ctrlSize.Width / 2 - titleSize.Width / 2, ctrlSize.Height - CoordOffset.Y / 2.5f);

                //draw time value after 5sec
                int scaleStepX = Scales.BaseScaleXStep;
                int pixelsPerStepX = Scales.PixelsPerStepX;
                int stepX = scaleStepX;

                //Scales
                float mainScalesRelation = (float)pixelsPerStepX / (float)stepX;

                // The relation is the current zoom in pixels per second. At 20 px/s or more the
                // axis switches to one-second ticks spaced by that relation; at 2 px/s or less it
                // switches to 20-second ticks four times as wide. Example: zoom 20 gives 100 / 5 =
                // 20, so ticks every 20 pixels labelled 1, 2, 3; zoom 1 gives 5 / 5 = 1, so ticks
                // every 20 pixels labelled 20, 40, 60.
                if (mainScalesRelation >= 20)
                {
                    pixelsPerStepX = (int)mainScalesRelation;
                    stepX = scaleStepX = 1;
                }
                else if (mainScalesRelation <= 2)
                {
                    pixelsPerStepX = pixelsPerStepX * 4;
                    stepX = scaleStepX = Scales.BaseScaleXStep * 4;
                }

                //main scale X
                for (int x = CoordOffset.X + pixelsPerStepX; x < ctrlSize.Width - CoordOffset.X; )
                {
                    // Each tick is a 4-pixel mark across the axis, labelled with its seconds
                    // value; the first tick is one step after zero.
                    graph.DrawLine(LinePen,
                        new Point(x, ctrlSize.Height - CoordOffset.Y - 2),
                        new Point(x, ctrlSize.Height - CoordOffset.Y + 2));
                    graph.DrawString(
                        stepX.ToString(), TextFont, TextBrush,
                        x - 5, ctrlSize.Height - CoordOffset.Y + 10);
                    stepX += scaleStepX;
                    x += pixelsPerStepX;
                }

                //main scale Y
                int scaleStepY = Scales.GetStepY();
                int pixelsPerStepY = scaleStepY;
                for (int y = ctrlSize.Height - CoordOffset.Y - scaleStepY; y > CoordOffset.Y; )
                {
                    graph.DrawLine(LinePen,
                        new Point(CoordOffset.X - 2, y),
                        new Point(CoordOffset.X + 2, y));
                    // The integer division is exact because pixelsPerStepY is always a multiple of
                    // 50. The labels therefore run 0.5, 1, 1.5 and so on, half a ratio unit per 50
                    // pixels.
                    double stepY = pixelsPerStepY / scaleStepY / 2.0;
                    graph.DrawString(
                        stepY.ToString(), TextFont, TextBrush,
                        CoordOffset.X - 20, y - 5);
                    pixelsPerStepY += scaleStepY;
                    y -= scaleStepY;
                }
			}
		}
		#endregion

		#region BarCtrl
		/// <summary>
		/// Pairs one StepTariffingItem with the rectangle and colours used to draw it. The
		/// rectangle is a cache that ItemToBar must refresh whenever the item's durations, its
		/// ratio or the zoom change.
		/// </summary>
		class BarCtrl
		{
			//!the control's rectangle
			private Rectangle CurrentRect = new Rectangle();
			//!the control's area color
			private Pen CurrentPen;
			private Brush CurrentBrush;
			//!the control's item
			private StepTariffingItem TariffItem;

			//!constructor
			public BarCtrl()
			{ }

			//!constructor
			public BarCtrl(StepTariffingItem tariffing_item)
			{
				TariffingItem = tariffing_item;
			}

			//!constructor
			public BarCtrl(int x, int y, int width, int height, System.Drawing.Color color)
			{
				SetBar(x, y, width, height, color);
			}

			//!control's area
			public Rectangle Rect
			{
				get
				{
					return CurrentRect;
				}
			}

			//!control's area color (pen)
			public Pen CtrlPen
			{
				get
				{
					return CurrentPen;
				}
			}
			//!control's area color (brush)
			public Brush CtrlBrush
			{
				get
				{
					return CurrentBrush;
				}
			}

			//!set control's item
			public StepTariffingItem TariffingItem
			{
				get { return TariffItem; }
				set { TariffItem = value; }
			}

			//!sets control's area
			public void SetBar(int x, int y, int width, int height, System.Drawing.Color color)
			{
				CurrentRect = new Rectangle(x, y, width, height);
				SetColor(color);
			}

			//!set control's area color
			public void SetColor(Color color)
			{
				// The previous brush and pen are disposed before replacement, so each recolour by
				// UpdateBarCtrlItems releases the old GDI objects. The pen is built from the same
				// brush, so the outline matches the fill.
				if (CurrentBrush != null)
					CurrentBrush.Dispose();
				if (CurrentPen != null)
					CurrentPen.Dispose();
				CurrentBrush = new SolidBrush(color);
				CurrentPen = new Pen(CurrentBrush);
			}

			/// <summary>
			/// TariffItem must be set first. x is MinDuration times the zoom plus the origin, width
			/// is the duration span times the zoom, and height is Ratio times 100. Example:
			/// MinDuration 10, MaxDuration 30, Ratio 0.8, zoom 5, offset (40, 60) and control
			/// height 400 give X 90, width 100, height 80 and Y 400 - 60 - 80 = 260. A MaxDuration
			/// of short.MaxValue yields a width far past the control, which OnPaint clamps.
			/// </summary>
			public void ItemToBar(Point offset, Size ctrlSize)
			{
				StepTariffingItem item = TariffItem;
				decimal x = item.MinDuration * Scales.ZoomScaleX + offset.X;
				decimal width = (item.MaxDuration - item.MinDuration) * Scales.ZoomScaleX;
				decimal height = item.Ratio * 100;
				int y = ctrlSize.Height - offset.Y - (int)height;

				CurrentRect.X = (int)Math.Round(x);
				CurrentRect.Y = y;
				CurrentRect.Width = (int)Math.Round(width);
				CurrentRect.Height = (int)Math.Round(height);
			}
		}	
		#endregion

		#region private data
		private CoordinateSystem CoordSystem = new CoordinateSystem();
		/// <summary>
		/// Neighbours are found by index in this list, so insertions must keep bars in increasing
		/// MinDuration order.
		/// </summary>
		private List<BarCtrl> RectList = new List<BarCtrl>();
		/// <summary>
		/// The last mouse position seen by OnMouseMove. Drag deltas, hit tests and the context menu
		/// position all read it.
		/// </summary>
		private Point MousePos = new Point(0, 0);
		/// <summary>
		/// Copied into each item created by AddBlock.
		/// </summary>
		private int TariffScaleId;
		/// <summary>
		/// The smallest allowed bar length in seconds. Dragging, the edit form limits and
		/// CheckStepsSize all enforce it.
		/// </summary>
		private int RangeOffset = 1;
		#endregion

		//!constructor
		public StepScale()
		{
			InitializeComponent();

			// User painting with double buffering lets bars be repainted on every mouse move
			// during a drag without flicker.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			Resize += new System.EventHandler(StepScale_Resize);
		}

		#region Members
		/// <summary>
		/// Rebuilds the bars from scratch. The caller's list is itself sorted in place by
		/// MinDuration. Bars alternate between alpha 85 and 45 so that neighbouring steps stay
		/// distinguishable, the same pattern UpdateBarCtrlItems reapplies after edits.
		/// </summary>
		public void Initialize(int tariffScaleId, List<StepTariffingItem> StepTariffingList)
		{
			TariffScaleId = tariffScaleId;
			RectList.Clear();
			StepTariffingList.Sort( new StepTariffingItemComparer(StepTariffingItemComparer.SortType.byMinDuration) );
			bool changeColor = false;
			foreach ( StepTariffingItem item in StepTariffingList )
			{
				BarCtrl bar = CreateNewBar(item);
				bar.SetColor(
                    changeColor ?
                    Color.FromArgb(45, Color.Green) :
                    Color.FromArgb(85, Color.Green));
				RectList.Add(bar);
				changeColor = !changeColor;
			}
		}
		
		//get all StepTariffingItems
		public List<StepTariffingItem> GetStepTariffingItems()
		{
			// Returns the same item objects the bars hold, in bar order, so their durations and
			// ratios reflect every edit made in the control.
			List<StepTariffingItem> list = new List<StepTariffingItem>();
			foreach (BarCtrl bar in RectList)
				list.Add(bar.TariffingItem);
			return list;
		}
		#endregion

		#region internal
        //!creates a new block
        private BarCtrl CreateNewBar(StepTariffingItem item)
        {            
            BarCtrl newBar = new BarCtrl(item);
            // The rectangle is computed against the control size at creation; OnPaint re-anchors Y
            // if the size changes later.
            newBar.ItemToBar(CoordSystem.Offset, this.Size);
            return newBar;
        }

		private void RedrawView()
		{
			// Invalidate only queues a repaint; OnPaint does the drawing.
			Invalidate();
		}
		#endregion

        #region events

        protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics graph = pe.Graphics;
			CoordSystem.Draw(graph, this.Size);
			foreach ( BarCtrl bar in RectList )
			{
				Rectangle barRect = bar.Rect;
				// Y is recomputed from the current height rather than read from the cache, because
				// the cached rectangle may have been built for a different size.
				barRect.Y = this.Size.Height - CoordSystem.Offset.Y - barRect.Height;
				int width = this.Size.Width - barRect.X - CoordSystem.Offset.X;
				// A width of zero or less, or one running past the right margin (such as the last
				// bar ending at short.MaxValue), is cut so the bar ends at the end of the X axis.
				if ( barRect.Width <= 0 || barRect.Width > width )
					barRect.Width = width;
				graph.DrawRectangle(bar.CtrlPen, barRect);
				//draw grid selected item
				Brush brush = null;
				// The selected bar gets a hatched fill instead of its own brush; its outline still
				// uses its own pen.
				if (SelectedBar != null && SelectedBar == bar)
					brush = new HatchBrush(HatchStyle.DarkUpwardDiagonal, Color.FromArgb(25, Color.Red), Color.YellowGreen);
				else
					brush = bar.CtrlBrush;									
				graph.FillRectangle(brush, barRect);
			}
			// The cursor is re-evaluated against MousePos after every repaint.
			Cursor.Current = GetCursor();
			base.OnPaint(pe);
		}

		//set mouse cursor
		private Cursor GetCursor()
		{
			foreach (BarCtrl bar in RectList)
			{
				Rectangle rect = bar.Rect;
				rect.Y = this.Size.Height - CoordSystem.Offset.Y - rect.Height;
				if (rect.Width <= 0)
					rect.Width = this.Size.Width - rect.X - CoordSystem.Offset.X;
				Rectangle splitterArea = GetSplitterArea(rect);
				if (splitterArea.Contains(MousePos))
					return Cursors.VSplit;
			}
			return Cursors.Default;
		}

		//get splitter rectangle
		private Rectangle GetSplitterArea( Rectangle rect )
		{
			// Example: a bar at X 90 with width 100 gets a splitter from X 187 to 193, so its
			// border can be grabbed up to 3 pixels on either side.
			return new Rectangle( rect.X + rect.Width - 3, rect.Y, 6, rect.Height );
		}

		//get selected area
		private BarCtrl GetSelectedBar()
		{
			// Returns the first bar containing MousePos, or null. A bar with no positive width is
			// treated as reaching the full control width.
			foreach (BarCtrl bar in RectList)
			{
				Rectangle rect = bar.Rect;
				rect.Y = this.Size.Height - CoordSystem.Offset.Y - rect.Height;
				if (rect.Width <= 0)
					rect.Width = this.Size.Width;
				if (rect.Contains(MousePos))
					return bar;
			}
			return null;
		}

		//change width of the selected rectangle
		private void ChangeHRectanglesSize(int delta)
		{
			// The pixel delta is turned into seconds by dividing by the zoom, so at zoom 5 a
			// 10-pixel move adds 2 seconds to MaxDuration. Durations become fractional during a
			// drag and are rounded only when UpdateBarCtrlItems runs on mouse up.
			for (int i = 0; i != RectList.Count; ++i )
			{	
				BarCtrl bar = RectList[i];
				BarCtrl rightBar = (i < RectList.Count - 1) ? RectList[i + 1] : null;
				// Only bars with a positive cached width can be dragged.
				if (bar.Rect.Width > 0)
				{
					Rectangle barRect = bar.Rect;
					barRect.Y = this.Size.Height - CoordSystem.Offset.Y - barRect.Height;
					Rectangle splitterArea = GetSplitterArea(barRect);
					if (splitterArea.Contains(MousePos))
					{
						bar.TariffingItem.MaxDuration += (decimal)delta / Scales.ZoomScaleX;
						// A bar may not shrink below RangeOffset seconds. MaxDuration is pinned to
						// MinDuration + 1 as a short, and the right neighbour follows. Example:
						// MinDuration 10 and a drag that would give 10.4 set MaxDuration back to
						// 11.
						if (bar.TariffingItem.MinDuration + RangeOffset > bar.TariffingItem.MaxDuration)
						{
							bar.TariffingItem.MaxDuration = Convert.ToInt16(bar.TariffingItem.MinDuration + RangeOffset);
                            bar.ItemToBar(CoordSystem.Offset, this.Size);
							if (rightBar != null)
							{
								rightBar.TariffingItem.MinDuration = bar.TariffingItem.MaxDuration;
								rightBar.ItemToBar(CoordSystem.Offset, this.Size);
							}
							return;
						}
						else if (rightBar != null &&
                            bar.TariffingItem.MaxDuration + RangeOffset > rightBar.TariffingItem.MaxDuration &&
                            rightBar.TariffingItem.MaxDuration > 0 && rightBar.TariffingItem.MaxDuration < short.MaxValue)
						{
							// The border may not come within RangeOffset of the right neighbour's
							// end. The limit is skipped when that neighbour ends at short.MaxValue
							// or has no positive end. Example: a right neighbour ending at 30 caps
							// this bar at 29.
							bar.TariffingItem.MaxDuration = Convert.ToInt16(rightBar.TariffingItem.MaxDuration - RangeOffset);
							rightBar.TariffingItem.MinDuration = bar.TariffingItem.MaxDuration;

							bar.ItemToBar(CoordSystem.Offset, this.Size);
							rightBar.ItemToBar(CoordSystem.Offset, this.Size);
							return;
						}

                        // In the normal case the new width is cached and the right neighbour
                        // starts at the new border, so the steps stay adjacent.
                        bar.ItemToBar(CoordSystem.Offset, this.Size);
						if (rightBar != null)
						{
							rightBar.TariffingItem.MinDuration = bar.TariffingItem.MaxDuration;
							rightBar.ItemToBar(CoordSystem.Offset, this.Size);
						}
					}
				}					
			}
		}

        //Checks and updates.
		private void UpdateBarCtrlItems(List<BarCtrl> items)
		{
			// Walks the bars in order. The left neighbour's MaxDuration becomes this bar's rounded
			// MinDuration, and the right neighbour's MinDuration becomes this bar's rounded
			// MaxDuration. Because bar i sets bar i+1's start before i+1 is visited, every border
			// ends up as the left bar's MaxDuration rounded to a whole second. Math.Round rounds
			// halves to even, so 12.5 becomes 12. The alternating colours are also reapplied.
			bool changeColor = false;
			for (int i = 0; i != items.Count; ++i)
			{
				BarCtrl bar = items[i];
				if (bar != null)
				{
					BarCtrl leftBar = (i > 0) ? items[i - 1] : null;
					BarCtrl rightBar = (i < items.Count - 1) ? items[i + 1] : null;
					if (leftBar != null)
					{
						leftBar.TariffingItem.MaxDuration = Math.Round(bar.TariffingItem.MinDuration);
						leftBar.ItemToBar(CoordSystem.Offset, this.Size);
					}


					if (rightBar != null)
					{
						rightBar.TariffingItem.MinDuration = Math.Round(bar.TariffingItem.MaxDuration);
						rightBar.ItemToBar(CoordSystem.Offset, this.Size);
					}

					bar.SetColor(changeColor ? Color.FromArgb(45, Color.Green) : Color.FromArgb(85, Color.Green));
					changeColor = !changeColor;
				}
			}
		}

		//zoom block items
		private void ZoomBarItems(int delta)
		{
			// The zoom changes by one pixel per second per wheel notch. PixelsPerStepX becomes
			// zoom times 5, so CoordinateSystem's ticks match bar positions. UpdateBarCtrlItems
			// then refreshes bar rectangles through its neighbour updates.
			Scales.ZoomScaleX += delta;
			Scales.PixelsPerStepX = Scales.ZoomScaleX * Scales.BaseScaleXStep;
			UpdateBarCtrlItems(RectList);
			RedrawView();
		}

		//mouse move
		protected void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The cursor is chosen from the previous position. MousePos is updated only at the
			// end, so e.X - MousePos.X is the movement since the last event.
			Cursor.Current = GetCursor();
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				ChangeHRectanglesSize(e.X - MousePos.X);
				RedrawView();
			}
			MousePos.X = e.X;
			MousePos.Y = e.Y;
		}

		//mouse up
		protected void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Releasing a drag snaps every border to whole seconds through UpdateBarCtrlItems.
				UpdateBarCtrlItems(RectList);
				RedrawView();
			}
		}

		//mouse wheel
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Only the sign of the wheel delta is used, so each event zooms by exactly one step
			// whatever its size.
			int delta = (e.Delta > 0) ? 1 : -1;
			ZoomBarItems(delta);
		}

		//mouse click
		protected void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right click selects the bar under the mouse, or sets the selection to null, and
			// opens the menu at the last mouse position. Edit and Remove are enabled only when a
			// bar was hit.
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				SelectedBar = GetSelectedBar();
				if (SelectedBar != null)
					RedrawView();
				ScaleContextMenu.Show(this, MousePos);
				// These lookups use the Name keys assigned in InitializeComponent.
				ToolStripItem editMenuItem = ScaleContextMenu.Items["Edit"];
				ToolStripItem removeMenuItem = ScaleContextMenu.Items["Remove"];
				editMenuItem.Enabled = editMenuItem != null && SelectedBar != null;
				removeMenuItem.Enabled = removeMenuItem != null && SelectedBar != null;
			}
		} //OnMouseClick

		//mouse double click 
		protected void OnMouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A left double click selects a bar without opening the menu; the bar is drawn hatched
			// and becomes the target of a later Edit or Remove.
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				SelectedBar = GetSelectedBar();
				if (SelectedBar != null)
					RedrawView();
			}
		} //OnMouseDoubleClick
        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns the left neighbour when isMinRange is true, otherwise the right one. It returns
        /// null when the bar is first or last respectively, or is not in RectList.
        /// </summary>
        private BarCtrl GetRangeItemBySelected( BarCtrl selectedBar, bool isMinRange)
		{
			for( int i = 0; i != RectList.Count; ++i)
			{
				BarCtrl bar = RectList[i];
				if ( bar != null && selectedBar == bar)
				{
					if (isMinRange)
					{
						if (i > 0)
							return RectList[i - 1];
						else
							return null;
					}
					else
					{
						if (i < RectList.Count - 1)
							return RectList[i + 1];
						else
							return null;
					}
				}
			}
			return null;
		}

        //If the time interval intersects with many areas - return true
		private bool IsSeveralAreaCross(StepTariffingItem item)
		{
			// Counts the bars whose MaxDuration falls strictly inside the new range, which are the
			// borders the range would straddle. Example: with bars [0,10], [10,20] and [20,32767],
			// a new range 5 to 25 straddles 10 and 20, giving 2 and true; 5 to 15 straddles only
			// 10.
			int crossAreasCount = 0;
			foreach (BarCtrl barItem in RectList)
			{
				if (barItem != null)
				{
					StepTariffingItem tariffItem = barItem.TariffingItem;
					if (tariffItem == null)
						continue;

					if ((item.MinDuration < tariffItem.MaxDuration) && (item.MaxDuration > tariffItem.MaxDuration))
						++crossAreasCount;
				}
			}
			return crossAreasCount >= 2;
		}

        //add a new time interval or edit existing
        private void RecursiveBarsChange(BarCtrl newBar)
        {
            // Merges one new bar into RectList by trimming, splitting or replacing existing bars
            // so that the steps stay adjacent. Each case returns as soon as it applies; when no
            // case matches, the list is left unchanged.
            if (newBar == null)
                return;

            StepTariffingItem newItem = newBar.TariffingItem;
            if (newItem == null)
                return;

            // A range spanning two or more borders would swallow a whole existing range; unless it
            // covers all durations, it is dropped without a message.
            if (IsSeveralAreaCross(newItem) && !(newItem.MinDuration == 0 && newItem.MaxDuration == short.MaxValue))
                return;

            // With no bars yet, the gaps before and after the new range are filled with ratio-1
            // copies, so the steps cover 0 to short.MaxValue. Example: a new 10 to 60 range gives
            // [0,10] at ratio 1, [10,60], and [60,32767] at ratio 1.
            if (RectList.Count == 0)
            {
                List<BarCtrl> addBarCtrlbars = new List<BarCtrl>();
                if (newItem.MinDuration > 0)
                {
                    StepTariffingItem automatedItem = newItem.CreateCopy();
                    automatedItem.Ratio = 1;
                    automatedItem.MinDuration = 0;
                    automatedItem.MaxDuration = newItem.MinDuration;
                    BarCtrl automatedBar = CreateNewBar(automatedItem);
                    addBarCtrlbars.Add(automatedBar);
                }

                addBarCtrlbars.Add(newBar);

                if (newItem.MaxDuration > 0 && newItem.MaxDuration < short.MaxValue)
                {
                    StepTariffingItem endItem = newItem.CreateCopy();
                    endItem.Ratio = 1;
                    endItem.MinDuration = newItem.MaxDuration;
                    endItem.MaxDuration = short.MaxValue;
                    BarCtrl endBar = CreateNewBar(endItem);                    
                    addBarCtrlbars.Add(endBar);
                }
                RectList.InsertRange(0, addBarCtrlbars);
                return;
            }
            else
            {
                // A range covering all durations replaces every existing bar.
                if (newItem.MinDuration == 0 && newItem.MaxDuration == short.MaxValue)
                {
                    RectList.Clear();
                    RectList.Add(newBar);
                    return;
                }

                for (int i = 0; i != RectList.Count; ++i)
                {
                    BarCtrl bar = RectList[i];
                    if (bar != null)
                    {
                        StepTariffingItem item = bar.TariffingItem;
                        if (item == null)
                            continue;

                        //extended, get value to right
                        if (newItem.MinDuration > item.MinDuration && newItem.MaxDuration < item.MaxDuration)
                        {
                            // When the new range lies strictly inside this bar, the bar keeps its
                            // left part, a copy with the same ratio takes the right part, and the
                            // new bar goes between them. Example: [0,100] at ratio 1 plus new
                            // [20,40] at 0.5 become [0,20] at 1, [20,40] at 0.5 and [40,100] at 1.
                            StepTariffingItem newBarItem = item.CreateCopy();                          
                            newBarItem.MinDuration = newItem.MaxDuration;
                            BarCtrl newBarCtrl = CreateNewBar(newBarItem);
                            item.MaxDuration = newItem.MinDuration;
                            List<BarCtrl> addBarCtrlbars = new List<BarCtrl>();
                            addBarCtrlbars.Add(newBar);
                            addBarCtrlbars.Add(newBarCtrl);
                            RectList.InsertRange(i + 1, addBarCtrlbars);
                            bar.ItemToBar(CoordSystem.Offset, this.Size);
                            return;
                        }
                        else if (newItem.MinDuration == item.MinDuration && newItem.MaxDuration < item.MaxDuration)
                        {
                            // Same start, earlier end: the existing bar now starts where the new
                            // one ends, and the new bar is inserted before it.
                            item.MinDuration = newItem.MaxDuration;
                            bar.ItemToBar(CoordSystem.Offset, this.Size);
                            RectList.Insert(i, newBar);
                            return;
                        }
                        else if (newItem.MinDuration > item.MinDuration && newItem.MaxDuration == item.MaxDuration)
                        {
                            // Same end, later start: the existing bar is cut at the new start, and
                            // the new bar follows it.
                            item.MaxDuration = newItem.MinDuration;
                            bar.ItemToBar(CoordSystem.Offset, this.Size);
                            RectList.Insert(i + 1, newBar);
                            return;
                        }
                        else if (newItem.MinDuration == item.MinDuration && newItem.MaxDuration == item.MaxDuration)
                        {                            
                            // Identical range: only the ratio is copied, and the new bar object
                            // itself is not added.
                            item.Ratio = newItem.Ratio;
                            bar.ItemToBar(CoordSystem.Offset, this.Size);
                            return;
                        }

                        BarCtrl rightBar = (i < RectList.Count - 1) ? RectList[i + 1] : null;

                        // The last bar is open-ended at short.MaxValue. It is cut at the new start
                        // and followed by the new bar, plus a tail copy up to short.MaxValue if
                        // the new range ends earlier.
                        if (newItem.MinDuration > item.MinDuration && item.MaxDuration == short.MaxValue && rightBar == null)
                        {
                            item.MaxDuration = newItem.MinDuration;
                            bar.ItemToBar(CoordSystem.Offset, this.Size);

                            List<BarCtrl> addBarCtrlbars = new List<BarCtrl>();
                            addBarCtrlbars.Add(newBar);
                            if (newItem.MaxDuration < short.MaxValue)
                            {
                                StepTariffingItem endItem = item.CreateCopy();
                                endItem.MinDuration = newItem.MaxDuration;
                                endItem.MaxDuration = short.MaxValue;
                                BarCtrl endBar = CreateNewBar(endItem);
                                addBarCtrlbars.Add(endBar);
                            }
                            RectList.InsertRange(i + 1, addBarCtrlbars);
                            return;
                        }

                        if (rightBar != null)
                        {
                            StepTariffingItem rightItem = rightBar.TariffingItem;
                            if (rightItem != null)
                                //AAA, AA2, BB3, BB4
                                if (newItem.MinDuration == item.MinDuration && newItem.MaxDuration > item.MaxDuration &&
                                    rightItem.MaxDuration > newItem.MaxDuration)
                                {
                                    // Same start but reaching into the right neighbour: this bar
                                    // grows to the new end and takes the new ratio, the neighbour
                                    // starts later, and the new bar object is not added.
                                    item.MaxDuration = newItem.MaxDuration;
                                    rightItem.MinDuration = newItem.MaxDuration;
                                    item.Ratio = newItem.Ratio;
                                    bar.ItemToBar(CoordSystem.Offset, this.Size);
                                    rightBar.ItemToBar(CoordSystem.Offset, this.Size);
                                    return;
                                }
                                //AA, 11, BB2, CC3
                                else if (newItem.MinDuration > item.MinDuration && item.MaxDuration > newItem.MinDuration &&
                                    rightItem.MaxDuration == newItem.MaxDuration)
                                {
                                    // Starts inside this bar and ends where the right neighbour
                                    // ends: the neighbour takes the new start and ratio, this bar
                                    // is cut, and no new bar is inserted.
                                    item.MaxDuration = newItem.MinDuration;
                                    rightItem.MinDuration = newItem.MinDuration;
                                    rightItem.Ratio = newItem.Ratio;
                                    bar.ItemToBar(CoordSystem.Offset, this.Size);
                                    rightBar.ItemToBar(CoordSystem.Offset, this.Size);
                                    return;
                                }
                                //AA1, 22, BB3
                                else if (newItem.MinDuration < item.MaxDuration && newItem.MaxDuration > item.MaxDuration &&
                                    rightItem.MaxDuration > newItem.MaxDuration)
                                {
                                    // Straddles the border and ends inside the right neighbour:
                                    // both bars are trimmed and the new bar is inserted between
                                    // them.
                                    item.MaxDuration = newItem.MinDuration;
                                    rightItem.MinDuration = newItem.MaxDuration;
                                    RectList.Insert(i + 1, newBar);
                                    bar.ItemToBar(CoordSystem.Offset, this.Size);
                                    rightBar.ItemToBar(CoordSystem.Offset, this.Size);
                                    return;
                                }
                        }
                    } //end item check
                } //end for
            }
        }

        //add a new time interval
        private void AddBlock()
        {
            // The form starts at the full range with ratio 0. After OK, RecursiveBarsChange merges
            // the new item and the borders are realigned; Add_Click then runs CheckStepsSize.
            TariffingItemForm form = new TariffingItemForm(RangeOffset);
            form.PeriodFrom = 0;
            form.PeriodTo = short.MaxValue;
            form.Ratio = 0;

            if (form.ShowDialog() != DialogResult.OK)
                return;
            StepTariffingItem newItem = new StepTariffingItem();
            newItem.MinDuration = form.PeriodFrom;
            newItem.MaxDuration = form.PeriodTo;
            newItem.Ratio = form.Ratio;
            newItem.TariffScaleId = TariffScaleId;

            BarCtrl newBar = CreateNewBar(newItem);
            RecursiveBarsChange(newBar);

            UpdateBarCtrlItems(RectList);
            RedrawView();
        }

        //check steps
        private void CheckStepsSize()
        {
            // Rebuilds the chain from zero. Each bar's MinDuration is forced to the previous bar's
            // MaxDuration, and a bar shorter than RangeOffset is lengthened to exactly
            // RangeOffset, pushing later starts right. Example: [0,10], [10,10.4], [10.4,50]
            // become [0,10], [10,11], [11,50]. The warning appears only when a bar was lengthened;
            // realignment and repaint happen either way.
            bool changed = false;
            decimal newMinDuration = 0;
            for (int i = 0; i != RectList.Count; ++i)
            {
                BarCtrl bar = RectList[i];
                if (bar != null )
                {
                    if (bar.TariffingItem.MinDuration != newMinDuration)
                        bar.TariffingItem.MinDuration = newMinDuration;

                    decimal offset = bar.TariffingItem.MaxDuration - bar.TariffingItem.MinDuration;
                    if (offset < RangeOffset)
                    {
                        changed = true;
                        bar.TariffingItem.MaxDuration += (RangeOffset - offset);
                    }
                    newMinDuration = bar.TariffingItem.MaxDuration;
                    bar.ItemToBar(CoordSystem.Offset, this.Size);
                }
            }
            UpdateBarCtrlItems(RectList);
            RedrawView();
            if (changed)
            {
                System.Windows.Forms.MessageBox.Show(Resources.Str_StepScaleMinBlockFound, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        //edit an existing time interval
        private bool EditBlock(BarCtrl selectedBar)
		{
			if (selectedBar == null)
				return false;

			// The neighbours limit the edit. The start may not come within RangeOffset of the left
			// neighbour's start, and the end may not come within RangeOffset of the right
			// neighbour's end. Without a neighbour, the limits are 0 and short.MaxValue.
			BarCtrl leftBarItem = GetRangeItemBySelected(selectedBar, true);
			BarCtrl rightBarItem = GetRangeItemBySelected(selectedBar, false);

			int leftRange = (leftBarItem != null) ? (Convert.ToInt32(leftBarItem.TariffingItem.MinDuration + RangeOffset)) : 0;
			int rightRange = (rightBarItem != null) ? (Convert.ToInt32(rightBarItem.TariffingItem.MaxDuration - RangeOffset)) : short.MaxValue;

            TariffingItemForm form = new TariffingItemForm(leftRange, rightRange, RangeOffset);
			form.PeriodFrom = Convert.ToInt16(selectedBar.TariffingItem.MinDuration);
			form.PeriodTo = Convert.ToInt16(selectedBar.TariffingItem.MaxDuration);
			form.Ratio = selectedBar.TariffingItem.Ratio;

			if (form.ShowDialog() != DialogResult.OK)
                return false;

			// The form's values are clamped again after OK. Example: with left [0,10], this bar
			// [10,20] and right [20,30], the limits are 1 and 29. A start of 0 becomes 1 and an
			// end of 35 becomes 29, leaving left [0,1] and right [29,30].
			if (leftRange > 0 && leftRange >= form.PeriodFrom)
				form.PeriodFrom = Convert.ToInt16(leftBarItem.TariffingItem.MinDuration + RangeOffset);

			if (rightRange > 0 && rightRange < short.MaxValue && rightRange <= form.PeriodTo)
				form.PeriodTo = Convert.ToInt16(rightBarItem.TariffingItem.MaxDuration - RangeOffset);

			selectedBar.TariffingItem.MinDuration = form.PeriodFrom;
			selectedBar.TariffingItem.MaxDuration = form.PeriodTo;
			selectedBar.TariffingItem.Ratio = form.Ratio;

			// The neighbours take the edited borders so that the steps stay adjacent. The method
			// returns true only when the change was applied.
			if (leftBarItem != null)
			{
				leftBarItem.TariffingItem.MaxDuration = form.PeriodFrom;
				leftBarItem.ItemToBar(CoordSystem.Offset, Size);
			}

			if (rightBarItem != null)
			{
				rightBarItem.TariffingItem.MinDuration = form.PeriodTo;
				rightBarItem.ItemToBar(CoordSystem.Offset, Size);
			}

			selectedBar.ItemToBar(CoordSystem.Offset, Size);
			UpdateBarCtrlItems(RectList);

            return true;
		}

        //delete time interval
        private void RemoveBlock(BarCtrl selectedBar)
        {
            if (selectedBar == null)
                return;

            // The freed range goes to a neighbour. Removing the first bar makes the next one start
            // at 0, and removing the last makes the previous one reach short.MaxValue. Removing a
            // middle bar extends the left neighbour to the right neighbour's start.
            for (int i = 0; i != RectList.Count; ++i)
            {
                BarCtrl bar = RectList[i];
                if (bar != null && bar == selectedBar)
                {
                    BarCtrl leftBar = (i > 0) ? RectList[i - 1] : null;
                    BarCtrl rightBar = (i < RectList.Count - 1) ? RectList[i + 1] : null;
                    if (leftBar == null && rightBar != null)
                    {
                        rightBar.TariffingItem.MinDuration = 0;
                        rightBar.ItemToBar(CoordSystem.Offset, this.Size);
                    }
                    else if (leftBar != null && rightBar == null)
                    {
                        leftBar.TariffingItem.MaxDuration = short.MaxValue;
                        leftBar.ItemToBar(CoordSystem.Offset, this.Size);
                    }
                    else if (leftBar != null && rightBar != null)
                    {
                        leftBar.TariffingItem.MaxDuration = rightBar.TariffingItem.MinDuration;
                        leftBar.ItemToBar(CoordSystem.Offset, this.Size);
                        rightBar.ItemToBar(CoordSystem.Offset, this.Size);
                    }
                    RectList.RemoveAt(i);
                    selectedBar = null;
                    break;
                }
            }
            UpdateBarCtrlItems(RectList);
            RedrawView();
        }

        /// <summary>
        /// Every menu action is followed by CheckStepsSize, which normalises the chain and warns
        /// about bars lengthened to RangeOffset.
        /// </summary>
        protected void Add_Click(object sender, EventArgs e)
        {
            AddBlock();
            CheckStepsSize();
        }

        protected void Remove_Click(object sender, EventArgs e)
        {
            RemoveBlock(SelectedBar);
            CheckStepsSize();
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            EditBlock(SelectedBar);
            CheckStepsSize();
        }

        protected void StepScale_Resize(object sender, System.EventArgs e)
        {
            // Only a repaint is needed: OnPaint re-anchors each bar to the new baseline and clamps
            // widths, and cached X positions do not depend on the control size.
            this.Size = Size;
            RedrawView();
        }

        #endregion

        #region Dispose, Initialize Component
        protected override void Dispose(bool disposing)
		{
			// The container owns the context menu, so disposing it releases the menu too.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the context menu with Add, Edit and Remove, whose Name values are the keys
		/// OnMouseClick looks up, and hooks the click and mouse handlers. The mouse wheel is
		/// handled by the OnMouseWheel override rather than through an event.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepScale));
            this.ScaleContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Add = new System.Windows.Forms.ToolStripMenuItem();
            this.Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.Remove = new System.Windows.Forms.ToolStripMenuItem();
            this.ScaleContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScaleContextMenu
            // 
            this.ScaleContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Add,
            this.Edit,
            this.Remove});
            this.ScaleContextMenu.Name = "ContextMenu";
            resources.ApplyResources(this.ScaleContextMenu, "ScaleContextMenu");
            // 
            // Add
            // 
            this.Add.Name = "Add";
            resources.ApplyResources(this.Add, "Add");
            this.Add.Click += new System.EventHandler(this.Add_Click);
            // 
            // Edit
            // 
            this.Edit.Name = "Edit";
            resources.ApplyResources(this.Edit, "Edit");
            this.Edit.Click += new System.EventHandler(this.Edit_Click);
            // 
            // Remove
            // 
            this.Remove.Name = "Remove";
            resources.ApplyResources(this.Remove, "Remove");
            this.Remove.Click += new System.EventHandler(this.Remove_Click);
            // 
            // StepScale
            // 
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.ScaleContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion

        #region private fields

        private IContainer components;
        private ContextMenuStrip ScaleContextMenu;
        private ToolStripMenuItem Add;
        private ToolStripMenuItem Edit;
        private ToolStripMenuItem Remove;

        /// <summary>
        /// Set by a right click or a left double click. It is drawn hatched and is the target of
        /// Edit and Remove.
        /// </summary>
        private BarCtrl SelectedBar = null; 

        #endregion
	}
}
