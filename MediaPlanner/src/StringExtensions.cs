namespace MediaPlanner
{
    internal static class StringExtensions
    {
        /// <summary>string.Format with the string as its format.</summary>
        public static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
