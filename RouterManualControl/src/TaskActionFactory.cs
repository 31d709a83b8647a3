/*
 * Picks which action class to create for a stored "action" node by the type-specific child it
 * contains, checking commutation, then preset, then macros; it returns null when none is found,
 * and the new object stays empty until Load is called on it.
 */
using D3API.Common.ValueContainer;
using Solrovan;

namespace RouterManualControl
{
    #region TaskActionFactory
    public class TaskActionFactory
    {
        private TaskActionFactory()
        {
        }
        static public ITaskAction CreateAction(IValueContainer actionItem)
        {
            if (actionItem.FindNode("commutation_action") != null)
                return new CommutationAction();
            if (actionItem.FindNode("preset_action") != null)
                return new PresetAction();
            if (actionItem.FindNode("macros_action") != null)
                return new MacrosAction();
            return null;
        }
    }
    #endregion
}
