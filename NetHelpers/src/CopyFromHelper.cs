/*
 * Copies public property values between two instances of the same class by reflection, with a
 * per-property attribute choosing whether a property is skipped, assigned or cloned. CopyFrom
 * reads each eligible property from dstItem and writes it into sourceItem. Its clone path reuses
 * MemberwiseClone, which invokes the non-public instance method of that name found on the object's
 * runtime type.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace NetHelpers
{
    public class CopyFromAttribute : Attribute
    {
        CopyFromMethods _copyMethod;

        /// <summary>
        /// Without an argument the property is assigned. The attribute also opts in properties of
        /// reference types, which CopyFrom otherwise skips.
        /// </summary>
        public CopyFromAttribute(CopyFromMethods copy_method = CopyFromMethods.Assign)
        {
            _copyMethod = copy_method;
        }

        public CopyFromMethods CopyMethod
        {
            get { return _copyMethod; }
        }
    }

    public static class CopyFromHelper<T> where T : class
    {
        public static T TypedMemberwiseClone(object obj)
        {
            return (T)MemberwiseClone(obj);
        }

        public static object MemberwiseClone(object obj)
        {
            if (obj == null)
                return null;

            // Returns null for a null object or when no non-public instance method of that name is
            // found; otherwise it returns whatever the invoked method returns.
            var method = obj.GetType().GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

            if (method != null)
                return method.Invoke(obj, null);

            return null;
        }

        public static void CopyFrom(T sourceItem, T dstItem)
        {
            // Both items must be non-null, and the exception carries no parameter name.
            if (sourceItem == null || dstItem == null)
                throw new ArgumentNullException();

            var type = typeof(T);

            // Properties are taken from T, not from the runtime types, so members declared only in
            // subclasses are never copied.
            foreach (var p_info in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var p_type = p_info.PropertyType;

                var attr = p_info.GetCustomAttribute(typeof(CopyFromAttribute)) as CopyFromAttribute;

                // Unmarked properties are copied only for value types and string, while a
                // CopyFromAttribute enables any type unless it says DoNotCopy. For example, an
                // unmarked int property is copied and an unmarked List<int> property is skipped.
                var copy_enable = (attr == null && (p_type.IsValueType || p_type == typeof(string))) ||
                                (attr != null && attr.CopyMethod != CopyFromMethods.DoNotCopy);

                if (copy_enable)
                {
                    var pName = p_info.Name;

                    var valueN = p_info.GetValue(sourceItem);
                    var valueD = p_info.GetValue(dstItem);
                    // Values that are equal by object.Equals are not written, so no setter runs
                    // when nothing changed.
                    if (Equals(valueN, valueD))
                        continue;

                    PropertyInfo p_setinfo = null;

                    // A read-only property on T is replaced by the same-named public property of
                    // sourceItem's runtime type if that one has a public setter; otherwise the
                    // property is skipped.
                    if (p_info.GetSetMethod() != null)
                        p_setinfo = p_info;
                    else
                    {

                        var pOther = sourceItem.GetType().GetProperty(pName);

                        if (pOther != null)
                        {
                            p_setinfo = pOther.GetSetMethod() != null ? pOther : null;
                        }

                    }

                    if (p_setinfo == null)
                        continue;

                    // In Clone mode a fresh object is written instead of the shared reference:
                    // ICloneable.Clone when available, else the reflective MemberwiseClone, which
                    // may yield null.
                    if (attr != null && attr.CopyMethod == CopyFromMethods.Clone && valueD != null)
                    {
                        if (valueD is ICloneable)
                            valueD = ((ICloneable)valueD).Clone();
                        else
                            valueD = MemberwiseClone(valueD);
                    }

                    // The value read from dstItem is written into sourceItem.
                    p_setinfo.SetValue(sourceItem, valueD);
                }
            }
        }
    }
}
