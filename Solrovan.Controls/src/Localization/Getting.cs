namespace Solrovan.Localization
{
    /// <summary>
    /// Picks the English or the Russian text of a pair by the language the host set (a Windows
    /// LCID, as Solrovan.Sys.Configuration.GetCurrentCulture gives it; 0x419 is Russian).
    /// </summary>
    public static class Getting
    {
        private static int _CurrentCultureName = 1033;

        public static int CurrentCultureName
        {
            get { return _CurrentCultureName; }
            set { _CurrentCultureName = value; }
        }

        public static string EO(string english, string russian)
        {
            return _CurrentCultureName == 0x419 ? russian : english;
        }
    }
}
