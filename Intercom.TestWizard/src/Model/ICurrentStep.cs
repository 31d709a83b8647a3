/*
 * Contract for one wizard step, which can be checked, completed, reset, skipped and disposed, and
 * links back to its container.
 */
namespace Intercom.TestWizard.Model
{
    using System;
    using System.Text;
    public interface ICurrentStep : IDisposable
    {
        string Title { get; }
        bool CheckState(StringBuilder sb = null);
        ICurrentStep PreviousStep { get; }
        void CompleteStep();
        void ResetStep(params object[] prms);
        IStepsContainer Container { get; }
        void SkipStep();
    }
}
