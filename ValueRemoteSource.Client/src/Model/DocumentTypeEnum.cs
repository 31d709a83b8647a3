using Res = ValueRemoteSource.Client.Properties.Resources;
using D3API.Common;
using Solrovan.Helpers;

namespace ValueRemoteSource.Client.Model
{
    /// <summary>
    /// Перечисление, содержащее тип документа
    /// </summary>
    public enum DocumentTypeEnum
    {
        /// <summary>
        /// XML
        /// </summary>
        XML,        
        /// <summary>
        /// Текст
        /// </summary>
        [LocalizedDescription("PlainText",typeof(Res))] PlainText
    }
}
