/*
 * Abstract Grid base that the signed and unsigned user button views derive from.
 */
using System.Windows.Controls;

namespace BriraVik.NewDesign.UserButtons.Buttons.View
{
    public abstract class BaseUserButtonView : Grid
    {
    }
}
