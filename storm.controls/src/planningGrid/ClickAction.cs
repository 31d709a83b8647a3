using System;

namespace storm.controls.planningGrid
{
    /// <summary>
    /// An action done on a mouse click; the instances in BaseGridClickActions and
    /// PlanningGridClickActions are compared by reference.
    /// </summary>
    [Serializable()]
    public class ClickAction
    {
        public ClickAction() { }
    }
}
