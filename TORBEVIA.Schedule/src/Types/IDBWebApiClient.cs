/*
 * Joins IDBWebApi with IServiceClient and adds a read-only DBInfo.
 */
using TORBEVIA.Schedule.Types;
using D3Services.Base.Interfaces;

namespace TORBEVIA.Schedule.Types
{
   public interface IDBWebApiClient : IDBWebApi, IServiceClient
   {
      DBInfo DBInfo { get; }
   }
}
