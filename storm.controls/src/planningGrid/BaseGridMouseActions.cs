/*
 * Holds shared MouseAction instances for new selection, adding to a selection and starting
 * drag-and-drop; BaseGrid's default bindings use them.
 */
namespace storm.controls.planningGrid {
    public static class BaseGridMouseActions {
        public static readonly MouseAction NewSelection = new MouseAction();
        public static readonly MouseAction AddSelection = new MouseAction();
        public static readonly MouseAction BeginDragDrop = new MouseAction();
    }
}
