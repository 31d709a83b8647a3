/*
 * Database access contract with no DbContext in its signatures: connection and version info,
 * attribute and category management, and item create, read, update and delete calls scoped by
 * PartitionEnum. Listing calls page their results and report the full match count through an out
 * parameter, with ordering taken from System.Data.SqlClient.SortOrder. It also declares the
 * OnAttrTableChanged event.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using TORBEVIA.Core;
using TORBEVIA.Media;
using D23API.Fields;

namespace TORBEVIA.Schedule.Types
{
   public interface IDBWebApi
   {
      string ConnectionString { get; }
      Int32 DBVersion { get; }
      Dictionary<string, Int32> Components { get; }

      MediaAttributeValue AddAttribVal(String name, Int32 attribute_id, PartitionEnum partition);
      IEnumerable<MediaAttributeValue> GetAttributeValues(Int32 attribute_id, PartitionEnum partition, Int32 archive = 0);
      /// <summary>
      /// Paged search: total_elements_count returns the full match count, order defaults to
      /// Ascending, and attr_id and partition_id are nullable and default to null.
      /// </summary>
      IEnumerable<MediaAttributeValue> GetAttributeValues(String substr, Int32 page, Int32 page_size,
          out Int32 total_elements_count, SortOrder order = SortOrder.Ascending, Int32? attr_id = null, Int32? partition_id = null);
      Boolean DeleteAttribVal(Int32 attr_val_id);

      MediaAttributeValue FindById(Int32 identity);
      Boolean ChangeAttribValName(Int32 attr_val_id, String new_name);
      MediaAttributeValue AddCategory(String name, PartitionEnum partition, Int32 parent_category_id = 0);

      Attrib GetAttribute(Int32 identity);
      IEnumerable<Attrib> GetAttribses(PartitionEnum partition, Boolean is_need_count = true);
      IEnumerable<Attrib> GetAttribses(Boolean is_need_count = true);

      /// <summary>
      /// Page-based listing; archive defaults to 0, field_name to "SmplSize", filters and forbidden
      /// to null, and all_item_count returns the full count.
      /// </summary>
      IEnumerable<IDataBaseItem> GetItems(PartitionEnum partition, Int32 page, Int32 page_size,
          SortOrder order, List<AttributeValueRequest> requests, out int all_item_count, Int32 archive = 0,
          String field_name = "SmplSize", FieldOperation filters = null, IEnumerable<Int32> forbidden = null);
      /// <summary>
      /// The same listing addressed by skip and take rather than page and page size, with order
      /// moved ahead of them in the parameter list.
      /// </summary>
      IEnumerable<IDataBaseItem> GetItems(PartitionEnum partition,
         SortOrder order, Int32 skip, Int32 take, List<AttributeValueRequest> requests,
         out int all_item_count, Int32 archive = 0, String field_name = "SmplSize",
         FieldOperation filters = null, IEnumerable<Int32> forbidden = null);
      IDataBaseItem[] GetItems(IEnumerable<Int32> identity);
      /// <summary>
      /// Looks items up by id-number strings; the next overload pairs each string with a nullable
      /// int.
      /// </summary>
      IDataBaseItem[] GetItemsByIdNumbers(PartitionEnum partition, List<String> id_numbers, Int32 archive = 0);
      IDataBaseItem[] GetItemsByIdNumbers(PartitionEnum partition, List<Tuple<string, int?>> id_number_versions, int archive = 0);
      IDataBaseItem GetItem(Int32 identity);
      IDataBaseItem CreateItem(IDataBaseItem item);
      IEnumerable<IDataBaseItem> CreateItems(IEnumerable<IDataBaseItem> items);
      bool DeleteItems(IEnumerable<Int32> identities);
      IDataBaseItem UpdateItem(IDataBaseItem item);
      void UpdateItems(IEnumerable<IDataBaseItem> items);
      IEnumerable<String> GetPhFieldsName();
      IEnumerable<String> GetSchedules();

      event EventHandler OnAttrTableChanged;
   }
}
