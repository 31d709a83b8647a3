namespace Solrovan.DbImport
{
    /// <summary>
    /// Interface for plugins for preprocessing of import.
    /// </summary>
    public interface IDbImportPreprocessor
    {
        /// <summary>
        /// Process modifies import info item
        /// </summary>
        DbImportItem Process(DbImportItem src, string source_name);
    }
}
