/*
 * Factory contract for ParametersSource objects, identified by SourceTypeName: one built from an
 * XML element and plugin UID, or a list built without input.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
    /// <summary>
    /// Фабрика источников параметров.
    /// </summary>
    internal interface ISourceFactory
    {
        string SourceTypeName { get; }

        ParametersSource CreateSource(XElement el, string pluginsUID);

        List<ParametersSource> CreateSources();
    }
}
