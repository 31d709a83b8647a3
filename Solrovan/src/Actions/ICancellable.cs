/*
 * Lets a running operation be asked to stop, and reports whether that was requested.
 */
namespace Solrovan.Actions
{
    public interface ICancellable
    {
        void Cancel();
        bool IsCancelRequested { get; }
    }
}
