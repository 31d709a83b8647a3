/*
 * Four frame kinds: collapsed, common, uniform resize only, or move only.
 */
namespace BriraVik.NewDesign.Buttons.Views.Support
{
    public enum FrameType
    {
        Collapsed,
        Common,
        UniformResizeOnly,
        MoveOnly
    }
}
