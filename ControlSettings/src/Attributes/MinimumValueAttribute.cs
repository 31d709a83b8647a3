/*
 * Attribute marking a property's lower bound as a double, which the constructor stores in Value.
 */
using System;

namespace ControlSettings.Attributes
{
   [AttributeUsage(AttributeTargets.Property)]
   internal class MinimumValueAttribute : Attribute
   {
      public double Value { get; protected set; }
      public MinimumValueAttribute(double value)
      {
         Value = value;
      }
   }
}
