/*
 * Describes a titled settings holder whose presence state can be read and changed.
 */
namespace D3API.Common {
	public interface ISettingsObject {
		string Title { get; }
		object Settings { get; set; }
		SettingsObjectStates State { get; set; }
	}
}
