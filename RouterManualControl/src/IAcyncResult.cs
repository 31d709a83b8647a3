/*
 * Receiver passed to the TryToSave delegates; ShowResult takes an untyped result object and
 * subscribers listen through OnAcyncResultEvent.
 */
namespace RouterManualControl
{
    public interface IAcyncResult
    {
        event AcyncResultEvent OnAcyncResultEvent;
        void ShowResult(object result);
    }
}
