/*
 * Extension methods that turn an enum value into display text, taken from its DescriptionAttribute
 * (or a chosen subtype) and otherwise from the member name.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace MatrixConfigurator.Helper
{
    public static class EnumDescription
    {
        public static string GetDescription(this Enum enm)
        {
            return GetDescription<DescriptionAttribute>(enm);
        }

        public static string GetDescription<T>(this Enum enm)
            where T : DescriptionAttribute
        {
            var fromEnum = enm.ToString();

            var attributes = enm.GetType().GetField(fromEnum).GetCustomAttributes(typeof(T), false);

            // Only attributes of exactly type T count, so a subclass of T is ignored. An empty
            // description also falls back to the name: [Description("")] Left gives "Left".
            var description = attributes.Where(o => o.GetType() == typeof(T)).SingleOrDefault() as T;
            return description != null
                       ? !string.IsNullOrEmpty(description.Description) ? description.Description : enm.ToString()
                       : enm.ToString();
        }
    }
}
