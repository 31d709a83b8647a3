using System.Collections.Generic;

namespace Solrovan
{
    /// <summary>
    /// The media base's tree of named XML values (MdbEngine.GetDataTreeTable). Paths are node
    /// names joined with '\'.
    /// </summary>
    public interface IDataTreeTable
    {
        List<DataTreeItem> GetChildren(string path);
        void SetNode(string path, string xml_val);
    }
}
