/*
 * Defines the WCF contract of an integration service that a client drives over a session. It
 * manages data sources, external stations, synchronized databases, category mappings, reconcile
 * schedules and field mappings, starts sync and reconcile runs and reads their last logged state,
 * and asks adapters for their stations, fields and types. The editable records share one pattern:
 * a Get returns a list, Create and Edit take the whole record, Delete takes only an integer id,
 * and each change is answered with a bool. Most operations declare ConnectionException as their
 * fault type, but the two Start operations and GetAdapters declare none.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TORBEVIA.Integration.Base.Adapter;
using D3Services.Base;
using D23API.Fields;
using DBApi;

namespace IntegrationService
{
    /// <summary>
    /// SessionMode.Required means the service can only be exposed on a binding that supports
    /// sessions, so calls from one client proxy stay in one session. The known types let the data
    /// contract serializer send these types where a member's declared type doesn't name them, since
    /// none of them appears in an operation signature here.
    /// </summary>
    [ServiceContract(Namespace = "http://solrovan.example",
                     SessionMode = SessionMode.Required)]
    [ServiceKnownType(typeof (List<string>))]
    [ServiceKnownType(typeof (List<FieldValueWithTitle>))]
    [ServiceKnownType(typeof (FieldValueWithTitle))]
    public interface IIntegrationService : IDisposable
    {
        /// <summary>
        /// Общие функции
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool CheckComponent(int ver);

        //=============================================================

        /// <summary>
        /// Work with DataSources 
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<intgr_DataSources> GetDataSources();

        /// <summary>
        /// Create and Edit return only a bool, not the stored record, so a caller that needs a new
        /// row's id has to read it back through GetDataSources.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool CreateDataSource(intgr_DataSources data_source);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool EditDataSource(intgr_DataSources data_source);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool DeleteDataSource(int data_source_id);

        /// <summary>
        /// Внешние станций
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<intgr_Stations> GetStoredStations();

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool CreateStation(intgr_Stations station);

        [OperationContract]
        [FaultContract(typeof(ConnectionException))]
        bool EditStation(intgr_Stations station);

        /// <summary>
        /// Stations are removed by id alone, and the same station id also selects field mappings in
        /// GetStationFieldMapping and adapter data in GetAdapterStationsByStation,
        /// GetFieldInfoFromAdapter and GetTypesFromAdapter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool DeleteStation(int station_id);

        //=============================================================

        /// <summary>
        /// Синхронизиуремые БД
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<intgr_SyncDataBases> GetSyncDataBases();

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool CreateSyncDb(intgr_SyncDataBases sync_db);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool EditSyncDb(intgr_SyncDataBases sync_db);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool DeleteSyncDb(int sync_db_id);

        //=============================================================

        /// <summary>
        /// Work with SyncAttrVals
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<intgr_SyncToAttrVals> GetCategories(int sync_db_id);

        /// <summary>
        /// Returns a single DBApi.ATTRIB_VALS record by id, whereas GetCategories returns all
        /// mapping rows of one synchronized database.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        DBApi.ATTRIB_VALS GetFentetorCategory(int id);

        /// <summary>
        /// External categories come back as a string-to-string dictionary for one database id and a
        /// type string, rather than as intgr_ records.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        Dictionary<string, string> GetExternalCategories(int data_base_id, string type);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool EditSyncAttrVals(intgr_SyncToAttrVals sync_attr_val);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool DeleteSyncAttrVals(int sync_attr_val_id);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool CreateSyncAttrVals(intgr_SyncToAttrVals sync_to_attr_vals);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<intgr_ReconcileSchedules> GetReconcileSchedules();

        /// <summary>
        /// GetSchedules returns SCHEDULES records, a different type from the
        /// intgr_ReconcileSchedules rows that GetReconcileSchedules returns.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<SCHEDULES> GetSchedules();

        //=============================================================

        /// <summary>
        /// Verifications
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        Dictionary<int, string> GetDataBaseAttrVals(List<intgr_SyncDataBases> data_baseses);

        /// <summary>
        /// GetDataBaseAttrVals just above takes whole intgr_SyncDataBases records instead of ids
        /// and returns its strings keyed by int.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool CreateReconcileSchedule(intgr_ReconcileSchedules reconcile_schedule);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool EditReconcileSchedule(intgr_ReconcileSchedules reconcile_schedule);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool DeleteReconcileSchedule(int reconcile_schedule_id);

        //=============================================================

        /// <summary>
        /// Field mapping
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<intgr_FieldMapping> GetFieldMappingItems();

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<intgr_FieldMapping> GetStationFieldMapping(int station_id);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool CreateFieldMapping(intgr_FieldMapping field_mapping);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool EditFieldMapping(intgr_FieldMapping field_mapping);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        bool DeleteFieldMapping(int field_mapping_id);

        /// <summary>
        /// Takes no argument, unlike GetFieldInfoFromAdapter, which lists fields for one station.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        Dictionary<string, string> GetMdbFields();

        //=============================================================

        /// <summary>
        /// Start operation
        /// </summary>
        [OperationContract]
        bool StartReconcileOperation(int id);

        /// <summary>
        /// Neither Start operation declares a FaultContract, so an exception thrown inside them
        /// doesn't reach the client as a typed ConnectionException fault.
        /// </summary>
        [OperationContract]
        bool StartSyncOperation(int id);

        /// <summary>
        /// Both state queries take the records themselves rather than ids and return OperationsLog
        /// entries for the given databases or schedules.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<OperationsLog> GetLastDbSyncState(List<intgr_SyncDataBases> data_baseses);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<OperationsLog> GetLastReconcileState(List<intgr_ReconcileSchedules> schedules);

        //=============================================================

        /// <summary>
        /// Адаптер информации
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<StationInfo> GetStationsFromAdapter(int data_source_id);

        /// <summary>
        /// Finds adapter stations starting from a stored station id, whereas GetStationsFromAdapter
        /// starts from a data source id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<StationInfo> GetAdapterStationsByStation(int station_id);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<FieldDescription> GetFieldInfoFromAdapter(int station_id);

        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<PartitionInfo> GetTypesFromAdapter(int station_id);

        /// <summary>
        /// Returns the same PartitionInfo shape as GetTypesFromAdapter, but selects by synchronized
        /// database id instead of station id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ConnectionException))]
        List<PartitionInfo> GetTypesBySyncDb(int sync_id);

        /// <summary>
        /// Like the Start operations, this has no declared ConnectionException fault.
        /// </summary>
        [OperationContract]
        Dictionary<string, string> GetAdapters();
    }
}
