using System.Collections.Generic;

namespace CommonUtils.ModelProviders.Caches
{
    /// <summary>
    /// Простой и регрессивный кэш для моделей,
    /// не знает срок годности модели и не имеет лимитов по памяти.
    /// Данный кэш хранит только ссылку на обект, не создавая
    /// копию. 
    /// </summary>
    public class SimpleModelCache<T> : BaseModelCache, IModelCache<T> where T : BaseModel
    {
        public SimpleModelCache() { }

        /// <summary>
        /// Duplicate Ids in the collection throw from Set, partway through filling.
        /// </summary>
        public SimpleModelCache(IEnumerable<T> collection)
        {
            foreach (var model in collection)
            {
                Set(model);
            }
        }

        private readonly Dictionary<int, T> _cache = new Dictionary<int, T>();

        /// <summary>
        /// Возвращает коллекцию закэшированных объектов
        /// </summary>
        public Dictionary<int, T>.ValueCollection Values { get { return _cache.Values; } }

        /// <summary>
        /// Добавить модель в кэш
        /// </summary>
        public void Set(T model)
        {
            // Add, not the indexer: a second model with a cached Id throws ArgumentException. The
            // key is the Id at the time of Set, so later Id changes do not move the entry.
            _cache.Add(model.Id, model);
        }

        /// <summary>
        /// Получить модель по ID. 
        /// </summary>
        /// <param name="id">ID модели для получения объекта</param>
        /// <param name="model"> Возвращает ссылку на объект модели. 
        /// В случае если модели нет в кэше - она равна <value="null"/></param>
        /// <returns> Значение <value="true"/> если модель в кэше 
        /// или <value="false"/>, если такой модели нет в кэше</returns>
        public bool Get(int id, out T model)
        {
            // model is null whenever false is returned.
            model = null;
            if (!_cache.ContainsKey(id)) return false;
            model = _cache[id];
            return true;
        }

        /// <summary>
        /// Очищает кэш
        /// </summary>
        public override void Clear()
        {
            _cache.Clear();
        }
    }
}
