/*
 * Builds a property-editor layout for an object. A PropertyLayoutHelperBase produces the basic
 * layout, and an object that implements IPropertyBuilder then reworks it with access to the
 * IMdbProvider. MEF shares one instance of this helper.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Contracts;
using Contracts.Settings;

namespace TORBEVIA.Core.Settings
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof (IPropertyLayoutHelper))]
    class PropertyLayoutHelper : IPropertyLayoutHelper
    {
        private readonly IMdbProvider _mdbProvider;
        private readonly PropertyLayoutHelperBase _layoutHelperBase;

        [ImportingConstructor]
        public PropertyLayoutHelper(IMdbProvider mdbProvider)
        {
            // The provider is required because CompletePropertyLayout passes it to every
            // IPropertyBuilder.
            if ((_mdbProvider = mdbProvider) == null)
                throw new ArgumentNullException("Can't import mdbProvider.");

            _layoutHelperBase = new PropertyLayoutHelperBase();
        }
        
        public IPropertyLayout TryBuildPropertyLayout(object obj)
        {
            var stopWatch = new Stopwatch();

            try
            {
                stopWatch.Start();

                var layout = _layoutHelperBase.TryBuildPropertyLayout(obj);

                // Returns null when the base helper builds nothing; otherwise the layout an
                // IPropertyBuilder returns replaces the base layout outright.
                if (layout == null)
                {
                    return null;
                }

                layout = CompletePropertyLayout(obj, layout);

                return layout;
            }
            finally
            {
                stopWatch.Stop();
            }
        }

        private IPropertyLayout CompletePropertyLayout(object obj, IPropertyLayout layout)
        {
            var pb = obj as IPropertyBuilder;
            if (pb != null)
            {
                layout = pb.Build(_mdbProvider, layout);
            }
            return layout;
        }
    }
}
