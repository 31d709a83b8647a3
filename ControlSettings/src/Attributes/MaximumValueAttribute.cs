/*
 * Attribute marking a property's upper bound, stored through the inherited Value property.
 */
using System;

namespace ControlSettings.Attributes
{
   [AttributeUsage(AttributeTargets.Property)]
   internal class MaximumValueAttribute : MinimumValueAttribute
   {
      public MaximumValueAttribute(double value)
         :base(value)
      {

      }
   }
}
