/*
 * Builds property layouts for media database items and compares two items' layouts field by field.
 * A layout starts from the base helper's media-item build. ScheduleItem.ConstructLayout then
 * merges in the item's stored attributes, named through its partition's attribute map.
 * CompareByFields resolves each requested UID in both layouts and passes each pair of real values
 * to CompareTwoFields. Mismatch details go into a FieldCompareResult that the caller can supply.
 */
using TORBEVIA.Schedule.TypesFactory;
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core.Settings;
using TypesFactory = TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.Schedule.Types.Properties;
using d3 = TORBEVIA.Core;
using DataModel = System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using COL=CommonAttributes.PropertyEditor ;
using System.ServiceModel;

namespace TORBEVIA.Schedule.Types.PropertyLayout
{
    /// <summary>
    ///  Предоставляет методы для работы с компоновкой свойств.
    /// </summary>
    public class MediaPropertyLayoutHelper : PropertyLayoutHelperBase
    {
        /// <summary>
        ///  Инициализирует экземпляр класса.
        /// </summary>
        public MediaPropertyLayoutHelper() : base(
          CommonAttributes.PropertyEditor.UsageContextEnum.MediaItem,
          type =>
          {
              // This is the type resolver for the base class. Only IRmtElem has a factory, which
              // creates an RmtElem; any other type yields null.
              var providers = new Dictionary<Type, Func < object >> ()
              {
                {typeof(IRmtElem),()=>new RmtElem()},
              };

              if (!providers.ContainsKey(type))
              {
                  return null;
              }
              return providers[type];
          })
        { }

        /// <summary>
        /// Создает раскладку свойств для элемента ProgramItem и компоновками его
        /// его атрибутов из медиабазы (и объемной категории),
        /// группирует свойства по категориям.
        /// </summary>
        /// <param name="item">
        /// элемент для которого генерируется раскладка
        /// </param>
        /// <param name="mdb">
        /// доступ к медиабазе
        /// </param>
        public static Contracts.Settings.IPropertyLayout BuildPropertyLayout(IDataBaseItem item, IDBApi mdb)
        {
            // Building the attribute cache reads every partition from the database. Callers
            // handling many items can create one PropertyLayoutBuildData and use the overload that
            // takes it.
            PropertyLayoutBuildData pbd = PropertyLayoutBuildData.Create(mdb);
            return BuildPropertyLayout(item, pbd);
        }

        public static Contracts.Settings.IPropertyLayout BuildPropertyLayout(IDataBaseItem item, PropertyLayoutBuildData pbd)
        {
            var me = new MediaPropertyLayoutHelper();
            var layout0 = me.TryBuildPropertyLayout(item);

            var attribs = item.MediaItem.PropertyStorage;
            // The default partition value is passed as null. The attribute map is read by indexer,
            // so a partition missing from pbd throws KeyNotFoundException.
            var layout1 = ScheduleItem.ConstructLayout(layout0,
              pbd.MdbAttribs[item.Partition],
              attribs,
              item.Partition == default(PartitionEnum) ? null as PartitionEnum? : item.Partition,
              true);



            return layout1;
        }

        /// <summary>
        /// Сравнивает два значения
        /// </summary>
        public static bool CompareTwoFields(object oa, object ob, FieldCompareResult fail_info)
        {
            // Without a supplied result object, a local one is filled and the caller gets only the
            // boolean.
            if (fail_info == null) {
                fail_info = new FieldCompareResult();
            }

            fail_info.VA = oa;
            fail_info.VB = ob;

            // object.Equals is true when both values are null or the same reference; otherwise it
            // defers to the value's own Equals.
            if (object.Equals(oa, ob))
            {
                return true;
            }

            var oal = oa as System.Collections.IList;
            var obl = ob as System.Collections.IList;
            // Unequal values that are not both IList are reported as ListAndNot, with VA and VB
            // holding the two values.
            if (oal == null || obl == null)
            {
                fail_info.Result = CompareResults.ListAndNot;
                return false;
            }
            else
            {
                // For [1,2,3] against [1,2] the result is ListDiffLength with VA=3 and VB=2.
                if (oal.Count != obl.Count)
                {
                    fail_info.VA = oal.Count;
                    fail_info.VB = obl.Count;
                    fail_info.Result = CompareResults.ListDiffLength;
                    return false;
                }

                // Elements are compared shallowly, in order. For [1,2] against [1,5] the result is
                // ListDiffValue with VA=2 and VB=5.
                for (int n = 0; n < oal.Count; n++)
                {
                    if (!object.Equals(oal[n], obl[n]))
                    {
                        fail_info.VA = oal[n];
                        fail_info.VB = obl[n];
                        fail_info.Result = CompareResults.ListDiffValue;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Сравнивает свойства указанных раскладок по полям
        /// </summary>
        public static bool CompareByFields(Contracts.Settings.IPropertyLayout la, Contracts.Settings.IPropertyLayout lb, HashSet<string> field_uids, FieldCompareResult fail_info = null)
        {
            // An empty UID set or a null layout is rejected with ArgumentException.
            if (!field_uids.Any() || (la == null) || (lb == null))
            {
                throw new ArgumentException("Invalid arguments");
            }

            if (fail_info == null)
            {
                fail_info = new FieldCompareResult();
            }
            // Result is overwritten only on a mismatch. After a true return it stays Same, while
            // Uid, VA and VB describe the last field compared.
            fail_info.Result = CompareResults.Same;

            var all_a = Contracts.Settings.PropertyLayoutExtensions.GetAllProperties(la);
            var all_b = Contracts.Settings.PropertyLayoutExtensions.GetAllProperties(lb);

            // Each UID maps to the first property with that UID, or to null. Both queries
            // enumerate the same unchanged set, so a[n] and b[n] refer to the same UID.
            var a = field_uids
              .Select(uid => {
                  return all_a.FirstOrDefault(p => p.UID == uid);
              })
              .ToList();

              var b = field_uids
              .Select(uid =>
              {
                  return all_b.FirstOrDefault(p => p.UID == uid);
              })
              .ToList();
            
            
            for (int n = 0; n < a.Count; n++)
            {
                var va = a[n];
                var vb = b[n];

                // A UID found in neither layout is skipped and counts as a match.
                if ((va != null) || (vb != null))
                {
                    if ((va == null) || (vb == null))
                    {
                        // A UID present in only one layout fails with NoFieldA or NoFieldB, naming
                        // the side that lacks it.
                        fail_info.Result = va == null ? CompareResults.NoFieldA : CompareResults.NoFieldB;
                        fail_info.Uid = va == null ? vb.UID : va.UID;
                        return false;
                    }
                    fail_info.Uid = va.UID;

                    var oa = a[n].RealProperty;
                    var ob = b[n].RealProperty;

                    if (!CompareTwoFields(oa, ob, fail_info))
                    {
                        return false;
                    }
                }
            };
            return true;
        }
        /// <summary>
        /// Сравнивает указанные записи по сответствующим полям свойств
        /// </summary>
        public static bool CompareByFields(IDataBaseItem a, IDataBaseItem b, HashSet<string> uids, PropertyLayoutBuildData pbd, FieldCompareResult fail_info = null)
        {
            // Both layouts use one attribute cache, so both items resolve attribute names from the
            // same snapshot.
            var la = BuildPropertyLayout(a, pbd);
            var lb = BuildPropertyLayout(b, pbd);

            return CompareByFields(la, lb, uids, fail_info);
        }
    }
}
