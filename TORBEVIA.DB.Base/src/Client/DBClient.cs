/*
 * Wraps the duplex DB service proxy as a typed client. Each public method passes a lambda to the
 * inherited DoThrow, which receives the IDBService proxy, and casts the object it returns back to
 * the expected type. PartitionEnum and SortOrder arguments are converted to int before the call.
 * Interface-typed items are cast to the concrete DataBaseItem the contract serializes. Methods
 * with out counts route them through a local, and the class also serves as the callback target,
 * re-raising the service's AttributeTableChanged notice as the OnAttrTableChanged event.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using D23API.Fields;
using TORBEVIA.Core;
using TORBEVIA.DB.Base.Interfaces;
using TORBEVIA.Schedule.Types;
using DataBaseItem = TORBEVIA.Schedule.TypesFactory.DataBaseItem;
using AttributeValueRequest = TORBEVIA.Schedule.Types.AttributeValueRequest;
using D3Services.Base;
using MediaAttributeValue = TORBEVIA.Schedule.Types.MediaAttributeValue;
using Attrib = TORBEVIA.Schedule.Types.Attrib;
using PartitionEnum = TORBEVIA.Schedule.Types.PartitionEnum;
using IDataBaseItem = TORBEVIA.Schedule.Types.IDataBaseItem;

namespace TORBEVIA.DB.Base.Client
{
    /// <summary>
    /// ConcurrencyMode.Multiple lets the callback runtime dispatch AttributeTableChanged on several
    /// threads at once, so the event can fire concurrently with itself and with outgoing calls.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DBClient : ServiceClient<IDBService, IDBCallback>, IDBWebApiClient, IDBCallback
    {
        /// <summary>
        /// Only the debug log is handed to the base client here; the connection is set up later
        /// through Init, as DBClientManager does right after constructing it.
        /// </summary>
        public DBClient(IDebugLog debug_log) : base(debug_log)
        {
        }

        #region IDBItemValueContainer Members

        /// <summary>
        /// Raised from AttributeTableChanged whenever the service invokes that callback.
        /// </summary>
        public event EventHandler OnAttrTableChanged;

        public MediaAttributeValue AddAttribVal(string name, int attribute_id, PartitionEnum partition)
        {
            // The 'as' cast yields null rather than throwing when DoThrow returns null or an
            // object of another type.
            return DoThrow(service => service.AddAttribVal(name, attribute_id, (int)partition)) as MediaAttributeValue;
        }

        public IEnumerable<MediaAttributeValue> GetAttributeValues(int attribute_id, PartitionEnum partition,
            int archive = 0)
        {
            // Calls GetAttributeValues1 because the contract cannot reuse one operation name for
            // both overloads; archive is forwarded unchanged.
            var result = DoThrow(service => service.GetAttributeValues1(attribute_id, (int)partition, archive))
                as IEnumerable<MediaAttributeValue>;
            return result;
        }

        public IEnumerable<MediaAttributeValue> GetAttributeValues(string substr, int page, int page_size,
            out int total_elements_count, SortOrder order = SortOrder.Ascending,
            int? attr_id = null,
            int? partition_id = null)
        {
            // An out parameter cannot be used inside a lambda, so the count is captured in this
            // local and copied to total_elements_count after the call returns.
            var local_total_elements_count = 0;
            var result = DoThrow(service => service.GetAttributeValues2(substr, page, page_size,
                out local_total_elements_count,
                order, attr_id, partition_id)) as IEnumerable<MediaAttributeValue>;
            total_elements_count = local_total_elements_count;
            return result;
        }


        public bool DeleteAttribVal(int attr_val_id)
        {
            // Unlike the 'as' casts, this (bool) unboxing throws when DoThrow returns null, so a
            // missing result surfaces as an exception.
            return (bool) DoThrow(service => service.DeleteAttribVal(attr_val_id));
        }

        public MediaAttributeValue FindById(int identity)
        {
            return DoThrow(service => service.FindById(identity)) as MediaAttributeValue;
        }

        public bool ChangeAttribValName(int attr_val_id, string new_name)
        {
            return (bool) DoThrow(service => service.ChangeAttribValName(attr_val_id, new_name));
        }

        /// <summary>
        /// parent_category_id defaults to 0 and is passed to the service as is.
        /// </summary>
        public MediaAttributeValue AddCategory(string name, PartitionEnum partition, int parent_category_id = 0)
        {
            return DoThrow(service => service.AddCategory(name, (int)partition, parent_category_id)) as
                MediaAttributeValue;
        }

        public Attrib GetAttribute(int identity)
        {
            return DoThrow(service => service.GetAttribute(identity)) as Attrib;
        }

        public IEnumerable<Attrib> GetAttribses(PartitionEnum partition, bool is_need_count = true)
        {
            // The service contract returns List<Attrib>, so the cast targets that concrete type;
            // any other result becomes null.
            return DoThrow(service => service.GetAttribses((int)partition)) as List<Attrib>;
        }

        #endregion

        #region IDBWebApiClient Members

        /// <summary>
        /// Page-based listing: page and page_size pick the window, and all_item_count receives the
        /// count the service reports through its out parameter, via the same local-copy step as the
        /// paged attribute-value query.
        /// </summary>
        public IEnumerable<IDataBaseItem> GetItems(PartitionEnum partition, int page, int page_size, SortOrder order,
            List<AttributeValueRequest> requests, out int all_item_count, int archive = 0,
            string field_name = "SmplSize", FieldOperation filters = null, IEnumerable<int> forbidden = null)
        {
            var local_all_item_count = 0;
            // forbidden is turned into a List because the contract takes List<int>; null stays
            // null rather than becoming an empty list.
            var result = DoThrow(service => service.GetItems((int) partition, page, page_size, (int) order, requests,
                out local_all_item_count, archive,
                field_name, filters, forbidden == null ? null : forbidden.ToList()));
            all_item_count = local_all_item_count;
            return result as IEnumerable<IDataBaseItem>;
        }


        public IDataBaseItem GetItem(int identity)
        {
            return DoThrow(service => service.GetItem(identity)) as IDataBaseItem;
        }

        public IDataBaseItem CreateItem(IDataBaseItem item)
        {
            // If item is not a DataBaseItem, the 'as' cast sends null to the service.
            return DoThrow(service => service.CreateItem(item as DataBaseItem)) as IDataBaseItem;
        }

        public IEnumerable<IDataBaseItem> CreateItems(IEnumerable<IDataBaseItem> items)
        {
            // Each element is cast on its own, so entries that are not DataBaseItem become null
            // entries in the sent list instead of being dropped.
            return DoThrow(
                    service => service.CreateItems(items.Select(x => x as DataBaseItem).ToList())
                ) as
                    IEnumerable<IDataBaseItem>;
        }

        public bool DeleteItems(IEnumerable<int> identities)
        {
            // ToList enumerates identities once before the call; a null sequence throws here on
            // the client.
            return (bool) DoThrow(service => service.DeleteItems(identities.ToList()));
        }

        public IDataBaseItem UpdateItem(IDataBaseItem item)
        {
            return DoThrow(service => service.UpdateItem(item as DataBaseItem)) as IDataBaseItem;
        }


        #endregion

        #region  Новый интерфейс IDataBaseApi

        public IEnumerable<string> GetPhFieldsName()
        {
            return DoThrow(service => service.GetPhFieldsName()) as IEnumerable<string>;
        }

        public IEnumerable<string> GetSchedules()
        {
            return DoThrow(service => service.GetSchedules()) as IEnumerable<string>;
        }

        #endregion

        #region IDBCallback Members

        /// <summary>
        /// Invoked by the service through the callback channel; the null check skips raising the
        /// event when nothing has subscribed.
        /// </summary>
        public void AttributeTableChanged()
        {
            if (OnAttrTableChanged != null)
            {
                OnAttrTableChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region IDBService Members


        public string ConnectionString
        {
            // Each read of these properties is a separate service call; nothing is cached on the
            // client.
            get { return DoThrow(service => service.ConnectionString) as string; }
        }

        public int DBVersion
        {
            get { return (int) DoThrow(service => service.DBVersion); }
        }

        public Dictionary<string, int> Components
        {
            get
            {
                return DoThrow(service => service.Components) as Dictionary<string, int>;
            }
        }

        public DBInfo DBInfo
        {
            get
            {
                // Built on the client from three remote reads. For example, DBVersion 12 and
                // Components {"Core": 5} give Components [("DB Version", 12), ("Core", 5)], with
                // the version entry always first.
                var info = new DBInfo();
                var components = new List<KeyValuePair<string, int>>
                {
                    new KeyValuePair<string, int>("DB Version", DBVersion)
                };

                // AddRange enumerates the dictionary's key/value pairs in the order the
                // deserialized dictionary yields them.
                components.AddRange(Components);
                info.Components = components;
                info.ConnectionString = ConnectionString;
                return info;
            }
        }

        #endregion


        public IDataBaseItem[] GetItems(IEnumerable<int> identity)
        {
            // Casts to List<DataBaseItem> and copies it with ToArray, so the caller gets an array
            // rather than the deserialized list.
            return (DoThrow(service => service.GetItems2(identity.ToList())) as List<DataBaseItem>)
                .ToArray();
        }

        public void UpdateItems(IEnumerable<IDataBaseItem> items)
        {
            // The list the service returns is discarded; callers get no updated items back.
            DoThrow(service => service.UpdateItems(items.Select(x => x as DataBaseItem).ToList()));
        }

        /// <summary>
        /// Offset-based counterpart of the paged GetItems: skip and take replace page and page_size
        /// and go to GetItems3; the count and forbidden handling match the page-based overload.
        /// </summary>
        public IEnumerable<IDataBaseItem> GetItems(PartitionEnum partition, SortOrder order, int skip, int take,
            List<AttributeValueRequest> requests,
            out int all_item_count, int archive = 0,
            string field_name = "SmplSize", FieldOperation filters = null, IEnumerable<int> forbidden = null)
        {
            var local_all_item_count = 0;
            var result = DoThrow(service => service.GetItems3((int) partition, (int) order, skip, take, requests,
                out local_all_item_count, archive,
                field_name, filters, forbidden == null ? null : forbidden.ToList()));
            all_item_count = local_all_item_count;
            return result as IEnumerable<IDataBaseItem>;
        }

        public IEnumerable<Attrib> GetAttribses(bool is_need_count = true)
        {
            // Takes no partition and calls GetAttribses2 instead of the partition-filtered
            // operation.
            return DoThrow(service => service.GetAttribses2()) as List<Attrib>;
        }

        public IDataBaseItem[] GetItemsByIdNumbers(PartitionEnum partition,
            List<Tuple<string, int?>> id_number_versions, int archive = 0)

        {
            // Each tuple pairs a string with a nullable int, matching the contract's
            // List<Tuple<string, int?>>; the result is copied into an array like the identity
            // lookup.
            return (DoThrow(
                    service =>
                        service.GetItemsByVersionIdNumbers((int) partition, id_number_versions.ToList(), archive)) as
                List<DataBaseItem>).ToArray();
        }

        /// <summary>
        /// Same shape as the tuple overload but sends plain strings to GetItemsByIdNumbers.
        /// </summary>
        public IDataBaseItem[] GetItemsByIdNumbers(PartitionEnum partition, List<string> id_numbers, int archive = 0)
        {
            return (DoThrow(
                    service =>
                        service.GetItemsByIdNumbers((int) partition, id_numbers.ToList(), archive)) as
                List<DataBaseItem>).ToArray();
        }
    }
}
