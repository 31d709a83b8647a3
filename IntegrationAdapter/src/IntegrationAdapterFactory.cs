/*
 * Builds an integration adapter chosen by a data source's adapter name, and lists which adapter
 * kinds the licence permits. CreateAdapter is the public entry point: it hands off to
 * CreateAdapterInternal, which checks the inputs and picks the adapter, and it logs any failure. A
 * licence refusal returns null instead of throwing, but an unknown name or a missing required
 * argument throws. The test adapter kind skips licensing, and the first one created is stored in a
 * shared static while a lock is held.
 */
using System;
using System.Collections.Generic;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Interfaces;
using Contracts;
using Contracts.Settings;
using TORBEVIA.ScheduleManager;

namespace IntegrationAdapter
{
    public static class IntegrationAdapterFactory
    {
        /// <summary>
        /// These names are compared exactly against IDataSource.AdapterName in the switch, and
        /// three of them are also used as keys by GetSupportedAdapters.
        /// </summary>
        public const string MUSIC_MASTER_ADAPTER = "MusicMasterAdapter";
        public const string TEST_ADAPTER = "TestAdapter";
        public const string GS_ADAPTER = "GSAdapter";
        public const string MDB_ADAPTER = "MDBAdapter";

        public const String SCHEDULE_POSITION_NAME_PATH = "ScheduleOnly/Integration/SchedulePositionId";
        public const String SCHEDULE_INTEGRATION_CATEGORY = "Integration/IntegrationCategory";
        public const String SCHEDULE_INTEGRATION_ROTATION_TYPE = "Integration/RotationEngineType";

        /// <summary>
        /// Shared by every caller, this lock makes the check and the assignment of
        /// TestAdapter.Instance a single step, so two threads creating test adapters at once cannot
        /// both set it.
        /// </summary>
        static readonly object _lock = new object();

        /// <summary>
        /// Returns the adapter or null. Null means the licence refused that kind.
        /// </summary>
        public static IIntegrationAdapter CreateAdapter(IDataSource data_source, IPropertyLayoutHelper layout_helper, IScheduleTypesFactory sch_type_factory, IDebugLog debug_log, IMdbProvider mdb_provider, IMediaBlockTemplates block_templates, IMediaSystem media_system, LicenceManager licence_manager)
        {
            IIntegrationAdapter integration_adapter = null;

            try
            {
                integration_adapter = CreateAdapterInternal(data_source, layout_helper, sch_type_factory, debug_log, mdb_provider, block_templates, media_system, licence_manager);
                return integration_adapter;
            }
            catch (Exception)
            {
                // This logs the error and then rethrows the same exception. The finally block
                // still runs afterwards with a null result, so a failed creation logs two error
                // entries.
                debug_log.GetStream("MAIN").WriteError("Exception", "Exception when creating integration adapter of type {0}", new object[] { data_source.AdapterName });
                throw;
            }
            finally
            {
                // This check also catches the case where no exception was thrown but a licence
                // check returned null, so a refusal is logged as well.
                if (integration_adapter == null)
                {
                    debug_log.GetStream("MAIN").WriteError("Error", "Can not create integration adapter of type {0}", new object[] { data_source.AdapterName });
                }
            }
        }

        private static IIntegrationAdapter CreateAdapterInternal(IDataSource data_source, IPropertyLayoutHelper layout_helper, IScheduleTypesFactory sch_type_factory, IDebugLog debug_log, IMdbProvider mdb_provider, IMediaBlockTemplates block_templates, IMediaSystem media_system, LicenceManager licence_manager)
        {
            // Only these five arguments are required. block_templates, media_system and
            // licence_manager are not checked here.
            if (data_source == null || layout_helper == null || sch_type_factory == null || debug_log == null || mdb_provider == null)
            {
                throw new ArgumentNullException();
            }

            // An empty UID throws ArgumentNullException, the same as a null UID.
            if (String.IsNullOrEmpty(data_source.UID))
            {
                throw new ArgumentNullException();
            }

            switch (data_source.AdapterName)
            {
                case MUSIC_MASTER_ADAPTER:
                    // If the licence refuses this kind, the method returns null without throwing,
                    // and the caller's finally block logs it.
                    if (!licence_manager.IsAllowedToCreate(typeof(MusicMasterAdapter)))
                    {
                        return null;
                    }

                    return new MusicMasterAdapter(data_source, layout_helper, sch_type_factory, debug_log, mdb_provider, block_templates);
                case TEST_ADAPTER:
                    // A new test adapter is returned on every call. Only the first one created
                    // becomes TestAdapter.Instance, and later calls leave that instance as it is.
                    TestAdapter test_adapter = new TestAdapter(data_source, debug_log, mdb_provider);
                    using (new DbgLock(_lock, null, 0L))
                    {
                        if (TestAdapter.Instance == null)
                        {
                            TestAdapter.Instance = test_adapter;
                        }
                    }
                    return test_adapter;
                case GS_ADAPTER:
                    {
                        if (!licence_manager.IsAllowedToCreate(typeof(GSelectorAdapter)))
                        {
                            return null;
                        }

                        return new GSelectorAdapter(debug_log, mdb_provider, sch_type_factory, layout_helper, data_source, media_system, block_templates);
                    }
                case MDB_ADAPTER:
                    {
                        if (!licence_manager.IsAllowedToCreate(typeof(MdbAdapter)))
                        {
                            return null;
                        }

                        return new MdbAdapter(debug_log, mdb_provider, sch_type_factory, layout_helper, block_templates, data_source.ConnectionString);
                    }
            }
            // This is reached only when the name matches no case, for example a null name or one
            // with different letter case.
            throw new Exception(string.Format("Adapter with type {0} was not found", data_source.AdapterName));
        }

        /// <summary>
        /// Maps each licensed adapter name to a display label. The test adapter is never listed,
        /// and the result is empty when nothing is licensed.
        /// </summary>
        public static Dictionary<string, string> GetSupportedAdapters(LicenceManager licence_manager)
        {
            var result = new Dictionary<string, string>();

            if (licence_manager.IsAllowedToCreate(typeof(MdbAdapter)))
            {
                result[MDB_ADAPTER] = "MDB Adapter";
            }

            if (licence_manager.IsAllowedToCreate(typeof(MusicMasterAdapter)))
            {
                result[MUSIC_MASTER_ADAPTER] = "MusicMaster Adapter";
            }

            if (licence_manager.IsAllowedToCreate(typeof(GSelectorAdapter)))
            {
                result[GS_ADAPTER] = "GS Adapter";
            }

            return result;
        }
    }
}
