/*
 * Contract for anything that shows a waiting panel with a settable message.
 */
namespace BriraVik.CustomControls
{
    public interface IWaitingPanel
    {
        string WaitingPanelMessage { get; set; }
    }
}
