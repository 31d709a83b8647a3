/*
 * Declares a single method that loads something by a string name.
 */
namespace Contracts
{
    public interface ILoadView
    {
        void Load(string Name);
    }
}
