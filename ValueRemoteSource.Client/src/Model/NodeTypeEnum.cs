using Res = ValueRemoteSource.Client.Properties.Resources;
using D3API.Common;
using Solrovan.Helpers;
using ValueRemoteSource.Client.ViewModel;

namespace ValueRemoteSource.Client.Model
{
    /// <summary>
    /// Название объекта дерева необходимо для дальнейшей десериализации объекта при инициализации.
    /// </summary>
    public enum NodeTypeEnum
    {
        /// <summary>
        /// Корневой узел дерева конфигурации.
        /// </summary>
        Root,        
        /// <summary>
        /// Узел дерева, соответствующий объекту типа <see cref="DataSourcePropertyTreeNode"/>.
        /// </summary>
        [LocalizedDescription("DataSource", typeof(Res))] DataSource,
        /// <summary>
        /// Узел дерева, соответствующий объекту типа <see cref="VariablePropertyTreeNode"/>.
        /// </summary>
        [LocalizedDescription("Variable",typeof(Res))] Variable,
        /// <summary>
        /// Узел дерева, соответствующий объекту типа <see cref="SelectorPropertyTreeNode"/>.
        /// </summary>
        [LocalizedDescription("Selector",typeof(Res))] Selector     
    }
}
