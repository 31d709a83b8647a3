/*
 * Turns an enum value into the text of its DescriptionAttribute, or into ToString when there is
 * none.
 */
using System.ComponentModel;
using System.Reflection;

namespace Solrovan.Base
{
    public static class Attributes
    {
        public static string GetEnumDescription(this object obj)
        {
            try
            {
                // For null, a non-enum value or a combined flags value, no field is found. The
                // exception that follows is turned into "Unknown".
                FieldInfo fi = obj.GetType().GetField(obj.ToString());
                object[] attribArray = fi.GetCustomAttributes(false);
                if (attribArray.Length > 0)
                {
                    // Only the first custom attribute is checked, so a Description placed after
                    // another attribute is ignored.
                    DescriptionAttribute attrib = attribArray[0] as DescriptionAttribute;
                    if (attrib != null)
                        return attrib.Description;
                }
                return obj.ToString();
            }
            catch
            {
                return "Unknown";
            }
        }
    }
}
