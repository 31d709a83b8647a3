/*
 * A single parameterless Export call for an exporting component.
 */
namespace Solrovan.Plugins
{
    public interface IExporting
    {
        void Export();
    }
}
