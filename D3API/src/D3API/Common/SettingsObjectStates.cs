/*
 * Lists whether a settings object is present, newly added or marked as deleted.
 */
namespace D3API.Common {
	public enum SettingsObjectStates {
		Present = 0,
		New = 1,
		Deleted = 2
	}
}
