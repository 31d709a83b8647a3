/*
 * Entity Framework 6 context over the database, whose model comes from the mapping metadata named
 * in a connection string rather than from Code First. Besides the table sets, it adds a
 * per-process cache of column maximum lengths read from the store metadata. It also overrides
 * SaveChanges so validation messages are folded into the exception text, and wraps a store
 * table-valued function as a composable query. Both constructors touch the SQL Server provider
 * before anything else.
 */
namespace DBApi
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Validation;
    using System.Linq;
    using TORBEVIA.Core;
    using TORBEVIA.Schedule.Types;
    using System.Data;

using System.Data.SqlClient;


public class DBEntities : DbContext
{
    /// <summary>
    /// Takes either a full connection string or a "name=..." reference to a configuration entry,
    /// and passes it straight to DbContext.
    /// </summary>
    public DBEntities(string conn)
        : base(conn)
    {
        EF_FIX.FixEfProviderServicesProblem();
    }        
    
    /// <summary>
    /// Static, so it is shared by every DBEntities instance in the process; keys have the form
    /// "table_field" and values may be null.
    /// </summary>
    static Dictionary<string,int?> _fieldsLengthCache = new Dictionary<string, int?>();
    
    /// <summary>
    /// Looks up MaxLength in the storage (SSpace) model, so table_name and field_name are store
    /// names. The first result is cached, including null when the table or column is missing or has
    /// no length facet. For example, ("PH","Name") is stored under "PH_Name", and later calls
    /// return it without reading the metadata.
    /// </summary>
    public int? GetMaxFieldLength(string table_name, string field_name)
    {
        ObjectContext objectContext = ((IObjectContextAdapter) this).ObjectContext;

        var cacheKey = string.Format("{0}_{1}", table_name, field_name);
        // Both the lookup and the Add run inside the DbgLock scope taken on the shared static
        // dictionary.
        using (new DbgLock(_fieldsLengthCache))
        {
            int? result;
            if (_fieldsLengthCache.TryGetValue(cacheKey, out result)) return result;
        
            result = objectContext.MetadataWorkspace
                .GetItems<EntityType>(DataSpace.SSpace)
                .Where(et => et.Name == table_name)
                .SelectMany(et => et.Properties.Where(p => p.Name == field_name))
                .Select(p => p.MaxLength)
                .FirstOrDefault();
            _fieldsLengthCache.Add(cacheKey, result);
            return result;
        }
    }
        
    /// <summary>
    /// Validation failures are rethrown as a new DbEntityValidationException that keeps the
    /// original EntityValidationErrors. Its message appends every property error joined with "; ",
    /// so errors A and B give "... The validation errors are: A; B".
    /// </summary>
    public override int SaveChanges()
        {
            try
            {
                return base.SaveChanges();
            }
            catch (DbEntityValidationException e)
            {
                var pendingErrors = string.Join("; ", e.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage));
                var exceptionMessage = e.Message + " The validation errors are: " + pendingErrors;
                throw new DbEntityValidationException(exceptionMessage, e.EntityValidationErrors);
            };
        }
        
    /// <summary>
    /// Reads the connection string entry named DBEntities from the application configuration.
    /// </summary>
    public DBEntities()
        : base("name=DBEntities")
    {
        EF_FIX.FixEfProviderServicesProblem();
    }

    /// <summary>
    /// Throwing here stops EF from building the model from the classes, so the model must come from
    /// the metadata referenced by the connection string.
    /// </summary>
    protected override void OnModelCreating(DbModelBuilder modelBuilder)
    {
        throw new UnintentionalCodeFirstException();
    }

    public DbSet<ATTRIB_VALS> ATTRIB_VALS { get; set; }
    public DbSet<ATTRIBS> ATTRIBS { get; set; }
    public DbSet<PH_TO_ATTRVALS> PH_TO_ATTRVALS { get; set; }
    public DbSet<PH> PH { get; set; }
    public DbSet<ACC_RIGHTS> ACC_RIGHTS { get; set; }
    public DbSet<RIGHTS> RIGHTS { get; set; }
    public DbSet<GROUPS> GROUPS { get; set; }
    public DbSet<USER_GROUP> USER_GROUP { get; set; }
    public DbSet<USERS> USERS { get; set; }
    public DbSet<STORAGE> STORAGE { get; set; }
    public DbSet<P_BLOCKS> P_BLOCKS { get; set; }
    public DbSet<ph_val_reflection> ph_val_reflection { get; set; }
    public DbSet<SCHEDULES> SCHEDULES { get; set; }
    public DbSet<SUBSTITUTION_TO_SCHEDULES> SUBSTITUTION_TO_SCHEDULES { get; set; }
    public DbSet<SUBSTITUTION_TYPES> SUBSTITUTION_TYPES { get; set; }
    public DbSet<components> components { get; set; }
    public DbSet<OperationsLog> OperationsLog { get; set; }
    public DbSet<OperationTypes> OperationTypes { get; set; }
    public DbSet<intgr_DataSources> intgr_DataSources { get; set; }
    public DbSet<intgr_FieldMapping> intgr_FieldMapping { get; set; }
    public DbSet<intgr_ReconcileSchedules> intgr_ReconcileSchedules { get; set; }
    public DbSet<intgr_Stations> intgr_Stations { get; set; }
    public DbSet<intgr_SyncDataBases> intgr_SyncDataBases { get; set; }
    public DbSet<intgr_SyncToAttrVals> intgr_SyncToAttrVals { get; set; }
    public DbSet<PARAMETERS> PARAMETERS { get; set; }
    public DbSet<TRACT> TRACT { get; set; }
    public DbSet<SJM_BTN_TO_BTN> SJM_BTN_TO_BTN { get; set; }
    public DbSet<SJM_BTN_TO_PH> SJM_BTN_TO_PH { get; set; }
    public DbSet<SJM_BUTTONS> SJM_BUTTONS { get; set; }
    public DbSet<SJM_GROUP_TO_LAYOUT> SJM_GROUP_TO_LAYOUT { get; set; }
    public DbSet<SJM_GROUPS> SJM_GROUPS { get; set; }
    public DbSet<SJM_LAYOUTS> SJM_LAYOUTS { get; set; }
    public DbSet<SJM_PAGES> SJM_PAGES { get; set; }
    public DbSet<PH_PLAY_HISTORY> PH_PLAY_HISTORY { get; set; }
    public DbSet<intgr_SyncElemItemsData> intgr_SyncElemItemsData { get; set; }

    /// <summary>
    /// Maps to the store function ufnGetPhIdentities; the result is an IQueryable that can be
    /// composed with other LINQ and runs only when it is enumerated.
    /// </summary>
    [DbFunction("DBEntities", "ufnGetPhIdentities")]
    public virtual IQueryable<Nullable<int>> ufnGetPhIdentities(Nullable<int> root_attr_val_id)
    {

        // A null argument still needs a typed parameter, so an int parameter with no value is
        // created and the function receives NULL.
        var root_attr_val_idParameter = root_attr_val_id.HasValue ?
            new ObjectParameter("root_attr_val_id", root_attr_val_id) :
            new ObjectParameter("root_attr_val_id", typeof(int));


        return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<int?>("[DBEntities].[ufnGetPhIdentities](@root_attr_val_id)", root_attr_val_idParameter);
    }

}

}
