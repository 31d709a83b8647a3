/*
 * Event data for one drag step, carrying the new area, the offset area and whether the frame may
 * move.
 */
using System;

namespace BriraVik.NewDesign.Buttons.Views.Support
{
    public class DragChangedEventArgs : EventArgs
    {
        public Area NewPosition { get; set; }
        public Area Offset { get; set; }
        public bool EnableFrameMove { get; set; }

        /// <summary>
        /// enable_frame_move defaults to true when the caller omits it.
        /// </summary>
        public DragChangedEventArgs(Area new_position, Area offset, bool enable_frame_move = true)
        {
            NewPosition = new_position;
            Offset = offset;
            EnableFrameMove = enable_frame_move;
        }
    }
}
