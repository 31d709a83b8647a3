using DBApi;
using System.Collections.Generic;
using System.Linq;

namespace IntegrationService.DbQueries
{
    public static class IntegrationsDBEntitiesExtension
    {
        public static List<intgr_FieldMapping> GetFieldMappings(this DBEntities context, int station_id)
        {
            return context.intgr_FieldMapping.Where(x => x.StationId == station_id).ToList();
        }

        /// <summary>
        /// The media base categories that the sync databases of a station map to.
        /// </summary>
        public static List<int> GetStationCategories(this DBEntities context, string station_uid)
        {
            return context.intgr_SyncToAttrVals.Where(x => x.intgr_SyncDataBases.intgr_Stations.UID == station_uid)
                .Select(x => x.attrval_id).Distinct().ToList();
        }
    }
}
