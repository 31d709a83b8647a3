/*
 * Exposes five entity sets of one Entity Framework object context. Each set is created on first
 * access and cached in a private field, so later reads return the same ObjectSet. Every
 * constructor passes the container name "Entities" to the base class and turns on lazy loading, so
 * navigation properties of loaded entities are fetched when first read. The parameterless
 * constructor resolves its connection through the "name=Entities" form.
 */
using System.Data.Objects;

namespace LoudnessComponent.Models
{
    #region Contexts

    internal class Entities : ObjectContext
    {
        /// <summary>
        /// The "name=" prefix tells the base context to read the connection string with that name
        /// from the application configuration, rather than treat this text as a connection string
        /// itself.
        /// </summary>
        public const string ConnectionString = "name=Entities";
        public const string ContainerName = "Entities";

        /// <summary>
        /// These backing fields stay null until the matching property is first read; each then
        /// holds its set for the lifetime of the context.
        /// </summary>
        private ObjectSet<components> _components;
        private ObjectSet<SCHEDULES> _sCHEDULES;
        private ObjectSet<logger_LoudnessJournal> _logger_LoudnessJournal;
        private ObjectSet<logger_Streams> _logger_Streams;
        private ObjectSet<PH_PLAY_HISTORY> _pH_PLAY_HISTORY;

        /// <summary>
        /// Initializes a new Entities object using the connection string found in the 'Entities' section of the application configuration file.
        /// </summary>
        public Entities()
            : base(ConnectionString, ContainerName)
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public Entities(string connectionString) : base(connectionString, ContainerName)
        {
            ContextOptions.LazyLoadingEnabled = true;
        }

        public Entities(System.Data.EntityClient.EntityConnection connection) : base(connection, ContainerName)
        {
            ContextOptions.LazyLoadingEnabled = true;
        }

        public ObjectSet<components> components
        {
            // The string passed to CreateObjectSet must match an entity set name in the container;
            // the set is created and stored on the first read, and the stored instance is returned
            // after that.
            get { return _components ?? (_components = CreateObjectSet<components>("components")); }
        }

        public ObjectSet<SCHEDULES> SCHEDULES
        {
            get { return _sCHEDULES ?? (_sCHEDULES = CreateObjectSet<SCHEDULES>("SCHEDULES")); }
        }

        public ObjectSet<logger_LoudnessJournal> logger_LoudnessJournal
        {
            get { return _logger_LoudnessJournal ?? (_logger_LoudnessJournal = CreateObjectSet<logger_LoudnessJournal>("logger_LoudnessJournal")); }
        }

        public ObjectSet<logger_Streams> logger_Streams
        {
            get { return _logger_Streams ?? (_logger_Streams = CreateObjectSet<logger_Streams>("logger_Streams")); }
        }

        public ObjectSet<PH_PLAY_HISTORY> PH_PLAY_HISTORY
        {
            get { return _pH_PLAY_HISTORY ?? (_pH_PLAY_HISTORY = CreateObjectSet<PH_PLAY_HISTORY>("PH_PLAY_HISTORY")); }
        }
    }
    #endregion
}
