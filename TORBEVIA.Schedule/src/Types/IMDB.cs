/*
 * Category and item maintenance by id list; categories are passed as a dictionary holding one name
 * per PartitionEnum key.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using TORBEVIA.Core;
using TORBEVIA.Media;
using D23API.Fields;

namespace TORBEVIA.Schedule.Types
{
    public interface IMDB
    {
        IEnumerable<MediaAttributeValue> GetAttributeValuesByName(String mask, Int32 attribute_id, PartitionEnum patition);
        void AddToCategory(IEnumerable<int> ids, Dictionary<PartitionEnum, String> categories, DbContext context);
        /// <summary>
        /// Unlike AddToCategory, it takes no DbContext but has a flag named add_to_parent_category.
        /// </summary>
        void RemoveFromCategory(IEnumerable<int> ids, Dictionary<PartitionEnum, String> categories, Boolean add_to_parent_category);
        void ClearIdNumbers(IEnumerable<Int32> ids);
        void RestoreItemsByIds(IEnumerable<Int32> ids);
    }
}
