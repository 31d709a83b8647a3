using Res = ValueRemoteSource.Client.Properties.Resources;
using D3API.Common;
using Solrovan.Helpers;

namespace ValueRemoteSource.Client.Model
{
    /// <summary>
    /// Источник документа
    /// </summary>
    public enum DocumentSourceEnum
    {
         /// <summary>
         /// Web
         /// </summary>
         Web,
         /// <summary>
         /// Файловая система 
         /// </summary>
         [LocalizedDescription("FileSystem",typeof(Res))] FileSystem
    }
}
