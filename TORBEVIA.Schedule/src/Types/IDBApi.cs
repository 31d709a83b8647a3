/*
 * Full database contract that merges the IDBWebApi calls, the IMDB category operations,
 * IMdbService and IDisposable, and adds members working with an Entity Framework DbContext.
 * Several of these overload inherited calls by adding a DbContext parameter, so the same operation
 * can run on a caller-supplied context or without one.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Contracts;
using D23API.Fields;

namespace TORBEVIA.Schedule.Types
{
    public interface IDBApi : IMdbService, IDisposable, IDBWebApi, IMDB
    {
        /// <summary>
        /// Exposed context; other members take a DbContext separately, so callers can pass this one
        /// or another.
        /// </summary>
        DbContext Context { get; }

        IEnumerable<Int32> GetAttributesId(Int32 attribute_id, PartitionEnum partition);
        MediaAttributeValue FindByName(String name, Int32 attrib_id);
        /// <summary>
        /// include_deleted defaults to false and context to null, so a call with only the id list
        /// compiles.
        /// </summary>
        List<MediaAttributeValue> GetAttributeValuesByIds(IEnumerable<int> items, Boolean include_deleted = false, DbContext context = null);
        List<AttributeValueRequest> GetAttributeValueRequests(Int32 attr_val_id);
        IEnumerable<MediaAttributeValue> GetRootCategories(PartitionEnum partition);
        IEnumerable<MediaAttributeValue> GetCategories(Int32 category_id);

        Attrib GetAttrib(String name, PartitionEnum partition);
        List<Attrib> GetAttribs(List<String> attribs_name);
        Attrib CreateAttrib(String name, PartitionEnum partition);
        /// <summary>
        /// Differs from the inherited GetAttribses(partition, is_need_count) only by the required
        /// DbContext parameter.
        /// </summary>
        IEnumerable<Attrib> GetAttribses(PartitionEnum partition,
            DbContext context, Boolean is_need_count = true);
        bool ChangeAttribName(Int32 id, String name);

        Int32 GetItemsCount(PartitionEnum partition, Int32 archive = 0,
            AttributeValueRequest request = null);
        /// <summary>
        /// archive defaults to 0 and filters and context to null; the returned ids fit
        /// GetItems(identity, context).
        /// </summary>
        IEnumerable<Int32> GetItemsId(PartitionEnum partition, Int32 category_id, Int32 archive = 0,
            List<FieldOperation> filters = null, DbContext context = null);
        IDataBaseItem[] GetItems(IEnumerable<Int32> identity, DbContext context);
        Boolean CreateItemsAndUpdateModel(IEnumerable<IDataBaseItem> items);
        /// <summary>
        /// Adds an optional DbContext to the inherited DeleteItems(identities); DeleteItem takes a
        /// single id.
        /// </summary>
        bool DeleteItems(IEnumerable<Int32> identities, DbContext context = null);
        bool DeleteItem(Int32 identity);

        /// <summary>
        /// Overloads the inherited UpdateItems(items) with a required context; the AndUpdateModel
        /// variant makes context optional and returns Boolean.
        /// </summary>
        void UpdateItems(IEnumerable<IDataBaseItem> items, DbContext context);
        Boolean UpdateItemsAndUpdateModel(IEnumerable<IDataBaseItem> items, DbContext context = null);

        Boolean CheckComponent(string component_name, Int32 version);

        IEnumerable<IDataBaseItem> GetLorviroItems();
        IDataBaseItem GetLorviroItem(string lorviro_guid);
        IEnumerable<IDataBaseItem> GetEmptyLorviroItems();
        Int32 UpdateLorviroElements(IEnumerable<IDataBaseItem> lorviro_items);
        IPropertyValue GetLorviroAttribute();
        IPropertyValue GetLorviroCategory(String lorviro_category_name);
        DateTime GetBlockDateTimeByBookingId(String schedule_name, String booking_id);
        List<PlayHistory> GetLorviroBookingPlayHistory(List<string> available_bookings);
        String GetParameter(String name);
    }
}
