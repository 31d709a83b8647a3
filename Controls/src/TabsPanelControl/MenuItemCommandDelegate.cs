/*
 * Callback signature that takes one PropertyEditorMenuItem, returns nothing, and is visible only
 * inside this assembly.
 */
namespace Controls.TabsPanelControl
{
	internal delegate void MenuItemCommandDelegate(PropertyEditorMenuItem item);
}
