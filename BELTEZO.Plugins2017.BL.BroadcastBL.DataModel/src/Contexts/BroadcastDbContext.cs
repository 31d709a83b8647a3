/*
 * Builds Entity Framework contexts over the broadcast tables, either from a named connection
 * string or from one the factory reads; both constructors turn lazy loading off, so related rows
 * load only when a query asks for them.
 */
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using DJinUtils.Helpers;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public static class BroadcastDbContextFactory
    {
        /// <summary>
        /// Returns null, after a warning when DebugLog is set, if no connection string can be read,
        /// so callers must check the result before use.
        /// </summary>
        public static BroadcastDbEntities Build()
        {
            if (!DjinConnectionStringHelper.TryGetEFConnectionString(out string conn))
            {
                AppModel.DebugLog?.Warning("BroadcastDbContextFactory - failed to parse connection string");
                return null;
            }
            
            return new BroadcastDbEntities(conn);
        }
    }

    public partial class BroadcastDbEntities : DbContext
    {
        /// <summary>
        /// Reads the connection string named BroadcastDbEntities from configuration and, unlike the
        /// other constructor, leaves automatic change detection on.
        /// </summary>
        public BroadcastDbEntities() : base("name=BroadcastDbEntities")
        {
            Configuration.LazyLoadingEnabled = false;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The model must come from metadata named in the connection string, so a context whose
            // connection lacks that metadata fails here instead of building a model by convention.
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<BROADCAST_RELEASES> BROADCAST_RELEASES { get; set; }
        public virtual DbSet<BROADCAST_SIGNED_DAYS> BROADCAST_SIGNED_DAYS { get; set; }
        public virtual DbSet<BROADCAST_TEMPLATES> BROADCAST_TEMPLATES { get; set; }
        public virtual DbSet<BROADCASTS> BROADCASTS { get; set; }
        public virtual DbSet<GRID_BLOCKS> GRID_BLOCKS { get; set; }
        public virtual DbSet<GRID_CLOCK_POS> GRID_CLOCK_POS { get; set; }
        public virtual DbSet<GRID_CLOCKS> GRID_CLOCKS { get; set; }
        public virtual DbSet<GRID_DAYS> GRID_DAYS { get; set; }
        public virtual DbSet<GRIDS> GRIDS { get; set; }
        public virtual DbSet<NETWORKS> NETWORKS { get; set; }
        public virtual DbSet<PLAY_BLOCKS> PLAY_BLOCKS { get; set; }

        /// <summary>
        /// Used by the factory; with automatic change detection off, edits to tracked entities are
        /// saved only after DetectChanges runs or their state is set explicitly.
        /// </summary>
        public BroadcastDbEntities(string conn_str) : base(conn_str)
        {
            // Touches SqlProviderServices before any query runs, which the parameterless
            // constructor does not do.
            FixEfProviderServicesProblem();
            Configuration.LazyLoadingEnabled = false;
            Configuration.AutoDetectChangesEnabled = false;
        }

        // http://www.codeproject.com/Articles/379867/Tips-to-Solve-Entity-Framework-Connection-Issue-In
        // Base on this answer http://stackoverflow.com/questions/7599766/unable-to-load-the-specified-metadata-resource-with-entity-framework-and-mysql
        private void FixEfProviderServicesProblem()
        {
            //The Entity Framework provider type 'System.Data.Entity.SqlServer.SqlProviderServices, 
            //System.Data.Entity.SqlServer' for the 'System.Data.SqlClient' ADO.NET provider could 
            //not be loaded. Make sure the provider assembly is available to the running application. 
            //See http://go.microsoft.com/fwlink/?LinkId=260882 for more information.

            var instance = SqlProviderServices.Instance;
        }
    }
}
