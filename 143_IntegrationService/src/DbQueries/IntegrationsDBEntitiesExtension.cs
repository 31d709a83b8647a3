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
    }
}
