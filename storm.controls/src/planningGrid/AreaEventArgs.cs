using System;
using System.Drawing;

namespace storm.controls.planningGrid
{
    /// <summary>
    /// An area of a view: the part to redraw, or the point to scroll into sight.
    /// </summary>
    internal class AreaEventArgs : EventArgs
    {
        public readonly Rectangle Rectangle;

        public AreaEventArgs(Rectangle rectangle)
        {
            Rectangle = rectangle;
        }
    }
}
