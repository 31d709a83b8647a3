/*
 * Lets the user move and resize this element by dragging named grip elements, keeping it inside a
 * boundary Area and no smaller than MIN_WIDTH by MIN_HIEGHT. A grip's drag delta goes through
 * OnDragDelta. That method raises DragBegin on the first change above 0.01, gets a clamped offset
 * from CalculateOffset based on the frame type and grip name, and reports it through DragDelta. It
 * then applies the offset to Margin, Width and Height unless EnableFrameMove is false. Position is
 * held only in Margin.Left, Margin.Top, Width and Height, and the limit in _boundary. A mouse-up
 * on a grip ends tracking and raises DragEnd once per drag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BriraVik.NewDesign.Buttons.Views.Support
{
    public partial class ResizableFrame
    {
        /// <summary>
        /// Lower limit for height and width during resizing; every resize helper clamps its delta
        /// against these two values, so a 20-wide frame dragged 10 inward on its left edge gets a
        /// delta of 5 and ends at 15.
        /// </summary>
        public const double MIN_HIEGHT = 15.0;
        public const double MIN_WIDTH = 15.0;

        /// <summary>
        /// Area that limits position of this resizable shape
        /// </summary>
        private Area _boundary;

        /// <summary>
        /// Visible type of this resizable shape
        /// </summary>
        private FrameType _type;

        /// <summary>
        /// Resizable was drag begun
        /// </summary>
        public event EventHandler DragBegin;

        /// <summary>
        /// Shape position or shape size has changed by user
        /// </summary>
        public event EventHandler<DragChangedEventArgs> DragDelta;

        /// <summary>
        /// Resizable was drag ended
        /// </summary>
        public event EventHandler DragEnd;

        /// <summary>
        /// Position is required: a null position throws ArgumentNullException before any layout
        /// state is touched. A null boundary leaves the frame unlimited.
        /// </summary>
        public ResizableFrame(Area position, Area boundary = null, FrameType startup_type = FrameType.Collapsed, double ratio = 1)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            if (boundary == null)
            {
                boundary = new Area(double.MinValue, double.MinValue, double.MaxValue, double.MaxValue);
            }

            // Sets Width, Height, Margin and _boundary before the template is loaded; because
            // boundary was substituted above, the stored boundary is never null.
            this.SetPosition(position, boundary);
            this.Ratio = ratio;

            // Left and top alignment make Margin.Left and Margin.Top act as the frame's X and Y
            // inside its parent, which is how GetCurrentPosition and ApplyOffset read and write
            // position.
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalAlignment = VerticalAlignment.Top;
            // A span of 1000 columns and rows keeps the frame from being confined to a single cell
            // when its parent lays children out in a grid.
            SetColumnSpan(this, 1000);
            SetRowSpan(this, 1000);

            // InitializeComponent creates the named grips (Move, the four corners and the four
            // edge midpoints), so SetType must come after it because it sets their Visibility.
            this.InitializeComponent();

            this.SetType(startup_type);
        }

        /// <summary>
        /// Is this shape drag-tracking now?
        /// </summary>
        public bool IsDragTracking
        {
            // Set by OnDragBegin and cleared by OnDragEnd; it lets DragBegin fire once at the
            // first real movement and keeps DragEnd from firing without a preceding begin.
            get;
            private set;
        }

        /// <summary>
        /// Height and width ratio used when uniform transform applied
        /// </summary>
        public double Ratio
        {
            // Used only by the uniform corner calculations, where a value of 0 turns their
            // divisions into infinity or NaN instead of throwing.
            get;
            set;
        }

        /// <summary>
        /// Adds offset.X and offset.Y to the left and top margin and offset.Width and offset.Height
        /// to the size; with invert set it subtracts them, so applying an offset and then the same
        /// offset inverted restores the previous position. Right and bottom margins are always
        /// reset to 0. Example: margin (10, 20), size 100 by 50 and offset (5, 5, -5, -5) give
        /// margin (15, 25) and size 95 by 45.
        /// </summary>
        public void ApplyOffset(Area offset, bool invert = false)
        {
            var margin = this.Margin;

            if (invert)
            {
                this.Margin = new Thickness(
                    margin.Left - offset.X,
                    margin.Top - offset.Y,
                    0,
                    0
                );

                this.Height -= offset.Height;
                this.Width -= offset.Width;
            }
            else
            {
                this.Margin = new Thickness(
                    margin.Left + offset.X,
                    margin.Top + offset.Y,
                    0,
                    0
                );

                this.Height += offset.Height;
                this.Width += offset.Width;
            }
        }

        /// <summary>
        /// Replaces size, margin and boundary together; calling it without a boundary does not keep
        /// the old one but installs the same wide default area the constructor uses.
        /// </summary>
        public void SetPosition(Area position, Area boundary = null)
        {
            this.Width = position.Width;
            this.Height = position.Height;
            this.Margin = new Thickness(position.X, position.Y, 0, 0);

            this._boundary = boundary ?? new Area(double.MinValue, double.MinValue, double.MaxValue, double.MaxValue);
        }

        /// <summary>
        /// Get current position
        /// </summary>
        /// <returns>Current position</returns>
        public Area GetCurrentPosition()
        {
            // Size comes from Width and Height, the values last set, not from ActualWidth and
            // ActualHeight, which OnDragDelta reports as the current position.
            var margin = this.Margin;
            return new Area(
                margin.Left,
                this.Margin.Top,
                this.Width,
                this.Height
            );
        }

        /// <summary>
        /// Set type of this frame to show grip
        /// </summary>
        /// <param name="type">new frame type</param>
        public void SetType(FrameType type)
        {
            this._type = type;
            // Must run after InitializeComponent, since it touches every named grip.
            this.UpdateThumbsVisibility();
        }

        /// <summary>
        /// Update thumbs visibilities due to frame type
        /// </summary>
        private void UpdateThumbsVisibility()
        {
            // Hidden grips cannot be seen or clicked but still take part in layout. Common shows
            // all nine grips, UniformResizeOnly shows Move and the four corners, and MoveOnly
            // shows only Move.
            switch (this._type)
            {
                case FrameType.Common:

                    this.Move.Visibility = Visibility.Visible;
                    this.MiddleBottom.Visibility = Visibility.Visible;
                    this.MiddleTop.Visibility = Visibility.Visible;
                    this.MiddleLeft.Visibility = Visibility.Visible;
                    this.MiddleRight.Visibility = Visibility.Visible;
                    this.TopLeft.Visibility = Visibility.Visible;
                    this.TopRight.Visibility = Visibility.Visible;
                    this.BottomRight.Visibility = Visibility.Visible;
                    this.BottomLeft.Visibility = Visibility.Visible;
                    break;
                case FrameType.UniformResizeOnly:

                    this.Move.Visibility = Visibility.Visible;
                    this.MiddleBottom.Visibility = Visibility.Hidden;
                    this.MiddleTop.Visibility = Visibility.Hidden;
                    this.MiddleLeft.Visibility = Visibility.Hidden;
                    this.MiddleRight.Visibility = Visibility.Hidden;
                    this.TopLeft.Visibility = Visibility.Visible;
                    this.TopRight.Visibility = Visibility.Visible;
                    this.BottomRight.Visibility = Visibility.Visible;
                    this.BottomLeft.Visibility = Visibility.Visible;
                    break;
                case FrameType.MoveOnly:

                    this.Move.Visibility = Visibility.Visible;
                    this.MiddleBottom.Visibility = Visibility.Hidden;
                    this.MiddleTop.Visibility = Visibility.Hidden;
                    this.MiddleLeft.Visibility = Visibility.Hidden;
                    this.MiddleRight.Visibility = Visibility.Hidden;
                    this.TopLeft.Visibility = Visibility.Hidden;
                    this.TopRight.Visibility = Visibility.Hidden;
                    this.BottomRight.Visibility = Visibility.Hidden;
                    this.BottomLeft.Visibility = Visibility.Hidden;
                    break;
                // Reached by FrameType.Collapsed, the constructor's default, and by any other
                // value; it hides every grip so the frame cannot be dragged.
                default:

                    this.Move.Visibility = Visibility.Hidden;
                    this.MiddleBottom.Visibility = Visibility.Hidden;
                    this.MiddleTop.Visibility = Visibility.Hidden;
                    this.MiddleLeft.Visibility = Visibility.Hidden;
                    this.MiddleRight.Visibility = Visibility.Hidden;
                    this.TopLeft.Visibility = Visibility.Hidden;
                    this.TopRight.Visibility = Visibility.Hidden;
                    this.BottomRight.Visibility = Visibility.Hidden;
                    this.BottomLeft.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// My thumb drag delta
        /// </summary>
        private void Thumb_OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            // The grip's Name is the action key, so a sender that is not a FrameworkElement is
            // ignored.
            var thumb = sender as FrameworkElement;
            if (thumb == null)
            {
                return;
            }

            // The name must match one of the strings in CalculateCommonOffset or
            // CalculateUniformOffset; an unmatched name yields a null offset and the drag is
            // silently ignored.
            OnDragDelta(thumb.Name, e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// My thumb mouse up
        /// </summary>
        private void Thumb_OnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Does nothing unless a drag is being tracked, so a click on a grip without movement
            // raises no DragEnd.
            OnDragEnd();
        }

        /// <summary>
        /// Calculate offset of shape
        /// </summary>
        /// <param name="drag_x">Offset X</param>
        /// <param name="drag_y">Offset Y</param>
        /// <param name="action_name">Name of shape action (called from Thumb)</param>
        /// <returns>New position</returns>
        private Area CalculateOffset(double drag_x, double drag_y, string action_name)
        {
            Area cur_pos;
            var margin = this.Margin;
            // Built from Width and Height. The Area returned by the helpers is a delta, not a
            // position: ApplyOffset adds its X and Y to the margin and its Width and Height to the
            // size.
            cur_pos = new Area(
                margin.Left,
                this.Margin.Top,
                this.Width,
                this.Height
            );

            // Null, meaning no change, is returned for MoveOnly with any grip but Move, for
            // Collapsed and other types, and for grip names the two helpers do not match.
            switch (this._type)
            {
                case FrameType.Common:

                    return this.CalculateCommonOffset(drag_x, drag_y, action_name, cur_pos);

                case FrameType.UniformResizeOnly:

                    return this.CalculateUniformOffset(drag_x, drag_y, action_name, cur_pos);

                case FrameType.MoveOnly:

                    if (action_name == "Move")
                    {
                        return this.CalculateMoveOffset(drag_x, drag_y, cur_pos);
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Maps each of the nine grip names to its helper; these non-uniform helpers clamp each
        /// axis independently.
        /// </summary>
        private Area CalculateCommonOffset(double drag_x, double drag_y, string action_name, Area cur_pos)
        {
            switch (action_name)
            {
                case "TopLeft": return this.CalculateTopLeftOffset(drag_x, drag_y, cur_pos);
                case "TopRight": return this.CalculateTopRightOffset(drag_x, drag_y, cur_pos);
                case "BottomLeft": return this.CalculateBottomLeftOffset(drag_x, drag_y, cur_pos);
                case "BottomRight": return this.CalculateBottomRightOffset(drag_x, drag_y, cur_pos);
                case "MiddleLeft": return this.CalculateMiddelLeftOffset(drag_x, cur_pos);
                case "MiddleRight": return this.CalculateMiddleRightOffset(drag_x, cur_pos);
                case "MiddleTop": return this.CalculateMiddleTopOffset(drag_y, cur_pos);
                case "MiddleBottom": return this.CalculateMiddleBottomOffset(drag_y, cur_pos);
                case "Move": return this.CalculateMoveOffset(drag_x, drag_y, cur_pos);
            }

            return null;
        }

        /// <summary>
        /// Only corners and Move are handled; edge grips, which this type hides, fall through to
        /// null.
        /// </summary>
        private Area CalculateUniformOffset(double drag_x, double drag_y, string action_name, Area cur_pos)
        {
            switch (action_name)
            {
                case "TopLeft": return this.CalculateTopLeftUniformOffset(drag_x, drag_y, cur_pos);
                case "TopRight": return this.CalculateTopRightUniformOffset(drag_x, drag_y, cur_pos);
                case "BottomLeft": return this.CalculateBottomLeftUniformOffset(drag_x, drag_y, cur_pos);
                case "BottomRight": return this.CalculateBottomRightUniformOffset(drag_x, drag_y, cur_pos);
                case "Move": return this.CalculateMoveOffset(drag_x, drag_y, cur_pos);
            }

            return null;
        }

        /// <summary>
        /// Dragging the top-left corner moves the origin by the delta and shrinks the size by the
        /// same amount, keeping the bottom-right corner fixed. The boundary clamp runs before the
        /// minimum-size clamp, so the minimum wins when both apply. Example with boundary origin
        /// (0, 0): cur_pos (10, 10, 100, 50) and drag (-20, 5) clamp drag_x to -10, giving (-10, 5,
        /// 10, -5), that is margin (0, 15) and size 110 by 45.
        /// </summary>
        internal virtual Area CalculateTopLeftOffset(double drag_x, double drag_y, Area cur_pos)
        {
            // move correct
            if (cur_pos.X + drag_x < this._boundary.X)
            {
                drag_x = this._boundary.X - cur_pos.X;
            }

            if (cur_pos.Y + drag_y < this._boundary.Y)
            {
                drag_y = this._boundary.Y - cur_pos.Y;
            }

            // correct scaling
            if (cur_pos.Width - drag_x < MIN_WIDTH)
            {
                drag_x = cur_pos.Width - MIN_WIDTH;
            }

            if (cur_pos.Height - drag_y < MIN_HIEGHT)
            {
                drag_y = cur_pos.Height - MIN_HIEGHT;
            }

            // The negated width and height deltas are what hold the opposite corner in place.
            return new Area(drag_x, drag_y, -drag_x, -drag_y);
        }

        /// <summary>
        /// The origin X stays put while the right edge moves by drag_x and the top edge moves with
        /// the height change. The right-edge boundary check runs after the minimum-width check, so
        /// here the boundary wins over MIN_WIDTH.
        /// </summary>
        internal virtual Area CalculateTopRightOffset(double drag_x, double drag_y, Area cur_pos)
        {
            // move correct
            if (cur_pos.Y + drag_y < this._boundary.Y)
            {
                drag_y = this._boundary.Y - cur_pos.Y;
            }

            // correct scaling
            if (cur_pos.Width + drag_x < MIN_WIDTH)
            {
                drag_x = MIN_WIDTH - cur_pos.Width;
            }

            if (cur_pos.Height - drag_y < MIN_HIEGHT)
            {
                drag_y = cur_pos.Height - MIN_HIEGHT;
            }

            // Example: boundary (0, 0, 200, 200), cur_pos X 150 and Width 40, and drag_x 20 give a
            // right edge of 210, so drag_x becomes 200 - 190 = 10.
            if (cur_pos.X + cur_pos.Width + drag_x > this._boundary.X + this._boundary.Width)
            {
                drag_x = this._boundary.X + this._boundary.Width - (cur_pos.X + cur_pos.Width);
            }

            return new Area(0, drag_y, drag_x, -drag_y);
        }

        /// <summary>
        /// Mirror of the top-right case: the left edge moves with the origin and the bottom edge
        /// moves by drag_y, leaving the top-right corner fixed; boundary clamps come before the
        /// minimum-size clamps.
        /// </summary>
        internal virtual Area CalculateBottomLeftOffset(double drag_x, double drag_y, Area cur_pos)
        {
            // move correct
            if (cur_pos.X + drag_x < this._boundary.X)
            {
                drag_x = this._boundary.X - cur_pos.X;
            }

            if (cur_pos.Y + cur_pos.Height + drag_y > this._boundary.Y + this._boundary.Height)
            {
                drag_y = this._boundary.Y + this._boundary.Height - (cur_pos.Y + cur_pos.Height);
            }

            // correct scaling
            if (cur_pos.Width - drag_x < MIN_WIDTH)
            {
                drag_x = cur_pos.Width - MIN_WIDTH;
            }

            if (cur_pos.Height + drag_y < MIN_HIEGHT)
            {
                drag_y = MIN_HIEGHT - cur_pos.Height;
            }

            return new Area(drag_x, 0, -drag_x, drag_y);
        }

        /// <summary>
        /// Only the size changes, so the top-left corner stays fixed; boundary clamps come first
        /// and minimum-size clamps last, so the minimum wins if both apply.
        /// </summary>
        internal virtual Area CalculateBottomRightOffset(double drag_x, double drag_y, Area cur_pos)
        {
            // scale correct
            if (cur_pos.X + cur_pos.Width + drag_x > this._boundary.X + this._boundary.Width)
            {
                drag_x = this._boundary.X + this._boundary.Width - (cur_pos.X + cur_pos.Width);
            }

            if (cur_pos.Y + cur_pos.Height + drag_y > this._boundary.Y + this._boundary.Height)
            {
                drag_y = this._boundary.Y + this._boundary.Height - (cur_pos.Y + cur_pos.Height);
            }

            // correct minimum
            if (cur_pos.Width + drag_x < MIN_WIDTH)
            {
                drag_x = MIN_WIDTH - cur_pos.Width;
            }

            if (cur_pos.Height + drag_y < MIN_HIEGHT)
            {
                drag_y = MIN_HIEGHT - cur_pos.Height;
            }

            return new Area(0, 0, drag_x, drag_y);
        }

        /// <summary>
        /// Calculate top left offset in uniform
        /// </summary>
        private Area CalculateTopLeftUniformOffset(double drag_x, double drag_y, Area cur_pos)
        {
            // recalculate for uniform
            if (drag_x * this.Ratio > drag_y)
            {
                // The first step ties the two deltas through Ratio and keeps the smaller signed
                // value: with Ratio 1 and drag (10, 4), 10 > 4 so drag_x becomes 4 and the pair is
                // (4, 4).
                drag_x = drag_y / this.Ratio;
            }
            else
            {
                drag_y = drag_x * this.Ratio;
            }

            // move correct
            if (cur_pos.X + drag_x < this._boundary.X)
            {
                drag_x = this._boundary.X - cur_pos.X;
            }

            if (cur_pos.Y + drag_y < this._boundary.Y)
            {
                drag_y = this._boundary.Y - cur_pos.Y;
            }

            // correct scaling
            if (cur_pos.Width - drag_x < MIN_WIDTH)
            {
                drag_x = cur_pos.Width - MIN_WIDTH;
            }

            if (cur_pos.Height - drag_y < MIN_HIEGHT)
            {
                drag_y = cur_pos.Height - MIN_HIEGHT;
            }

            // After clamping, the component with the larger magnitude takes the other's value, so
            // both edges move by the same amount; a clamped pair (-3, -5) becomes (-3, -3).
            if (Math.Abs(drag_x) > Math.Abs(drag_y))
            {
                drag_x = drag_y;
            }
            else if (Math.Abs(drag_y) > Math.Abs(drag_x))
            {
                drag_y = drag_x;
            }

            return new Area(drag_x, drag_y, -drag_x, -drag_y);
        }

        /// <summary>
        /// Calculate top right offset in uniform
        /// </summary>
        private Area CalculateTopRightUniformOffset(double drag_x, double drag_y, Area cur_pos)
        {
            // recalculate for uniform
            if (drag_x * this.Ratio > -drag_y)
            {
                // Width grows by drag_x while height grows by -drag_y, so the two are tied with
                // opposite signs: with Ratio 1 and drag (10, -4), 10 > 4 makes drag_y -10, growing
                // both sides by 10.
                drag_y = -drag_x / this.Ratio;
            }
            else
            {
                drag_x = -drag_y * this.Ratio;
            }

            // move correct
            if (cur_pos.Y + drag_y < this._boundary.Y)
            {
                drag_y = this._boundary.Y - cur_pos.Y;
            }

            // correct scaling
            if (cur_pos.Width + drag_x < MIN_WIDTH)
            {
                drag_x = MIN_WIDTH - cur_pos.Width;
            }

            if (cur_pos.Height - drag_y < MIN_HIEGHT)
            {
                drag_y = cur_pos.Height - MIN_HIEGHT;
            }

            if (cur_pos.X + cur_pos.Width + drag_x > this._boundary.X + this._boundary.Width)
            {
                drag_x = this._boundary.X + this._boundary.Width - (cur_pos.X + cur_pos.Width);
            }

            // The final equalizing keeps opposite signs so that width and height change by the
            // same magnitude; a clamped pair (12, -8) becomes (8, -8).
            if (Math.Abs(drag_x) > Math.Abs(drag_y))
            {
                drag_x = -drag_y;
            }
            else if (Math.Abs(drag_y) > Math.Abs(drag_x))
            {
                drag_y = -drag_x;
            }

            return new Area(0, drag_y, drag_x, -drag_y);
        }

        /// <summary>
        /// Calculate bottom left offset in uniform
        /// </summary>
        private Area CalculateBottomLeftUniformOffset(double drag_x, double drag_y, Area cur_pos)
        {
            // recalculate for uniform
            if (drag_x * this.Ratio > -drag_y)
            {
                // Width grows by -drag_x and height by drag_y; with Ratio 1 and drag (-10, 4), -10
                // > -4 is false, so drag_y becomes 10 and both sides grow by 10.
                drag_x = -drag_y * this.Ratio;
            }
            else
            {
                drag_y = -drag_x / this.Ratio;
            }

            // move correct
            if (cur_pos.X + drag_x < this._boundary.X)
            {
                drag_x = this._boundary.X - cur_pos.X;
            }

            if (cur_pos.Y + cur_pos.Height + drag_y > this._boundary.Y + this._boundary.Height)
            {
                drag_y = this._boundary.Y + this._boundary.Height - (cur_pos.Y + cur_pos.Height);
            }

            // correct scaling
            if (cur_pos.Width - drag_x < MIN_WIDTH)
            {
                drag_x = cur_pos.Width - MIN_WIDTH;
            }

            if (cur_pos.Height + drag_y < MIN_HIEGHT)
            {
                drag_y = MIN_HIEGHT - cur_pos.Height;
            }

            // Same opposite-sign equalizing as the top-right case, so width and height change by
            // equal amounts while the top-right corner stays fixed.
            if (Math.Abs(drag_x) > Math.Abs(drag_y))
            {
                drag_x = -drag_y;
            }
            else if (Math.Abs(drag_y) > Math.Abs(drag_x))
            {
                drag_y = -drag_x;
            }

            return new Area(drag_x, 0, -drag_x, drag_y);
        }

        /// <summary>
        /// Calculate bottom right offset in uniform
        /// </summary>
        private Area CalculateBottomRightUniformOffset(double drag_x, double drag_y, Area cur_pos)
        {
            // recalculate for uniform
            if (drag_x * this.Ratio > drag_y)
            {
                // Both deltas add to the size; with Ratio 1 and drag (10, 4), 10 > 4 so drag_y
                // becomes 10 and the frame grows by 10 each way.
                drag_y = drag_x / this.Ratio;
            }
            else
            {
                drag_x = drag_y * this.Ratio;
            }

            // move correct
            if (cur_pos.X + cur_pos.Width + drag_x > this._boundary.X + this._boundary.Width)
            {
                drag_x = this._boundary.X + this._boundary.Width - (cur_pos.X + cur_pos.Width);
            }

            if (cur_pos.Y + cur_pos.Height + drag_y > this._boundary.Y + this._boundary.Height)
            {
                drag_y = this._boundary.Y + this._boundary.Height - (cur_pos.Y + cur_pos.Height);
            }

            // correct minimum
            if (cur_pos.Width + drag_x < MIN_WIDTH)
            {
                drag_x = MIN_WIDTH - cur_pos.Width;
            }

            if (cur_pos.Height + drag_y < MIN_HIEGHT)
            {
                drag_y = MIN_HIEGHT - cur_pos.Height;
            }

            // Because this runs after the clamps, the final pair takes the value of whichever
            // clamped delta has the smaller magnitude.
            if (Math.Abs(drag_x) > Math.Abs(drag_y))
            {
                drag_x = drag_y;
            }
            else if (Math.Abs(drag_y) > Math.Abs(drag_x))
            {
                drag_y = drag_x;
            }

            return new Area(0, 0, drag_x, drag_y);
        }

        /// <summary>
        /// Only the left edge moves: the origin shifts by drag_x and the width shrinks by it; the
        /// boundary clamp comes first and the minimum second.
        /// </summary>
        internal virtual Area CalculateMiddelLeftOffset(double drag_x, Area cur_pos)
        {
            // move correct
            if (cur_pos.X + drag_x < this._boundary.X)
            {
                drag_x = this._boundary.X - cur_pos.X;
            }

            // correct scaling
            if (cur_pos.Width - drag_x < MIN_WIDTH)
            {
                drag_x = cur_pos.Width - MIN_WIDTH;
            }

            return new Area(drag_x, 0, -drag_x, 0);
        }

        /// <summary>
        /// Only the width changes; the minimum is applied first and the right boundary last, so the
        /// boundary wins if both apply.
        /// </summary>
        internal virtual Area CalculateMiddleRightOffset(double drag_x, Area cur_pos)
        {
            // correct scaling 
            if (cur_pos.Width + drag_x < MIN_WIDTH)
            {
                drag_x = MIN_WIDTH - cur_pos.Width;
            }

            if (cur_pos.X + cur_pos.Width + drag_x > this._boundary.X + this._boundary.Width)
            {
                drag_x = this._boundary.X + this._boundary.Width - (cur_pos.X + cur_pos.Width);
            }

            return new Area(0, 0, drag_x, 0);
        }

        /// <summary>
        /// Top-edge counterpart of the left-edge case: origin Y moves and the height shrinks by the
        /// same amount.
        /// </summary>
        internal virtual Area CalculateMiddleTopOffset(double drag_y, Area cur_pos)
        {
            // move correct
            if (cur_pos.Y + drag_y < this._boundary.Y)
            {
                drag_y = this._boundary.Y - cur_pos.Y;
            }

            // correct scaling
            if (cur_pos.Height - drag_y < MIN_HIEGHT)
            {
                drag_y = cur_pos.Height - MIN_HIEGHT;
            }

            return new Area(0, drag_y, 0, -drag_y);
        }

        /// <summary>
        /// Only the height changes; as with the right edge, the bottom boundary check comes last
        /// and wins over MIN_HIEGHT.
        /// </summary>
        internal virtual Area CalculateMiddleBottomOffset(double drag_y, Area cur_pos)
        {
            // correct scaling 
            if (cur_pos.Height + drag_y < MIN_HIEGHT)
            {
                drag_y = MIN_HIEGHT - cur_pos.Height;
            }

            if (cur_pos.Y + cur_pos.Height + drag_y > this._boundary.Y + this._boundary.Height)
            {
                drag_y = this._boundary.Y + this._boundary.Height - (cur_pos.Y + cur_pos.Height);
            }

            return new Area(0, 0, 0, drag_y);
        }

        /// <summary>
        /// Clamps the delta so each edge stays inside the boundary, left and top first, then right
        /// and bottom, so for a frame larger than the boundary the right and bottom limits win.
        /// Example: boundary (0, 0, 100, 100), cur_pos (75, 10, 20, 20) and drag (10, 0) give a
        /// right edge of 105, so drag_x becomes 5.
        /// </summary>
        internal virtual Area CalculateMoveOffset(double drag_x, double drag_y, Area cur_pos)
        {
            // move correct
            if (cur_pos.X + drag_x < this._boundary.X)
            {
                drag_x = this._boundary.X - cur_pos.X;
            }

            if (cur_pos.Y + drag_y < this._boundary.Y)
            {
                drag_y = this._boundary.Y - cur_pos.Y;
            }

            if (cur_pos.X + cur_pos.Width + drag_x > this._boundary.X + this._boundary.Width)
            {
                drag_x = this._boundary.X + this._boundary.Width - (cur_pos.X + cur_pos.Width);
            }

            if (cur_pos.Y + cur_pos.Height + drag_y > _boundary.Y + this._boundary.Height)
            {
                drag_y = this._boundary.Y + this._boundary.Height - (cur_pos.Y + cur_pos.Height);
            }

            // Size is untouched, so the result is a pure translation.
            return new Area(drag_x, drag_y, 0, 0);
        }

        private void OnDragBegin()
        {
            // Tracking is set before the event so handlers already see IsDragTracking as true.
            this.IsDragTracking = true;

            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave it null.
            var handler = this.DragBegin;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnDragDelta(string drag_action_name, double horizontal_change, double vertical_change)
        {
            // Deltas under 0.01 on both axes are dropped before tracking starts, so a click with
            // negligible jitter raises no DragBegin.
            if (Math.Abs(horizontal_change) < 0.01 && Math.Abs(vertical_change) < 0.01)
            {
                return;
            }

            if (!this.IsDragTracking)
            {
                this.OnDragBegin();
            }

            Area cur_pos, offset;
            var margin = this.Margin;
            // The reported current position uses ActualWidth and ActualHeight, whereas
            // CalculateOffset measures from Width and Height, so the two can differ when layout
            // constrains the size.
            cur_pos = new Area(
                margin.Left,
                this.Margin.Top,
                this.ActualWidth,
                this.ActualHeight
            );
            offset = this.CalculateOffset(
                horizontal_change,
                vertical_change,
                drag_action_name
            );

            // A null offset means this grip does nothing in the current frame type, and no
            // DragDelta is raised.
            if (offset == null)
            {
                return;
            }

            DragChangedEventArgs args = new DragChangedEventArgs(cur_pos, offset, true);
            var handler = this.DragDelta;
            if (handler != null)
            {
                handler(this, args);
            }

            // EnableFrameMove is read after all handlers have run; when it is false the offset has
            // been reported but is not applied, and the frame stays where it was.
            if (args.EnableFrameMove)
            {
                this.ApplyOffset(offset);
            }
        }

        private void OnDragEnd()
        {
            // Without tracking no DragBegin was raised, so DragEnd is skipped to keep begin and
            // end paired.
            if (!this.IsDragTracking)
            {
                return;
            }

            // Cleared before raising, so a handler that queries the frame sees the drag as
            // finished.
            this.IsDragTracking = false;
            var handler = this.DragEnd;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
