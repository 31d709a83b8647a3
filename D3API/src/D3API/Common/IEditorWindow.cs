/*
 * Declares an editor window that is tuned from a sequence of settings objects.
 */
using System.Collections.Generic;

namespace D3API.Common {

	public interface IEditorWindow {
		void Tune(IEnumerable<ISettingsObject> settingsObjects);
	}

}
