using System;
using System.Collections.Generic;
using System.Linq;

namespace TORBEVIA.Schedule.Types
{
    public static class DBApiExtension
    {
        /// <summary>
        /// Получить объекты, в категории, включая их подкатегории
        /// </summary>
        /// <param name="db">Дескриптор базы данных</param>
        /// <param name="category_name">Имя категории</param>
        /// <param name="partition">Раздел</param>
        /// <param name="include_deleted">Включать в список удалённые объекты</param>
        /// <returns>Список объектов в разделах</returns>
        public static IEnumerable<IDataBaseItem> GetCategoryContentRecursive(this IDBApi db, string category_name, PartitionEnum partition, bool include_deleted)
        {
            List<MediaAttributeValue> sub_cats = new List<MediaAttributeValue>();
            // Subcategory names start with the parent name and a backslash, so "News\%" matches
            // "News\Local" but not "Newsroom".
            sub_cats.AddRange( db.GetAttributeValuesByName( category_name + "\\%", 1, partition));
            // The category itself is queried separately because the subcategory pattern needs the
            // trailing backslash.
            sub_cats.AddRange( db.GetAttributeValuesByName( category_name, 1, partition));

            List<int> ids = new List<int>();
            foreach (var sub_cat in sub_cats)
            {
                // An item filed under several matched categories is collected once per category
                // here.
                ids.AddRange(db.GetItemsId(partition, sub_cat.Id));
            }

            // Distinct drops ids gathered from more than one category, so each item is requested
            // once.
            var ret = db.GetItems(ids.Distinct());
            return ret;
        }

		/// <summary>
		/// Получить объекты, в категории, включая их подкатегории
		/// </summary>
		/// <param name="db">Дескриптор базы данных</param>
		/// <param name="category_id">Идентификатор категории</param>
		/// <param name="include_deleted">Включать в список удалённые объекты</param>
		/// <returns>Список объектов в разделах</returns>
		public static IEnumerable<IDataBaseItem> GetCategoryContentRecursive(this IDBApi db, int category_id, bool include_deleted)
		{
			// First throws if no category has this id.
			var sub_cats = db.GetAttributeValuesByIds(new int[] { category_id });
			var sub_cat = sub_cats.First();
			// The lookup is by name and partition, so subcategories are found by their name
			// prefix, not by id.
			return GetCategoryContentRecursive(db, sub_cat.Name, sub_cat.Partition , include_deleted);
		}
		
		/// <summary>
		/// Получить разделы
		/// </summary>
		/// <param name="db">Дескриптор базы данных</param>
		/// <returns>Список <see cref="PartitionEnum"/></returns>
		public static IEnumerable<PartitionEnum> GetPartitions(this IDBApi db)
		{
			// MT_UNDEFINED is left out because it marks an unknown partition, not a real one.
			return Enum.GetValues(typeof(PartitionEnum)).Cast<PartitionEnum>().Where(p => p != PartitionEnum.MT_UNDEFINED).ToList();
		}


    }
}
