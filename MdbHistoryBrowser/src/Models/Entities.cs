/*
 * Entity Framework object context for the "Entities" container. It exposes five entity sets as
 * properties, and each property creates its ObjectSet on first read and then reuses it. Each of
 * the three constructors turns on lazy loading, so navigation properties are fetched when they are
 * first touched.
 */
#pragma warning disable 1591

using System.Data.Objects;
using System.Data.EntityClient;

namespace MdbHistoryBrowser.Models
{
    internal class Entities : ObjectContext
    {
        /// <summary>
        /// The "name=" form tells Entity Framework to look up a connection string of that name in
        /// the application configuration.
        /// </summary>
        public const string ConnectionString = "name=Entities";
        public const string ContainerName = "Entities";

        #region Constructors
    
        public Entities():base(ConnectionString, ContainerName)
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public Entities(string connectionString) : base(connectionString, ContainerName)
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public Entities(EntityConnection connection) : base(connection, ContainerName)
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        #endregion

        #region ObjectSet Properties
    
        public ObjectSet<ATTRIB_VALS> ATTRIB_VALS
        {
            // The string passed to CreateObjectSet is the entity set name in the model and must
            // match it exactly.
            get { return  _aTTRIB_VALS  ?? (_aTTRIB_VALS = CreateObjectSet<ATTRIB_VALS>("ATTRIB_VALS")); }
        }
        private ObjectSet<ATTRIB_VALS> _aTTRIB_VALS;

        public ObjectSet<ATTRIBS> ATTRIBS
        {
            get { return  _aTTRIBS  ?? (_aTTRIBS = CreateObjectSet<ATTRIBS>("ATTRIBS")); }
        }
        private ObjectSet<ATTRIBS> _aTTRIBS;

        public ObjectSet<components> components
        {
            get { return  _components  ?? (_components = CreateObjectSet<components>("components")); }
        }
        private ObjectSet<components> _components;

        public ObjectSet<PH_HISTORY> PH_HISTORY
        {
            get { return  _pH_HISTORY  ?? (_pH_HISTORY = CreateObjectSet<PH_HISTORY>("PH_HISTORY")); }
        }
        private ObjectSet<PH_HISTORY> _pH_HISTORY;

        public ObjectSet<PH> PHSet
        {
            // The property name and the set name differ from the PH entity type name.
            get { return  _pHSet  ?? (_pHSet = CreateObjectSet<PH>("PHSet")); }
        }
        private ObjectSet<PH> _pHSet;

        #endregion
    }
}
#pragma warning restore 1591
