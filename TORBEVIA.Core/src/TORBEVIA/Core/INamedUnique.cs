/*
 * Contract for uniquely identified objects that also carry a settable Title.
 */
namespace TORBEVIA.Core
{
    public interface INamedUnique : IUnique
    {
        string Title { get; set; }
    }
}
