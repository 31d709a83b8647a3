/*
 * Creates a default settings object for a type marked with TuneSettingsAttribute, via the named
 * type's parameterless constructor. It returns null if the attribute is missing or the instance is
 * not BaseSettings.
 */
using System;
using D3API.Tunable;
using D3API.Common.Serializable;

namespace ControlSettings.Helpers
{
   public class TuneSettingsHelper
   {
      public static BaseSettings GetFromType(Type obj)
      {
         TuneSettingsAttribute tsAttr = (TuneSettingsAttribute)Attribute.GetCustomAttribute(obj, typeof(TuneSettingsAttribute));
         if (tsAttr == null)
            return null;

         var type = tsAttr.TuneSettingsType;
         var result = Activator.CreateInstance(type);

         return result as BaseSettings;
      }
   }
}
