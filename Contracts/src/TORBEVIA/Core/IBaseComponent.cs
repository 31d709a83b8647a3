/*
 * Extends IUnique with a Shutdown method that takes no arguments.
 */
namespace TORBEVIA.Core
{
    public interface IBaseComponent : IUnique
    {
        void Shutdown();
    }
}
