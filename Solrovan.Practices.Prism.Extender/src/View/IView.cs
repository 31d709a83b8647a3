/*
 * Minimal view contract: a view exposes only a settable binding DataContext.
 */
namespace Solrovan.Practices.Prism.Extender.View 
{
    public interface IView 
    {
        object DataContext { get; set; }
    }
}
