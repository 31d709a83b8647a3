/*
 * Keeps the list of parameter sources together with the factories that build them, matched by
 * SourceTypeName. The default constructor fills Sources with each factory's own sources. The XML
 * constructor rebuilds Sources from saved "Source" elements. If loading fails partway, the
 * collection falls back to defaults plus factory-created sources. GetXml wraps each source's XML
 * in a "Sources" element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
    internal class SourceCollection : ISettings
    {
        public List<ParametersSource> Sources { get; set; }

        /// <summary>
        /// Reset on each SetDefaultSettings call to one schedule factory and one event factory, in
        /// that order.
        /// </summary>
        public List<ISourceFactory> Factories{ get; set; }

        public SourceCollection()
        {
            SetDefaultSettings();
            CreateSources();
        }

        public SourceCollection(XElement el, string pluginUID)
        {
            SetDefaultSettings();
            SetSettings(el, pluginUID);
        }

        /// <summary>
        /// Appends to Sources without clearing it, so calling this twice duplicates the sources.
        /// </summary>
        public void CreateSources()
        {
            Factories.ForEach(x => Sources.AddRange(x.CreateSources()));
        }

        public XElement GetXml()
        {
            List<XElement> sources = new List<XElement>();
            Sources.ForEach(x => sources.Add(x.GetXml()));

            XElement xEl = new XElement("Sources", sources);
            
            return xEl;
        }

        public bool SetSettings(XElement el, string pluginUID)
        {
            try
            {
                if (el == null)
                    throw new ArgumentNullException("ParametersSources settings are not set.");

                // Each child element is treated as one saved source. A child without
                // SourceTypeName throws, and the catch below handles it.
                foreach (XElement xSource in el.Elements())
                {
                    XElement sourceTypeX = xSource.Element("SourceTypeName");
                    string sourceType = sourceTypeX.Value;

                    // The first factory with an equal SourceTypeName wins. Entries with an unknown
                    // type, or for which the factory returns null, are skipped silently.
                    ISourceFactory facory = Factories.Find(x => x.SourceTypeName == sourceType);

                    if (facory != null)
                    {
                        ParametersSource source = facory.CreateSource(xSource, pluginUID);

                        if (source != null)
                        {
                            Sources.Add(source);
                        }
                    }
                }

                return true;
            }
            catch (Exception exc)
            {
                MPluginsCommon.ParseSettingsError(pluginUID, exc);
                // Sources added before the failure are discarded by the reset, and factory
                // defaults are created instead.
                SetDefaultSettings();
                CreateSources();
                return false;
            }
        }

        public void SetDefaultSettings()
        {
            Factories = new List<ISourceFactory>();
            Sources = new List<ParametersSource>();

            Factories.Add(new ScheduleParametersSourceFactory());
            Factories.Add(new EventParametersSourceFactory());
        }
    }
}
