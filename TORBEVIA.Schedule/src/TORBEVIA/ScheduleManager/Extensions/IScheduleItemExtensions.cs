/*
 * Reads and writes typed values in one value container kept as a single internal property of a
 * media item's property storage, with each value addressed by a slash-separated path. The
 * IMediaItem and IPropertyStorage overloads do the work, the IScheduleItem overloads reach them
 * through the item's MediaItem, and the string helpers turn a missing value into an empty string.
 * The named helpers below store a booking id and substitution type ids under fixed paths, so each
 * setter and its getter must use the same path constant. A write creates the container if none
 * exists, but a read never does.
 */
namespace TORBEVIA.ScheduleManager.Extensions
{
    using TORBEVIA.Administration.Base.Interfaces;
    using TORBEVIA.Core;
    using TORBEVIA.Media;
    using TORBEVIA.Schedule.Types;
    using PlayerContract;

    /// <summary>
    /// Class contain exstentions for template and scheduling item
    /// </summary>    
    public static class IScheduleItemExtensions
    {
        /// <summary>
        /// ScheduleOnly Container Name
        /// </summary>
        public const string ScheduleOnlyContName = "ScheduleOnly";
        #region Private field
        /// <summary>
        /// The substitution paths sit under the ScheduleOnly branch of the container, while
        /// SisTypePath is a top-level path in the same container.
        /// </summary>
        private const string PrevPath = "ScheduleOnly/SubstitutionInSchedule/PrevFor";
        private const string NextPath = "ScheduleOnly/SubstitutionInSchedule/NextFor";
        private const string DefaultPath = "ScheduleOnly/SubstitutionInSchedule/IsDefault";
        private const string SisTypePath = "SubstitutionInSchedule/TypeId";
        private const string LorviroBookingPath = "ScheduleOnly/LORVIRO/BookingId";
        #endregion

        #region Container Extension
        public static bool GetValueByXpath<T>(this IMediaItem media_item, string xpath, ref T result)
        {
            IPropertyStorage property_storage = media_item.PropertyStorage;
            return property_storage != null && property_storage.GetValueByXpath(xpath, ref result);
        }

        public static bool GetValueByXpath<T>(this IPropertyStorage property_storage, string xpath, ref T result)
        {
            IPropertyStorage ps = property_storage;
            if (ps == null) return false;

            // The whole container lives in one property keyed by INTERNAL_VALUE_CONTAINER; without
            // it the read returns false and result keeps the value the caller passed in.
            IPropertyValue pv = ps.GetProperty(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER);
            if (pv == null) return false;

            var vc = pv.Value as IValueContainer;
            if (vc == null) return false;

            // The cast is unchecked: a stored value of another type throws InvalidCastException,
            // and a null stored value throws when T is a value type. True is returned whatever the
            // container yields for the path, so a missing path is not reported as false here.
            result = (T)vc.GetValueByXPath(xpath);
            return true;
        }

        public static bool SetValueByXpath<T>(this IMediaItem media_item, string xpath, T value)
        {
            IPropertyStorage property_storage = media_item.PropertyStorage;
            return property_storage != null && property_storage.SetValueByXpath(xpath, value);
        }

        public static bool SetValueByXpath<T>(this IPropertyStorage property_storage, string xpath, T value)
        {
            IPropertyStorage ps = property_storage;
            if (ps == null) return false;

            var pv = ps.GetProperty(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER);
            // On the first write there is no container property yet, so a new container named
            // after the key is seeded with this value and added to the storage as a new property;
            // later writes update it in place.
            if (pv == null)
            {
                var cont = new ValueContainer(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER);
                cont.AddOrUpdate(xpath, value);
                IProperty prop = new MediaItemPropertyImpl(cont.Name);
                IPropertyValue pval = new MediaItemPropertyValueImpl(prop, cont);

                ps.AddPropertyValue(pval);
                return true;
            }

            var vc = pv.Value as IValueContainer;
            // A property under the key that holds something other than a value container is left
            // alone, and the write reports false.
            if (vc == null) return false;

            vc.AddOrUpdate(xpath, value);
            return true;
        }

        public static T GetValueByXpath<T>(this IScheduleItem schedule_item, string xpath, T def_val = default(T))
        {
            // def_val comes back only when the lookup reports false, for example when the storage
            // has no container; when it reports true, res is whatever the container returned,
            // which may be null.
            T res = def_val;
            return schedule_item.MediaItem.GetValueByXpath(xpath, ref res) ? res : def_val;
        }

        public static bool SetValueByXpath<T>(this IScheduleItem schedule_item, string xpath, T value)
        {
            return schedule_item.MediaItem.SetValueByXpath(xpath, value);
        }

        public static string GetStringByXpath(this IScheduleItem schedule_item, string xpath)
        {
            string res = schedule_item.GetValueByXpath(xpath, string.Empty);
            // The empty default covers a missing container and the coalescing covers a null stored
            // value, so callers never receive null.
            return res ?? string.Empty;
        }

        public static bool SetStringByXpath(this IScheduleItem schedule_item, string xpath, string value)
        {
            return schedule_item.SetValueByXpath(xpath, value);
        }

        #endregion Container Extension
        
        #region Extension methods
        /// <summary>
        /// Check if schedule item has the given lorviro booking id
        /// </summary>
        /// <returns>true if the stored booking id equals publicId, else false</returns>
        public static bool IsSameLorviroId(this IScheduleItem schedule_item, string publicId)
        {
            // The container checks come first because GetStringByXpath alone gives an empty string
            // when there is no container, and that would match an empty publicId.
            if (schedule_item.MediaItem == null) return false;
            var ps = schedule_item.MediaItem.PropertyStorage;
            if (ps == null) return false;

            var pv = ps.GetProperty(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER);
            if (pv == null) return false;

            var vc = pv.Value as IValueContainer;
            if (vc == null) return false;

            string bookingId = schedule_item.GetStringByXpath(LorviroBookingPath);
            if (bookingId == null) return false;

            // String == is an ordinal, case-sensitive comparison, so "AB12" does not match "ab12".
            return publicId == bookingId.ToString();
        }

        public static bool AddBookingId(this IScheduleItem schedule_item, string publicId)
        {
            return schedule_item.SetStringByXpath(LorviroBookingPath, publicId);
        }

        public static bool SetSubstitutionTypeId(this IScheduleItem schedule_item, string id)
        {
            return schedule_item.SetStringByXpath(SisTypePath, id);
        }

        public static string GetSubstitutionTypeId(this IScheduleItem schedule_item)
        {
            return schedule_item.GetStringByXpath(SisTypePath);
        }
        
        /// <summary>
        /// Sets substitution on previous position for <paramref name="schedule_item"/>
        /// </summary>
        public static bool SetPrevSubstitution(this IScheduleItem schedule_item, string SisTypeId)
        {
            return schedule_item.SetStringByXpath(PrevPath, SisTypeId);
        }

        public static string GetPrevSubstitution(this IScheduleItem schedule_item)
        {
            return schedule_item.GetStringByXpath(PrevPath);
        }

        public static bool SetNextSubstitution(this IScheduleItem schedule_item, string SisTypeId)
        {
            return schedule_item.SetStringByXpath(NextPath, SisTypeId);
        }

        public static string GetNextSubstitution(this IScheduleItem schedule_item)
        {
            return schedule_item.GetStringByXpath(NextPath);
        }

        public static bool SetDefaultSubstitution(this IScheduleItem schedule_item, string SisTypeId)
        {
            return schedule_item.SetStringByXpath(DefaultPath, SisTypeId);
        }

        public static string GetDefaultSubstitution(this IScheduleItem schedule_item)
        {
            return schedule_item.GetStringByXpath(DefaultPath);
        }


        /// <summary>
        /// Compares typeId 
        /// </summary>
        public static bool CompareSubstitutionTypeId(this IScheduleItem schedule_item, int idToCompare)
        {
            string res = schedule_item.GetSubstitutionTypeId();
            // A missing, empty or non-numeric stored type id gives false, so an item without a
            // type matches no id, not even 0. For example, stored "7" matches 7, " 7 " also parses
            // to 7, and "7a" gives false.
            if (string.IsNullOrEmpty(res)) return false;
            int i;
            if (!int.TryParse(res, out i)) return false;
            return idToCompare == i;
        }


        #endregion
    }
}
