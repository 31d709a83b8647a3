/*
 * Extension methods on the DBEntities context for PH rows and the attribute tree: filtering live
 * PH rows, finding and adding ATTRIBS and ATTRIB_VALS, building nested values whose names are
 * parent paths joined by a backslash, and linking PH rows to values through PH_TO_ATTRVALS. The
 * add methods save right away, while the link methods only add to the context.
 * AppendPhToOtherAttrVals combines these steps: it mirrors one value's nested children under
 * another value, saves, then copies the PH links with raw SQL.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LinqKit;

namespace DBApi
{
    public static class DBHelpers
    {
        /// <summary>
        /// SQL template where {0} is the target value id and {1} the source. Each PH linked to the
        /// source gets a row for the target with the same JM_pos, SCH_ORDER and mag_packet_id. NOT
        /// EXISTS skips PH already linked to the target, so running it twice adds nothing.
        /// </summary>
        const string PH_TO_ATTRVAL=@"INSERT PH_TO_ATTRVALS (ph_id, attrval_id, JM_pos, SCH_ORDER, mag_packet_id)
                            SELECT        cr.ph_id, {0}, cr.JM_pos, cr.SCH_ORDER, cr.mag_packet_id
                            FROM            PH_TO_ATTRVALS cr 
                            WHERE        (cr.attrval_id = {1}) AND 
                            NOT EXISTS (SELECT * FROM PH_TO_ATTRVALS c WHERE c.attrval_id = {0} AND c.ph_id = cr.ph_id)";

        public static IEnumerable<PH> GetAvailablePhItems(this DBEntities context, System.Linq.Expressions.Expression<Func<PH, bool>> func = null)
        {
            // The caller's optional predicate is combined with this base filter. The result is
            // still a query, so nothing runs until it is enumerated.
            System.Linq.Expressions.Expression<Func<PH, bool>> filter = ph => ph.Deleted == 0 && ph.Archive == 0;
            if (func != null)
                filter = filter.Combine(func);
            return context.PH.Where(filter);
        }
        static string PhToAttrValsQueryBuilder(ATTRIB_VALS from, ATTRIB_VALS to)
        {
            return string.Format(PH_TO_ATTRVAL, to.id,from.id);
        }

        public static void AppendPhToOtherAttrVals(this DBEntities db_context, int attr_val_old, int attr_val_new)
        {
            var old_attr_val = db_context.ATTRIB_VALS.Find(attr_val_old);
            var old = db_context.ATTRIB_VALS.Where(old_attr_val.CreateFilterForNested());
            // Turns child names into relative paths. For example, with old value "A" and child
            // "A\B\C", this gives "B\C".
            var old_names = old.Select(vals => vals.Name.Replace(old_attr_val.Name + '\\', string.Empty)).ToArray();

            var new_attr_val = db_context.ATTRIB_VALS.Find(attr_val_new);
            // AddAttrVals saves each row it adds and returns null for names that already exist.
            // Existing children are still found by the lookup below.
            db_context.CreateNestedCategories(new_attr_val,old_names);
            db_context.SaveChanges();
            var new_create = db_context.ATTRIB_VALS.Where(new_attr_val.CreateFilterForNested());
           
            var queries = new List<string>(){PhToAttrValsQueryBuilder(old_attr_val, new_attr_val)};
            
            foreach (var oldattrval in old)
            {
                // Maps a child by swapping the root prefix: old "A", child "A\B" and new "N" give
                // suffix "\B" and full_name "N\B". First throws if no value has that exact name.
                string nested_name = oldattrval.Name.Substring(old_attr_val.Name.Length);
                string full_name = string.Format(@"{0}{1}", new_attr_val.Name, nested_name);
                var first = new_create.First(vals => vals.Name==full_name);
                queries.Add(PhToAttrValsQueryBuilder(oldattrval, first));
            }
            // Runs only after every mapping is found, directly against the database and outside
            // change tracking.
            foreach (var query in queries)
                db_context.Database.ExecuteSqlCommand(query);

        }

        public static PH_TO_ATTRVALS GetOrCreatePhToAttrVal(this DBEntities ctx, ATTRIB_VALS attrib_vals, PH ph)
        {
            // Matches on both ids. A new link is only added to the context, so the caller saves
            // it.
            var select = ctx.PH_TO_ATTRVALS.FirstOrDefault(attrvals => attrvals.attrval_id == attrib_vals.id && attrvals.ph_id == ph.id);
            if (select == null)
            {
                select = ctx.CreatePhToAttrVal(attrib_vals, ph);
            }
            return select;
        }
        public static PH_TO_ATTRVALS CreatePhToAttrVal(this DBEntities ctx, ATTRIB_VALS attrib_vals, PH ph)
        {
            var create = ctx.PH_TO_ATTRVALS.Create();
            
            // Navigation properties are set instead of ids, so the keys come from the attached
            // entities when the context saves.
            create.ATTRIB_VALS = attrib_vals;
            create.PH = ph;
            create.CreationTime = DateTime.Now;
            ctx.PH_TO_ATTRVALS.Add(create);
            return create;
        }

	    public static ATTRIBS AddAttr(this DBEntities ctx,string name,int partition)
	    {
            var exists = ctx.ATTRIBS.Any(QueryableExtensions.CreateAttribFilter(partition, name, null));
            if (exists)
            {
                return null;
            }
	        ATTRIBS attrib = ctx.ATTRIBS.Create();
            attrib.Name = name;
            attrib.Type = partition;
            attrib.ModifyDate=DateTime.Now;
            ctx.ATTRIBS.Add(attrib);
            // SaveChanges writes every pending change in the context. If other changes were
            // pending, the count exceeds one and null is returned even though the row was written.
            var a = ctx.SaveChanges();
            if (a == 1)
                return attrib;
	        return null;
	    }

	    public static ATTRIB_VALS AddAttrVals(this DBEntities ctx, string name, int partition,int attr_id)
	    {
            // Same pattern as AddAttr: null for an existing match on name, partition and attr_id,
            // otherwise an immediate save.
            var exists = ctx.ATTRIB_VALS.Any(QueryableExtensions.CreateFilterByName(name, partition, attr_id));
            if (exists)
            {
                return null;
            }
	        ATTRIB_VALS attrib_val = ctx.ATTRIB_VALS.Create();
            attrib_val.Name = name;
	        attrib_val.Type = partition;
            attrib_val.attr_id = attr_id;
            attrib_val=ctx.ATTRIB_VALS.Add(attrib_val);
            var a = ctx.SaveChanges();
		    if (a == 1) return attrib_val;
		    return null;
	    }

        public static IEnumerable<ATTRIB_VALS> CreateNestedCategories(this DBEntities ctx, System.Linq.Expressions.Expression<Func<ATTRIB_VALS, bool>> expression, string nested_name)
        {
            // Materialized first, so rows added and saved inside the loop do not change the set
            // being walked.
            var select = ctx.ATTRIB_VALS.Where(expression).ToArray();
            var list=new List<ATTRIB_VALS>(select.Length);
            foreach (var attrib in select)
            {
                var full_path = string.Format("{0}{1}{2}", attrib.Name, '\\', nested_name);
                var created=ctx.AddAttrVals(full_path, attrib.Type, attrib.attr_id);
                if (created!=null)
                    list.Add(created);
            }
            return list;
        }

        public static IEnumerable<ATTRIB_VALS> CreateNestedCategories(this DBEntities ctx, ATTRIB_VALS root_attrib_vals, IEnumerable<string> nested_name)
        {
            var list = new List<ATTRIB_VALS>();
            foreach (var nested in nested_name)
            {
                // For root "Genres" with names "Rock" and "Jazz", this adds "Genres\Rock" and
                // "Genres\Jazz". Only rows actually created are returned.
                var full_path = string.Format("{0}{1}{2}", root_attrib_vals.Name, '\\', nested);
                var created = ctx.AddAttrVals(full_path, root_attrib_vals.Type, root_attrib_vals.attr_id);
                if (created != null)
                    list.Add(created);
            }
            return list;
        }
        public static ATTRIB_VALS FindAttrVals(this DBEntities ctx, string target_name, int partition)
        {
            return ctx.ATTRIB_VALS.FirstOrDefault(vals => vals.Type == partition && vals.Name == target_name);
        }

        public static ATTRIB_VALS FindAttrVals(this DBEntities ctx, string parent, string target_name, int partition)
        {
            // Looks up the full path parent\target_name with the overload above, which needs an
            // exact name and partition match.
            var full_path = string.Format("{0}{1}{2}", parent, '\\', target_name);
            return ctx.FindAttrVals(full_path, partition);
        }
	}
}
