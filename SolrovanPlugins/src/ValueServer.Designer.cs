namespace Solrovan.Plugins
{
    partial class ValueServer
    {
    }
}
