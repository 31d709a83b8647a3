/*
 * Lazily builds and remembers one model provider per model type, using factories supplied by a
 * subclass, and gives each provider a cache kept per type that ClearCache can empty all at once.
 * GetProviderOf calls Build on the first request for a type; Build invokes the factory, then
 * creates or reuses that type's cache through CreateCache and hands it to the provider via
 * SetCache.
 */
using System;
using System.Collections.Generic;
using CommonUtils.ModelProviders.Caches;

namespace CommonUtils.ModelProviders.Factories
{
    /// <summary>
    /// Хранилище фабрик для создания поставщиков моделей
    /// </summary>
    public abstract class BaseStorage : IStorage
    {
        private readonly Dictionary<Type, object> _modelCashes = new Dictionary<Type, object>();

        private readonly Dictionary<Type, object> _providers = new Dictionary<Type, object>();

        protected abstract Dictionary<Type, Func<object>> ProviderFactories { get; }
        protected abstract IModelCache<T> CreateCache<T>() where T : BaseModel;

        /// <summary>
        /// Получение поставщика модели
        /// </summary>
        public IModelProvider<T> GetProviderOf<T>() where T : BaseModel
        {
            var type = typeof(T);
            // A null result from Build is stored as well, so a factory that returned null is not
            // called again and later requests also return null.
            if (!_providers.ContainsKey(type)) _providers.Add(type, Build<T>());
            return _providers[type] as IModelProvider<T>;
        }

        /// <summary>
        /// Очищает кэш всех поставщиков
        /// </summary>
        public void ClearCache()
        {
            foreach (var modelCash in _modelCashes.Values)
            {
                var cache = modelCash as BaseModelCache;
                if (cache != null)
                    cache.Clear();
            }
        }

        private IModelProvider<T> Build<T>() where T : BaseModel
        {
            var type = typeof(T);
            // Asking for a type with no registered factory throws NotImplementedException, and
            // nothing is stored.
            if (!ProviderFactories.ContainsKey(type)) throw new NotImplementedException();
            var provider = ProviderFactories[type]?.Invoke() as IModelProvider<T>;
            if (provider == null) return null;
            // The cache is created only after the factory yields a provider, so a failed build
            // leaves no cache behind.
            if (!_modelCashes.ContainsKey(type)) _modelCashes.Add(type, CreateCache<T>());
            provider.SetCache(_modelCashes[type] as IModelCache<T>);
            return provider;
        }
    }
}
