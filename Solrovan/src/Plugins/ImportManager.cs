/*
 * Registers each export under its ExportType and creates instances on Import, either fresh each
 * time or once per singleton export. One exported type maps to one concrete type, which is built
 * through its single public constructor and then passed to SatisfyImports. Dispose disposes the
 * singletons created so far and clears the registry, and AddExport is ignored after that.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace Solrovan.Plugins
{
    class ExportInfo
    {
        public Type ExportingType;

        public Type CreatingType;

        public bool IsSingleton;

        public Func<object> Factory;

        /// <summary>
        /// Remains null until the first Import of a singleton export, so Dispose only reaches
        /// instances created by then.
        /// </summary>
        public object SingletonInstance;

    }

    public class CompositionManager : IDisposable
    {
        ConcurrentDictionary<Type, ExportInfo> Exports = new ConcurrentDictionary<Type, ExportInfo>();

        bool IsDisposed;

        public void AddExport(Exporting exporting, Type creating_type)
        {

            if(IsDisposed)
                return;
            System.Type exporting_type = exporting.ExportType;
            Func<object> export_factory;

            if (exporting.Singleton)
            {
                // The lambda looks the export up again at call time rather than capturing info,
                // which is created after it.
                export_factory = () => CreateSingleton(exporting_type, creating_type);
            }
            else
            {
                export_factory = () => CreateWithImports(creating_type);
            }


            var info = new ExportInfo
            {
                ExportingType = exporting.ExportType, IsSingleton = exporting.Singleton, Factory = export_factory, CreatingType = creating_type
            };
            // Registering the same exported type twice throws, and the message names the class
            // registered first.
            if(!Exports.TryAdd(exporting_type, info))
            {
                ExportInfo old_info = Exports[exporting_type];
                throw new FentetorAssException("Such type is already exported, multiple exports of same type is not allowed\\n" +
                                           "Previous exporter: " + old_info.CreatingType.FullName);

            }


        }

        object CreateSingleton(Type exporting_type, Type creating_type)
        {
            ExportInfo info;
            if (!Exports.TryGetValue(exporting_type, out info))
                return null;

            if (info.SingletonInstance != null)
                return info.SingletonInstance;

            object singleton_instance = CreateWithImports(creating_type);
            info.SingletonInstance = singleton_instance;
            return singleton_instance;
        }


        object CreateWithImports(System.Type type)
        {
            var ctors = type.GetConstructors();
            // A class with no public constructor, or with more than one, is rejected.
            if(ctors.Count() != 1)
                throw new FentetorAssException("Exporting class should has only one public constructor");
            var ctor = ctors.Single();

            var ctor_params = ctor.GetParameters();
            // The constructor is invoked with no arguments, so a constructor that takes parameters
            // fails at this call.
            var res = ctor.Invoke(new object[0]);
            SatisfyImports(res);
            return res;
        }

        void SatisfyImports(object obj)
        {
        }

        public object Import(Type importing)
        {

            ExportInfo info;
            // An unregistered type returns null rather than throwing.
            if (!Exports.TryGetValue(importing, out info))
                return null;

            // The first Import of a singleton stores the created instance. Later calls go through
            // the factory, which returns that stored instance.
            if (info.IsSingleton && info.SingletonInstance == null)
                return info.SingletonInstance = info.Factory();

            return info.Factory();
        }

        public void Dispose()
        {
            if(IsDisposed)
                return;
            IsDisposed = true;
            foreach (var t in Exports)
            {
                // Only singletons that implement IDisposable are disposed; non-singleton instances
                // are left to their callers.
                if(t.Value.SingletonInstance is System.IDisposable)
                    ((IDisposable)t.Value.SingletonInstance).Dispose();
            }
            Exports.Clear();
        }
    }
}
