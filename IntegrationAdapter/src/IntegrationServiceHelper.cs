using System;
using System.Collections.Generic;
using System.Linq;

using Contracts.Settings;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.PropertyLayout;

using D23API.Fields;

namespace IntegrationAdapter
{
    public class IntegrationServiceHelper
    {
        private const string AttributePrefix = "Attribute:";
        private class UiniquePropUidComparer : IEqualityComparer<IPropertyEdit>
        {
            public bool Equals(IPropertyEdit x, IPropertyEdit y)
            {
                return x.UID == y.UID;
            }

            public int GetHashCode(IPropertyEdit obj)
            {
                return obj.UID.GetHashCode();
            }
        }

        // Запрашиваем для базы данных все доступные поля для свойств и аттрибутов
        public static IEnumerable<FieldDescription> GetMdbFields(IDBApi mdb, IScheduleTypesFactory sch_type_factory,
            bool with_values)
        {
            // Property fields come first, then attribute fields; with_values does not change the
            // result.
            var list = new List<FieldDescription>();
            list.AddRange(GetNonAttributeFields(sch_type_factory));
            list.AddRange(GetDB_ATTRIBFields(mdb));

            return list;
        }

        // Первым этапом получаем список всех полей событий (всех свойств) кроме тех, 
        // что добавлены как дополнительные аттрибуты (в ID у свойства 
        // в этом случае прописана инетификационная строка Attribute:)
        private static IEnumerable<FieldDescription> GetNonAttributeFields(IScheduleTypesFactory sch_type_factory)
        {
            // Создаем пустой item
            IDataBaseItem emptyItem = sch_type_factory.CreateDataBaseItemFromMediaItem(sch_type_factory.CreateMediaItemAndInit());

            // The layout is built from an empty media item, so the field list depends only on the
            // item type, not on any stored data.
            MediaPropertyLayoutHelper mediaLayoutHelper = new TORBEVIA.Schedule.Types.PropertyLayout.MediaPropertyLayoutHelper();
            var layout = mediaLayoutHelper.TryBuildPropertyLayout(emptyItem);

            // Берем у него все свойства
            return layout.GetAllProperties()
                // Убираем все свойства, у которых ID начинаются со строчки "Attribute:"
                .Where(property => !property.UID.StartsWith(AttributePrefix))
                // Убираем дубликаты
                .Distinct(new UiniquePropUidComparer())
                // И подставляем в итоговый список
                .Select(property => new FieldDescription { UID = property.UID, Title = property.Name, Options = FieldOptions.None, Length = 0 });
        }

        // Вторым этапом получаем список всех доступных аттрибутов из таблицы DB_ATTRIB
        // Для этого используем DBWebApi и метод GetAttribses
        private static IEnumerable<FieldDescription> GetDB_ATTRIBFields(IDBWebApi mdb)
        {
            // Only attribute names are used, and Distinct drops repeats; each becomes a field with
            // the "DB_ATTRIB:" prefix, so "Genre" becomes "DB_ATTRIB:Genre".
            var attribs = mdb.GetAttribses(false).Select(x => x.Name).Distinct();
            return attribs.Select(
                attrib_name => new FieldDescription
                {
                    UID = "DB_ATTRIB:" + attrib_name,
                    Title = attrib_name,
                    Options = FieldOptions.None,
                    Length = 0
                });
        }
    }
}
