/*
 * A uniquely identified object that also has a settable title.
 */
namespace Solrovan
{
    public interface INamedUnique : IUnique
    {
        string Title { get; set; }
    }
}
