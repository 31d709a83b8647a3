namespace System.Text
{
    /// <summary>
    /// One StringBuilder per thread, reused for short strings: Acquire, append, then GetStringAndRelease.
    /// </summary>
    public static class StringBuilderCache
    {
        private const int MaxBuilderSize = 360;

        [ThreadStatic]
        private static StringBuilder _cachedInstance;

        public static StringBuilder Acquire(int capacity = 16)
        {
            if (capacity <= MaxBuilderSize)
            {
                var sb = _cachedInstance;
                if (sb != null && capacity <= sb.Capacity)
                {
                    _cachedInstance = null;
                    sb.Clear();
                    return sb;
                }
            }
            return new StringBuilder(capacity);
        }

        public static string GetStringAndRelease(StringBuilder sb)
        {
            var result = sb.ToString();
            if (sb.Capacity <= MaxBuilderSize)
                _cachedInstance = sb;
            return result;
        }
    }
}
