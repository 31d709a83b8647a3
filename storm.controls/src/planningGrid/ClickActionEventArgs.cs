using System;

namespace storm.controls.planningGrid
{
    /// <summary>
    /// A click action about to be done by the grid; a handler that sets Handled does it instead.
    /// </summary>
    public class ClickActionEventArgs : EventArgs
    {
        public readonly ClickAction Action;
        public bool Handled;

        public ClickActionEventArgs(ClickAction action)
        {
            Action = action;
        }
    }
}
