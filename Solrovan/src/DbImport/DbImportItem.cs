namespace Solrovan.DbImport
{
    /// <summary>
    /// One item of a media base import (a news text), handed to the IDbImportPreprocessor plug-ins.
    /// </summary>
    public class DbImportItem
    {
        public string Body { get; set; }

        public DbImportItem()
        {
        }

        public DbImportItem(DbImportItem src)
        {
            Body = src.Body;
        }
    }
}
