/*
 * Builds MEF ExportFactory objects from a container by hand: each factory call asks the container
 * for a fresh NonShared export of the T contract and returns the instance together with an action
 * that releases that export again. The contract name defaults to the one MEF derives from T when
 * none is given.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;

namespace Infrastructure.MEF
{
    public static class CompositionContainerExtensions
    {
        public static ExportFactory<T> GetExportFactory<T>(this CompositionContainer container)
        {
            return container.GetExportFactory<T>(null);
        }

        public static ExportFactory<T> GetExportFactory<T>(this CompositionContainer container, string contractName)
        {
            var importDefinition =
                new ContractBasedImportDefinition(contractName ?? AttributedModelServices.GetContractName(typeof(T)),
                                                  AttributedModelServices.GetTypeIdentity(typeof(T)), null,
                                                  ImportCardinality.ExactlyOne, false, false, CreationPolicy.NonShared);


            // The import definition is created once and reused for every export the factory makes;
            // releasing through the container lets it dispose the non-shared part when the caller
            // disposes the export.
            return new ExportFactory<T>(() =>
                                            {
                                                var export =
                                                    container.GetExports(importDefinition).FirstOrDefault();
                                                var item1 = (T)export.Value;
                                                return Tuple.Create(item1, (Action)(() => container.ReleaseExport(export)));
                                            });
        }
    }
}
