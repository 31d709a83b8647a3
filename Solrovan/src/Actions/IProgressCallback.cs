/*
 * Receives progress from a long operation: status, title and text, a From–To range with a
 * Position, and an optional cancel handle. Progress is the only read-only member.
 */
namespace Solrovan.Actions
{
    public interface IProgressCallback
    {
        string Status { get; set; }
        string Title {get; set;}
        string Text { get; set; }
        double From { get; set; }
        double To { get; set; }
        double Position { get; set; }
        double Progress { get; }
        ICancellable Cancellable { get; set; }
    }
}
