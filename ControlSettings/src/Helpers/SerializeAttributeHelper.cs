/*
 * Reports whether a property carries NonSerializedAttribute, returning false when it is absent.
 */
using System;
using System.Reflection;

namespace ControlSettings.Helpers
{
   public class SerializeAttributeHelper
   {
      public static bool IsNonSerialized(PropertyInfo pi)
      {
         NonSerializedAttribute nonSerAttr = (NonSerializedAttribute)Attribute.GetCustomAttribute(pi, typeof(NonSerializedAttribute));

         if(nonSerAttr == null)
            return false;

         return true;
      }
   }
}
