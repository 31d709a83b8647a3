/*
 * Holds the shared ClickAction instance that identifies showing the context menu in bindings.
 */
namespace storm.controls.planningGrid {
    public static class BaseGridClickActions {
        public static readonly ClickAction ShowContextMenu = new ClickAction();
    }
}
