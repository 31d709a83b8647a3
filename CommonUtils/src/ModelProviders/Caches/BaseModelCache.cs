namespace CommonUtils.ModelProviders.Caches
{
    /// <summary>
    /// Non-generic base, so BaseStorage can clear caches of any model type in one loop.
    /// </summary>
    public abstract class BaseModelCache
    {
        /// <summary>
        /// Очищает кэш
        /// </summary>
        public abstract void Clear();
    }
}
