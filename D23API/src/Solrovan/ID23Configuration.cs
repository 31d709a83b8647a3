namespace Solrovan
{
    /// <summary>
    /// Provides access to D23 instance configuration settings.
    /// </summary>
    public interface ID23Configuration
    {
        /// <summary>
        /// These report which edition of the configuration is active.
        /// </summary>
        bool IsDJinLite();
        bool IsDJinLiteLite();
        bool IsDJinSynergy();
    }
}
