/*
 * Provides two disposable IFeature parts with metadata. Each one logs when it is built, when it
 * runs and when it is disposed, so the trace shows whether an importer got a shared part or one
 * made by a factory.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace Configurator
{
    [Export(typeof(IFeature))]
    [CreatureExportMetadata(typeof(Exporter), typeof(Parameters2))]
    public class Exporter : Instanced, IFeature, IDisposable
    {
        public Exporter()
            : base()
        {
            Log("Exporter instance");
        }

        public void DoFeature()
        {
            Log("Do feature");
        }

        /// <summary>
        /// Runs when the container or an export lifetime context releases this part.
        /// </summary>
        public void Dispose()
        {
            Log("Dispose");
        }
    }

    [CreatureExportMetadata(typeof(Exporter2),typeof(Parameters1))]
    [Export(typeof(IFeature))]
    public class Exporter2 : Instanced, IFeature, IDisposable
    {
        public Exporter2()
            : base()
        {
            Log("Exporter2 instance");
        }

        public void DoFeature()
        {
            Log("Do feature");
        }

        public void Dispose()
        {
            Log("Dispose");
        }
    }
}
