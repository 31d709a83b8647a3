using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using MediaPlanner.Utilities;
using storm.controls.planningGrid;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Lets a stored setting value be read back only as the types that settings are written as
    /// (with their primitives, enums, arrays and the generic collections around them); any other
    /// type in the stored data stops the read with a SerializationException.
    /// </summary>
    internal sealed class SettingSerializationBinder : SerializationBinder
    {
        private static readonly List<Type> allowedTypes = new List<Type>
        {
            typeof(string),
            typeof(DateTime),
            typeof(Color),
            typeof(Nullable<>),
            typeof(List<>),
            typeof(Dictionary<,>),
            typeof(KeyValuePair<,>),
            typeof(object).Assembly.GetType("System.Collections.Generic.EnumEqualityComparer`1"),
            typeof(object).Assembly.GetType("System.Collections.Generic.ObjectEqualityComparer`1"),
            typeof(ImmutableList<>),
            typeof(UserAttributeSetting),
            typeof(ConflictValue),
            typeof(StaticBlock),
            typeof(RegionItem),
            typeof(Schedule),
            typeof(IAdvertisingGridColumn),
            typeof(AdvertisingHorizontalGridColumn),
            typeof(AdvertisingVerticalGridColumn),
            typeof(CommitedOperation),
            typeof(DoubleClickAction),
            typeof(GridSettings).GetNestedType("GridColumnSetting", BindingFlags.NonPublic),
            typeof(LogbookAction),
            typeof(MpShortcut),
            typeof(MouseButtonInfo),
            typeof(MouseClickInfo),
            typeof(PlanningGridTrailerStyle),
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, LoadedAssembly, null, false);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Unexpected type in a stored setting: " + typeName);
            return type;
        }

        private static Assembly LoadedAssembly(AssemblyName name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetName().Name == name.Name)
                    return assembly;
            }
            return null;
        }

        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsPrimitive || type.IsEnum)
                return true;
            if (!type.IsGenericType)
                return allowedTypes.Contains(type);
            if (!allowedTypes.Contains(type.GetGenericTypeDefinition()))
                return false;
            foreach (Type argument in type.GetGenericArguments())
            {
                if (!IsAllowed(argument))
                    return false;
            }
            return true;
        }
    }
}
