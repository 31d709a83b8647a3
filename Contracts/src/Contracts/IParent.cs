/*
 * Declares an object that exposes its parent, which is also an IParent.
 */
namespace Contracts
{
    public interface IParent
    {
        IParent Parent { get; }
    }
}
