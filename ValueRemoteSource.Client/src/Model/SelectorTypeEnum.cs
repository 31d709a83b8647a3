using Res = ValueRemoteSource.Client.Properties.Resources;
using D3API.Common;
using Solrovan.Helpers;

namespace ValueRemoteSource.Client.Model
{
    /// <summary>
    /// Тип селектора
    /// </summary>
    public enum SelectorTypeEnum
    {
        /// <summary>
        /// XPath
        /// </summary>
        XPath,
        /// <summary>
        /// Regular expression
        /// </summary>
        RegExp
    }
}
