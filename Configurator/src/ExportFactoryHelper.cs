/*
 * Turns MEF export factories with creature metadata into type descriptions with creators, copying
 * the settings type's data-contract name and namespace into the description when they are valid.
 * CreateInstanceOf creates an export from the first factory whose type id equals the given one, or
 * returns null.
 */
namespace Configurator
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    class ExportFactoryHelper
    {
        public static List<CreatureTypeCreator> GetTypesFromExportFactory<TImport>(IEnumerable<ExportFactory<TImport, ICreatureMetadata>> factories)
        {
            // The factories are enumerated twice, once to size the list and once to fill it.
            var num_factories = factories.Count();
            if(num_factories == 0)
            {
                return new List<CreatureTypeCreator>(0);
            }
            var result = new List<CreatureTypeCreator>(num_factories);
            foreach(var factory in factories)
            {
                var x = new CreatureTypeCreator();
                x.Type = new CreatureTypeInfo(factory.Metadata);
                x.SettingsType = factory.Metadata.SettingsType;
                
                if(factory.Metadata.SettingsType != null)
                {
                    var nan = NameAndNamespace.CreateFromType(factory.Metadata.SettingsType);

                    if(nan.Valid)
                    {
                        x.Type.TypeInfo.SettingsDCName = nan.Name;
                        x.Type.TypeInfo.SettingsDCNamespace = nan.Namespace;
                    }
                }
                // The creator makes a fresh export from this factory on every call.
                x.Creator = new MefCreatureFactory<TImport>(factory);
                result.Add(x);
            }
            return result;
        }

        public static ExportLifetimeContext<TImport> CreateInstanceOf<TImport>(string type_uid, IEnumerable<ExportFactory<TImport, ICreatureMetadata>> factories)
        {
            foreach(var i in factories)
            {
                if(i.Metadata.CreatureTypeId == type_uid)
                {
                    // The caller owns the returned lifetime context and disposes it to release the
                    // export.
                    return i.CreateExport();
                }
            }
            return null;
        }
    }
}
