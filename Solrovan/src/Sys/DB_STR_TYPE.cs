/*
 * Chooses the ODBC or ADO.NET form of a database connection string.
 */
namespace Solrovan.Sys
{
    public enum DB_STR_TYPE
    {
	    DB_STR_TYPE_ODBC = 0,
	    DB_STR_TYPE_ADO_NET = 1
    }
}
