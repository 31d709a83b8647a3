/*
 * Builds a new intgr_SyncElemItemsData record for one synced element from the context's set, fills
 * its ids, hashes and timestamps, adds it to the set and returns it; nothing here saves changes.
 */
using DBApi;
using System;

namespace IntegrationService.DbSync.IntegrationDbSync
{
    public static class IntgrDBExtensions
    {
        public static intgr_SyncElemItemsData CreateElemData(this DBEntities context, int db_id,  string fentetor_id, string ex_id, int mdb_hash, int edb_hash, Int64 edb_ts, Int64 mdb_ts)
        {
           
            var obj = context.intgr_SyncElemItemsData.Create();

            obj.SyncedDbId = db_id;
            obj.ExternalElemId = ex_id;
            // Int32.Parse throws on null, empty or non-numeric fentetor_id, so callers must pass a
            // numeric id.
            obj.SolrovanElemId = Int32.Parse(fentetor_id);
            obj.ExternalElemMd5 = edb_hash;
      
            // The mdb values fill the Solrovan fields and the edb values fill the External ones.
            // Note that mdb_hash comes before edb_hash in the parameters, while edb_ts comes
            // before mdb_ts.
            obj.SolrovanElemMd5 = mdb_hash;
       

            obj.ExternalElemTimestamp = edb_ts;
            obj.SolrovanElemTimestamp = mdb_ts;

            context.intgr_SyncElemItemsData.Add(obj);

            return obj;
        }
    }
}
