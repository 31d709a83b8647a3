/*
 * Finds the editor view model for a data type: MEF supplies one shared resolver with all exported
 * editor factories, each paired lazily with its metadata, and GetViewModel takes the first whose
 * metadata Type equals the requested type, or returns null if none does.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Contracts.Editors;
using TORBEVIA.Core;

namespace Infrastructure.Editors
{
    [Export(typeof(IEditorResolver))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class EditorResolver : IEditorResolver
    {
        protected readonly SettingsManager SettingsManager;
        protected readonly IEnumerable<Lazy<IEditorFactory, IEditorFactoryMetadata>> EditorFactories;

        [ImportingConstructor]
        public EditorResolver(SettingsManager _SettingsManager, [ImportMany]IEnumerable<Lazy<IEditorFactory, IEditorFactoryMetadata>> _EditorFactories)
        {
            if (_SettingsManager == null)
                throw new ArgumentNullException("SettingsManager");

            SettingsManager = _SettingsManager;


            if (_EditorFactories == null)
                throw new ArgumentNullException("EditorFactories");

            EditorFactories = _EditorFactories;
        }

        public IEditorTypeViewModel GetViewModel(Type type)
        {
            // The type match is exact, so a factory registered for a base type is not chosen for a
            // derived one; reading Metadata does not create the factory, only Value below does.
            var factoryItem = EditorFactories.FirstOrDefault(x => x.Metadata.Type == type);

            if (factoryItem == null)
                return null;

            var viemodel = factoryItem.Value.CreateViewModel();
            return viemodel;
        }

    }
}
