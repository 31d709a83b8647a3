/*
 * Exposes a WCF service that forwards each call to a database API obtained from an MDB provider,
 * and pushes attribute-table change notifications to connected callback clients. The constructor
 * fills shared MEF imports from the application container, resolves the API, and subscribes to the
 * API's attribute-table event and the provider's update event. Both handlers broadcast the same
 * AttributeTableChanged callback through the channel manager. Service methods take integer
 * partitions and sort orders, cast them to enums, and convert returned items to DataBaseItem.
 * DBServiceHost binds the class to a TCP endpoint, and Dispose detaches both handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using Configurator;
using D23API.Fields;
using TORBEVIA.Core;
using TORBEVIA.DB.Base.Interfaces;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.TypesFactory;
using D3Services;
using D3Services.Services;

namespace DB.Service
{
    /// <summary>
    /// One DBService object serves every client, and calls may run on several threads at once, so
    /// its fields and the channel manager are reached concurrently.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DBService : ServiceBase<IDBCallback>, IDBService
    {
        #region Private Fields

        /// <summary>
        /// WCF builds the instance through the parameterless constructor, so these imports are
        /// filled by SatisfyImportsOnce there instead of arriving as constructor arguments.
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IDebugLog _debugLog;

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private Contracts.IMdbProvider _mdbProvider;

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private SettingsManager _settingsManager;

        /// <summary>
        /// Log stream named after the runtime type, obtained once in the constructor.
        /// </summary>
        private readonly IDebugLogStream _debugLogStream;
        /// <summary>
        /// Backend that every IDBService method delegates to; the constructor throws rather than
        /// leave it null.
        /// </summary>
        private readonly IDBApi _dbApi;
        #endregion

        #region Constructors
        public DBService()
        {
            // Must run first: the checks and GetStream below read fields that stay empty until
            // composition fills them.
            AttributedModelServices.SatisfyImportsOnce(AppComposer.Current.Container, this);
            // A missing log or settings manager aborts construction with ArgumentNullException, so
            // the host cannot create the service instance.
            if (_debugLog == null || _settingsManager == null)
            {
                throw new ArgumentNullException();
            }
            _debugLogStream = _debugLog.GetStream(GetType().Name);
            // Resolves the API by interface type; a null result stops construction with
            // TypeLoadException.
            _dbApi = _mdbProvider.GetDbService<IDBApi>();
            if (_dbApi == null)
            {
                throw new TypeLoadException();
            }
            // Created before the subscriptions so that an event raised right after subscribing
            // finds a channel manager to broadcast through.
            _channelManager = new ServiceChannelManager<IDBCallback>(_debugLog);
            // Both subscriptions are undone in Dispose; while attached, the API and provider hold
            // a reference to this instance and keep calling it.
            _dbApi.OnAttrTableChanged += OnAttrTableChanged;
            _mdbProvider.ProvidersUpdate += OnProvidersUpdate;
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Реакция на обновление шема БД
        /// </summary>
        private void OnProvidersUpdate(object sender, EventArgs event_args)
        {
            // Sends the same callback as OnAttrTableChanged, so clients cannot tell a schema
            // update from an attribute-table change.
            _channelManager.SendEventToChannels(elem => elem.Callback.AttributeTableChanged());
            _debugLogStream.WriteToConsole(LogLevelEnum.Info, "Update DBService of OnProvidersUpdate");
        }

        #endregion

        /// <summary>
        /// Each get asks the API again, so the value follows whatever the API reports at that
        /// moment.
        /// </summary>
        public string ConnectionString
        {
            get { return _dbApi.ConnectionString; }
        }

        public int DBVersion
        {
            get { return _dbApi.DBVersion; }
        }

        public Dictionary<string, int> Components
        {
            get { return _dbApi.Components; }
        }

        /// <summary>
        /// Срабатывает когда меняется таблица с атрибутами
        /// </summary>
        private void OnAttrTableChanged(object sender, System.EventArgs e)
        {
            // The lambda runs once for each channel the manager holds, sending
            // AttributeTableChanged to that client.
            _channelManager.SendEventToChannels(elem => elem.Callback.AttributeTableChanged());

            _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0} update -> send to client notify",
                "OnAttrTable"));
        }

        #region Implementation of IDBService

        /// <summary>
        /// The ints are cast to PartitionEnum and SqlClient.SortOrder without range checks; for
        /// example order 1 becomes Descending, 0 Ascending, -1 Unspecified. The as-cast turns any
        /// element that is not a DataBaseItem into a null entry, keeping the list length.
        /// </summary>
        public List<DataBaseItem> GetItems(int partition, int page, int page_size, int order,
            List<AttributeValueRequest> requests, out int all_item_count, int archive, string field_name, FieldOperation filters, List<int> forbidden)
        {
            return
                _dbApi.GetItems((PartitionEnum) partition, page, page_size, (System.Data.SqlClient.SortOrder) order,
                    requests, out all_item_count, archive, field_name, filters, forbidden).Select(x => x as DataBaseItem).ToList();
        }
        /// <summary>
        /// Cast throws InvalidCastException on an element that is not a DataBaseItem, unlike the
        /// other lookups, which turn such elements into nulls.
        /// </summary>
        public List<DataBaseItem> GetItems2(List<int> identities)
        {
            return _dbApi.GetItems(identities).Cast<DataBaseItem>().ToList();
        }
        /// <summary>
        /// Same query as GetItems, but paged by raw skip and take counts instead of page number and
        /// size; the other arguments pass through unchanged.
        /// </summary>
        public List<DataBaseItem> GetItems3(int partition, int order, int skip, int take,
            List<AttributeValueRequest> requests, out int all_item_count, int archive, string field_name, FieldOperation filters, List<int> forbidden)
        {
            return
                _dbApi.GetItems((PartitionEnum) partition, (System.Data.SqlClient.SortOrder) order,
                    skip, take, requests, out
                        all_item_count, archive, field_name, filters, forbidden).Select(x => x as DataBaseItem).ToList();
        }
        /// <summary>
        /// Calls the tuple overload of GetItemsByIdNumbers; the method below calls the string-list
        /// overload with the same partition and archive handling.
        /// </summary>
        public List<DataBaseItem> GetItemsByVersionIdNumbers(int partition,
            List<Tuple<string, int?>> id_number_versions, int archive)
        {
            return
                _dbApi.GetItemsByIdNumbers((PartitionEnum) partition, id_number_versions, archive)
                    .Select(x => x as DataBaseItem).ToList();
        }

        public List<DataBaseItem> GetItemsByIdNumbers(int partition, List<String> id_numbers,
            int archive)
        {
            return
                _dbApi.GetItemsByIdNumbers((PartitionEnum) partition, id_numbers, archive).Select(x => x as DataBaseItem)
                    .ToList();
        }

        /// <summary>
        /// Returns null when the API result is null or is not a DataBaseItem.
        /// </summary>
        public 
        DataBaseItem GetItem(int identity)
        {
            return _dbApi.GetItem(identity) as DataBaseItem;
        }
        
        public bool ChangeAttribValName(int attr_val_id, string new_name)
        {
            return _dbApi.ChangeAttribValName(attr_val_id, new_name);
        }

        public MediaAttributeValue AddCategory(string name, int partition, int parent_category_id)
        {
            return _dbApi.AddCategory(name, (PartitionEnum) partition, parent_category_id);
        }

        public MediaAttributeValue AddAttribVal(string name, int attribute_id, int partition)
        {
            return _dbApi.AddAttribVal(name, attribute_id, (PartitionEnum) partition);
        }

        public bool DeleteAttribVal(int attr_val_id)
        {
            return _dbApi.DeleteAttribVal(attr_val_id);
        }
        /// <summary>
        /// Passes a null DbContext, so the API receives no caller-supplied context for the delete.
        /// </summary>
        public bool DeleteItems(List<int> identities)
        {
            return _dbApi.DeleteItems(identities, (DbContext) null);
        }

        /// <summary>
        /// ToList materialises the API sequence into the List type the contract returns.
        /// </summary>
        public List<Attrib> GetAttribses(int partition)
        {
            return _dbApi.GetAttribses((PartitionEnum)partition, true).ToList();
        }

        public List<Attrib> GetAttribses2()
        {
            return _dbApi.GetAttribses(true).ToList();
        }

        public List<string> GetPhFieldsName()
        {
            return _dbApi.GetPhFieldsName().ToList();
        }

        public MediaAttributeValue FindById(int identity)
        {
            return _dbApi.FindById(identity);
        }

        public List<MediaAttributeValue> GetAttributeValues1(int attribute_id, int partition, int archive)
        {
            return _dbApi.GetAttributeValues(attribute_id, (PartitionEnum) partition, archive).ToList();
        }

        public List<string> GetSchedules()
        {
            return _dbApi.GetSchedules().ToList();
        }

        public Attrib GetAttribute(int identity)
        {
            return _dbApi.GetAttribute(identity);
        }

        public DataBaseItem CreateItem(DataBaseItem item)
        {
            return _dbApi.CreateItem(item) as DataBaseItem;
        }
        public DataBaseItem UpdateItem(DataBaseItem item)
        {
            return _dbApi.UpdateItem(item) as DataBaseItem;
        }
        /// <summary>
        /// Returns the request list itself, not an API result. The query handed to the API is lazy,
        /// so the casts run only as the API enumerates it.
        /// </summary>
        public List<DataBaseItem> UpdateItems(List<DataBaseItem> items)
        {
            _dbApi.UpdateItems(from x in items select (IDataBaseItem)x);
            return items;
        }

        public List<DataBaseItem> CreateItems(List<DataBaseItem> items)
        {
            // The null-conditional operator sends a null API result back to the client as null
            // instead of throwing.
            var ret = _dbApi.CreateItems(from item in items select (IDataBaseItem)item);

            return ret?.Select(x => x as DataBaseItem).ToList();
        }

        /// <summary>
        /// Defaults are ascending order and null attribute and partition ids, all passed to the API
        /// unchanged.
        /// </summary>
        public List<MediaAttributeValue> GetAttributeValues2(string substr, int page, int page_size, out int total_elements_count, System.Data.SqlClient.SortOrder order = System.Data.SqlClient.SortOrder.Ascending, int? attr_id = new int?(), int? partition_id = new int?())
        {
            return _dbApi.GetAttributeValues(substr, page, page_size, out total_elements_count, order, attr_id, partition_id).ToList();
        }
        #endregion


        #region Overrides of CustomServiceBase

        /// <summary>
        /// The _isDisposed guard makes repeated calls, or the finalizer after an explicit call, do
        /// nothing. The null checks cover a constructor that threw before these fields were set.
        /// </summary>
        public override void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            if (_dbApi != null)
            {
                _dbApi.OnAttrTableChanged -= OnAttrTableChanged;
            }
            if (_mdbProvider != null)
            {
                _mdbProvider.ProvidersUpdate -= OnProvidersUpdate;
            }
            base.Dispose();
            // After the handlers are detached and the base is disposed, finalization has nothing
            // left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reached only when Dispose never ran, since a completed Dispose suppresses finalization.
        /// </summary>
        ~DBService()
        {
            if (!_isDisposed)
            {
                Dispose();
            }
        }

        #endregion
    }

    class DBServiceHost : ServiceHost
    {
        public DBServiceHost(string uri) : base(typeof (DBService), new Uri(uri))
        {
            // No transport security and no reliable session. Idle connections time out after one
            // hour, and message, buffer and reader quotas are raised to 2000000000 (buffer pool
            // 200000000) so large item lists fit in one message.
            var bind = new NetTcpBinding(SecurityMode.None, false)
            {
                ReceiveTimeout = new TimeSpan(1, 0, 0),
                MaxReceivedMessageSize = 2000000000L,
                MaxBufferSize = 2000000000,
                MaxBufferPoolSize = 200000000L,
                ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas()
                {
                    MaxArrayLength = 2000000000,
                    MaxDepth = 2000000000,
                    MaxNameTableCharCount = 2000000000,
                    MaxBytesPerRead = 2000000000,
                    MaxStringContentLength = 2000000000,
                }
            };

            // Relative address, resolved against the URI passed to the constructor.
            AddServiceEndpoint(typeof(IDBService), bind, "DBService");
        }
    }
}
