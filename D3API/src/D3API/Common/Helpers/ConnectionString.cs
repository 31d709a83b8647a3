/*
 * Builds an Entity Framework connection string by wrapping the engine's ADO.NET connection string
 * with the SQL Server client provider and metadata resource paths derived from the container name.
 */
using System.Data.EntityClient;

using Solrovan;
using Solrovan.Sys;

namespace D3API.Common.Helpers
{
	public class ConnectionString
	{
		static public string GetEFConnectionString(string EFContainerName)
		{
		    // Failures are logged and return null rather than throwing, so callers must check for
		    // null.
		    if (string.IsNullOrEmpty(EFContainerName))
		    {
                FentetorException.AssertAndLog("D3API.Common: EFContainerName can not be a null");
		        return null;

            }
			var connection_string = MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET);
			if (string.IsNullOrEmpty(connection_string))
			{
                FentetorException.AssertAndLog("D3API.Common: Connection string for Entity Framework can not created because ADO.NET string is empty");
			    return null;
			}
				
			var entityConnectionStringBuilder = new EntityConnectionStringBuilder();

			entityConnectionStringBuilder.Provider = "System.Data.SqlClient";
			entityConnectionStringBuilder.Metadata = string.Format("res://*/{0}.csdl|res://*/{0}.ssdl|res://*/{0}.msl", EFContainerName);
			entityConnectionStringBuilder.ProviderConnectionString = connection_string;

			return entityConnectionStringBuilder.ToString();
		}
	}
}
