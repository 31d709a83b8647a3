/*
 * Defines the WCF duplex contract between DBClient and the database service. IDBService carries
 * item, attribute and attribute-value operations plus read-only properties about the database.
 * IDBCallback is the one-way channel the service uses to signal attribute table changes.
 * Operations that move DataBaseItem objects use a custom serializer attribute with reference
 * preservation and a 2,000,000-object cap. Overloads get distinct numbered names because WCF
 * operation names must be unique within a contract.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.ServiceModel;
using D23API.Fields;
using TORBEVIA.Schedule.Types;
using D3Services.Base.Interfaces;
using TORBEVIA.Service;
using DataBaseItem = TORBEVIA.Schedule.TypesFactory.DataBaseItem;
using AttributeValueRequest = TORBEVIA.Schedule.Types.AttributeValueRequest;
using MediaAttributeValue = TORBEVIA.Schedule.Types.MediaAttributeValue;
using Attrib = TORBEVIA.Schedule.Types.Attrib;

namespace TORBEVIA.DB.Base.Interfaces
{
    /// <summary>
    /// SessionMode.Required together with a callback contract makes this a session-based duplex
    /// contract, so it needs a binding that supports sessions and callbacks.
    /// </summary>
    [ServiceContract(Namespace = "http://solrovan.example", SessionMode = SessionMode.Required,
        CallbackContract = typeof (IDBCallback))
    ]
    public interface IDBService : IServiceBase
    {
        /// <summary>
        /// OperationContract sits on the getter, so each property read is exposed as its own
        /// service operation.
        /// </summary>
        string ConnectionString
        {
            [OperationContract]
            get;
        }

        int DBVersion
        {
            [OperationContract]
            get;
        }

        /// <summary>
        ///     Список установленных компонентов с информацией об их версии
        /// </summary>
        Dictionary<string, int> Components
        {
            [OperationContract]
            get;
        }

        /// <summary>
        /// The serializer arguments mirror DataContractSerializer's preserveObjectReferences and
        /// maxItemsInObjectGraph settings, letting shared references inside item graphs survive and
        /// allowing large result lists. partition and order arrive as ints cast from the client's
        /// enums.
        /// </summary>
        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        List<DataBaseItem> GetItems(int partition
            , int page
            , int page_size
            , int order
            , List<AttributeValueRequest> requests
            , out int all_item_count
            , int archive
            , string field_name
            , FieldOperation filters
            , List<int> forbidden);

        /// <summary>
        /// Numbered names such as GetItems2 and GetItems3 exist because WCF cannot expose
        /// overloaded methods under one operation name.
        /// </summary>
        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        List<DataBaseItem> GetItems2(List<int> identities);

        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        List<DataBaseItem> GetItemsByVersionIdNumbers(int partition, List<System.Tuple<string, int?>> id_number_versions
            , int archive);

        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        List<DataBaseItem> GetItemsByIdNumbers(int partition, List<string> id_numbers
            , int archive);

        /// <summary>
        /// skip/take variant of GetItems, with the same filter arguments and out count.
        /// </summary>
        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        List<DataBaseItem> GetItems3(int partition
            , int order, int skip, int take, List<AttributeValueRequest> requests
            , out int all_item_count, int archive
            , string field_name
            , FieldOperation filters
            , List<int> forbidden);

        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        DataBaseItem GetItem(int identity);

        [OperationContract]
        bool ChangeAttribValName(int attr_val_id, string new_name);

        [OperationContract]
        MediaAttributeValue AddCategory(string name, int partition, int parent_category_id);

        [OperationContract]
        MediaAttributeValue AddAttribVal(string name, int attribute_id, int partition);

        [OperationContract]
        bool DeleteAttribVal(int attr_val_id);

        /// <summary>
        /// Takes a List because the client materialises the identities with ToList before sending
        /// them.
        /// </summary>
        [OperationContract]
        bool DeleteItems(List<int> identities);

        [OperationContract]
        List<Attrib> GetAttribses(int partition
            );


        [OperationContract]
        List<Attrib> GetAttribses2();

        [OperationContract]
        List<string> GetPhFieldsName();
        [OperationContract]
        MediaAttributeValue FindById(int identity);
        [OperationContract]
        List<MediaAttributeValue> GetAttributeValues1(int attribute_id, int partition, int archive);

        [OperationContract]
        List<string> GetSchedules();

        [OperationContract]
        Attrib GetAttribute(int identity);

        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        DataBaseItem CreateItem(DataBaseItem item);

        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        DataBaseItem UpdateItem(DataBaseItem item);

        /// <summary>
        /// Returns the updated list, though DBClient.UpdateItems ignores it.
        /// </summary>
        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        List<DataBaseItem> UpdateItems(List<DataBaseItem> items);

        [OperationContract]
        [CustomDataContractSerializer(preserveObjectReferences: true, max_items_in_object_graph: 2000000)]
        List<DataBaseItem> CreateItems(List<DataBaseItem> items);

        /// <summary>
        /// Here order is the SortOrder enum itself rather than an int, and attr_id and partition_id
        /// are nullable; the client always passes every argument explicitly.
        /// </summary>
        [OperationContract]
        List<MediaAttributeValue> GetAttributeValues2(string substr, int page, int page_size,
            out int total_elements_count, 
            SortOrder order = SortOrder.Ascending,
            int? attr_id = null,
            int? partition_id = null);
    }

    /// <summary>
    /// Implemented by DBClient; the service calls it through the session's callback channel.
    /// </summary>
    [ServiceContract(Namespace = "http://solrovan.example")]
    public interface IDBCallback
    {
        /// <summary>
        /// IsOneWay means the service does not wait for the client's handler, and no reply or fault
        /// goes back to the service.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AttributeTableChanged();
    }
}
