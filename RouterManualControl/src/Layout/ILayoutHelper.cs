/*
 * Exposes the selected ILayoutItem and the IUserSettings together.
 */
using System.Windows.Forms;

namespace RouterManualControl.Layout
{
    public interface ILayoutHelper
    {
        ILayoutItem SelectedLayoutItem { get; set; }
        IUserSettings UserSettings { get; set; }
    }
}
