/*
 * Declares an object carrying a readable and writable integer sort index.
 */
namespace Contracts
{
    public interface ISort
    {
        int SortIndex { get; set; }
    }
}
