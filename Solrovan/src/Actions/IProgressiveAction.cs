/*
 * An action that can also run while reporting to a progress callback.
 */
namespace Solrovan.Actions
{
    public interface IProgressiveAction : IAction
    {
        void DoProgressive(object target, object arguments, IProgressCallback callback);
    }
}
