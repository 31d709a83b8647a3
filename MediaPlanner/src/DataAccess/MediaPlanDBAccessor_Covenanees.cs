/*
 * Stores and reads covenantee records. GetCovenantee keeps loaded covenantees in covenanteeCache
 * under a lock, while the list readers map fresh rows on each call and skip the cache.
 * AddCovenantee and UpdateCovenantee write the same column map. An update does not refresh a
 * cached object, which stays as loaded until ClearCovenanteeCache empties the cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MediaPlanner.ObjectModel;
using DateTime = System.DateTime;

namespace MediaPlanner.DataAccess
{
    public partial class MediaPlanDBAccessor
    {
        public int AddCovenantee(Covenantee covenantee)
        {
            return ExecuteInsertQuery(COVENANTEES_TABLE, GetCovenanteeParams(covenantee));
        }

        public void DeleteCovenantee(Covenantee covenantee)
        {
            ExecuteDeleteQuery(COVENANTEES_TABLE, "id = " + covenantee.Id);
        }

        public void UpdateCovenantee(Covenantee covenantee)
        {
            ExecuteUpdateQuery(COVENANTEES_TABLE, "id = " + covenantee.Id, GetCovenanteeParams(covenantee));
        }

        /// <exception cref="MediaPlannerDataAccessException"/>
        public Covenantee GetCovenantee(int id)
        {
            // The whole lookup, including the database read on a miss, runs inside the lock, so
            // concurrent callers wait and an id is never added twice to the dictionary, where a
            // second Add would throw.
            lock (covenanteeCache)
            {
                if (covenanteeCache.ContainsKey(id))
                    return covenanteeCache[id];

                // With no matching row, Rows[0] throws before anything is cached.
                var tbl = Select("SELECT * FROM " + COVENANTEES_TABLE + " WHERE id = " + id);

                covenanteeCache.Add(id, RowToCovenantee(tbl.Rows[0]));
                return covenanteeCache[id];
            }
        }

        /// <exception cref="MediaPlannerDataAccessException"/>
        public List<Covenantee> GetCovenantees()
        {
            return GetAllRows<Covenantee>(COVENANTEES_TABLE, RowToCovenantee);
        }

        public List<Covenantee> GetCovenantees(string filter)
        {
            return GetAllRows<Covenantee>(COVENANTEES_TABLE, RowToCovenantee, filter);
        }

        private static Dictionary<string, object> GetCovenanteeParams(Covenantee covenantee)
        {
            // users_id reads ResponsibleManager.Id, so a covenantee without a responsible manager
            // throws here before any query is built.
            Dictionary<string, object> query_params = 
                new Dictionary<string, object>
            {
                { "name", covenantee.Name },
                { "contacts", covenantee.Contacts },
                { "users_id", covenantee.ResponsibleManager.Id },
                { "::modificationTime", "GetDate()" },
                { "agency", covenantee.Agency },
                { "discount_type", covenantee.DiscountType },
                { "discount_value", covenantee.DiscountValue },
                { "use_discount", covenantee.UseDiscount },
                { "ID_Number", covenantee.ID_number },
            };
            return query_params;
        }

        /// <exception cref="MediaPlannerDataAccessException"/>
        private Covenantee RowToCovenantee(DataRow row)
        {
            // Every column except agency is cast without a null check, so a NULL in any of them
            // makes the mapping throw; discount_type is unboxed as short before the enum
            // conversion, so the column must hold a 16-bit value, and each row also loads its
            // manager through GetUser.
            var id = (int)row["id"];
            var covenantee = new Covenantee(id)
                             {
                                 Name = row["name"] as String,
                                 Contacts = row["contacts"] as String,
                                 ResponsibleManager = GetUser((int) row["users_id"]),
                                 InsertionTime = (DateTime) row["insertionTime"],
                                 ModificationTime = (DateTime) row["modificationTime"],
                                 DiscountType = (DiscountApplyType)(short) row["discount_type"],
                                 DiscountValue = (double) row["discount_value"],
                                 UseDiscount = (bool) row["use_discount"],
                                 ID_number = row["ID_Number"] as string,
                             };
            // A NULL agency leaves the Covenantee's own default in place.
            if (!row.IsNull("agency"))
            {
                covenantee.Agency = row["agency"] as string;
            }
            return covenantee;
        }
        public void ClearCovenanteeCache()
        {
            lock (covenanteeCache)
            {
                covenanteeCache.Clear();
            }
        }
    }
}
