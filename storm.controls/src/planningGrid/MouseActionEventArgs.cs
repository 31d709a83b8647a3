using System;

namespace storm.controls.planningGrid
{
    /// <summary>
    /// A mouse action about to be done by the grid; a handler that sets Handled does it instead.
    /// </summary>
    public class MouseActionEventArgs : EventArgs
    {
        public readonly MouseAction Action;
        public bool Handled;

        public MouseActionEventArgs(MouseAction action)
        {
            Action = action;
        }
    }
}
