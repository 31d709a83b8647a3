/*
 * Exposes whichever step the wizard is currently showing to callers.
 */
namespace Intercom.TestWizard.Model
{
    public interface IStepsContainer
    {
        ICurrentStep CurrentStep { get; }
    }
}
