namespace Controls.Services
{
    using Controls.DialogsNs.Common;
    using TORBEVIA.Diagnostics;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Windows;

    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IDialogModelViewMappingService))]
    class DialogModelViewMappingService : IDialogModelViewMappingService
    {
        Dictionary<Type, Type> mappings = new Dictionary<Type, Type>();

        /// <summary>
        /// Looks up by the runtime type of the view model, not by T, so a derived model needs its
        /// own registration.
        /// </summary>
        public Type GetMapping<T>(T viewModel)
           where T : IDialogViewModel
        {
            if (viewModel == null) throw new ArgumentNullException();

            Type viewType = viewModel.GetType();
            Type mappedType = null;

            if (mappings.TryGetValue(viewType, out mappedType))
                return mappedType;

            // If we are in debug, it's better to get an assertion then an exception
            Debug.Assert(mappedType != null);

            // Reached only when the type has no registration.
            throw new Exception("Dialog type not found");
        }

        public void RegisterMapping<T, U>()
           where T : IDialogViewModel
           where U : Window
        {
            // Registering the same view model type twice replaces the existing mapping.
            mappings[typeof(T)] = typeof(U);
        }
    }
}
