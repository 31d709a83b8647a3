/*
 * Factory for sources of type "Event". It offers no predefined sources. It builds a source from
 * XML through EventParametersSource.SetSettings and returns null when that reports failure.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
	internal class EventParametersSourceFactory : ISourceFactory
    {
		public string SourceTypeName
		{
			get { return "Event"; }
		}

		public List<ParametersSource> CreateSources()
		{
			List<ParametersSource> sources = new List<ParametersSource>();

			return sources;
		}

		public ParametersSource CreateSource(XElement el, string pluginsUID)
		{
			EventParametersSource source = new EventParametersSource();
 
			if (source.SetSettings(el, pluginsUID))
			{
				return source;
			}
			else
			{
				return null;
			}
		}
    }
}
