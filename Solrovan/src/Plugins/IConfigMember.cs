using System;

namespace Solrovan.Plugins
{
    /// <summary>
    /// A config participant that parses string lines before ConfigFinished.
    /// </summary>
    public interface IConfigMember : IConfigPart
    {
        /// <summary>
        /// Process several config sring
        /// </summary>
        /// <param name="strings">array of string</param>
        /// <returns>true if process some strings in this string</returns>
        bool ProcessConfig(String[] strings);
    }
}
