/*
 * Takes snapshots of an object's members that carry UndoRedoMemberAttribute, finds which of them
 * changed since a snapshot, and writes either side of each change back, all by reflection over the
 * object's runtime type. UndoRedoClone makes the snapshot. GetUndoRedoDifferences compares the
 * live object with it and produces name, old and new value records. UndoChanges and RedoChanges
 * apply one side of those records by member name. Both private helpers filter by the same
 * attribute, so every public method works on the same member set. Members also marked
 * UndoRedoForceCloneMemberAttribute go through ICloneable, both when snapshotting and when
 * comparing.
 */
using CommonAttributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BriraVik.NewDesign.UndoRedoManagers.ObjectComparers
{
    /// <summary>
    /// Records one changed member by name only; the private setters fix its values at construction,
    /// so a recorded entry cannot be altered afterwards.
    /// </summary>
    public class ItemMemberDifference
    {
        public string Name { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }

        public ItemMemberDifference(string name, object old_value, object new_value)
        {
            Name = name;
            OldValue = old_value;
            NewValue = new_value;
        }
    }

    public static class ObjectComparerExtentions
    {
        private const BindingFlags MEMBERS_BINDING_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Compares only members marked UndoRedoMember. Differences store the current value as
        /// OldValue and the snapshot value as NewValue.
        /// </summary>
        public static List<ItemMemberDifference> GetUndoRedoDifferences<T>(this T origin_item, T last_state_clone)
        {
            // Stays empty when no attributed member differs, and callers then have nothing to undo
            // or redo.
            var result = new List<ItemMemberDifference>();

            var propertyInfos = GetPropertyInfos(origin_item);
            foreach (var property in propertyInfos)
            {
                // Values come back as object, so value types are boxed: two ints that both equal 5
                // are separate boxes, pass the reference check, and are then found equal by
                // Equals, so no difference is added.
                var originValue = property.GetValue(origin_item);
                object cloneValue = null;
                // Force-clone members are compared against a fresh copy of the snapshot value, so
                // a shared mutable instance is not compared with itself.
                if (property.CustomAttributes.Any(x => x.AttributeType == typeof(UndoRedoForceCloneMemberAttribute)))
                {
                    var cl = property.GetValue(last_state_clone) as ICloneable;//-V3111
                    if (cl != null)
                        cloneValue = cl.Clone();
                }
                // Falls back to the raw snapshot value when the member is not ICloneable, holds
                // null, or Clone returned null.
                if (cloneValue == null)
                    cloneValue = property.GetValue(last_state_clone);
                // First checks reference inequality, then two nulls, then one null, then Equals,
                // so reference types without an Equals override compare by identity.
                if (originValue != cloneValue)
                {
                    // A null on exactly one side is recorded without calling Equals, so Equals is
                    // never invoked on a null value.
                    if (originValue != null || cloneValue != null)
                        if (originValue == null || cloneValue == null)
                            result.Add(new ItemMemberDifference(property.Name, originValue, cloneValue));
                        else if (!originValue.Equals(cloneValue))
                            result.Add(new ItemMemberDifference(property.Name, originValue, cloneValue));
                }
            }

            // Fields follow the same rules as properties, and their differences are appended after
            // all property differences.
            var fieldInfos = GetFieldInfos(origin_item);
            foreach (var field in fieldInfos)
            {
                var originValue = field.GetValue(origin_item);
                object cloneValue = null;
                if (field.CustomAttributes.Any(x => x.AttributeType == typeof(UndoRedoForceCloneMemberAttribute)))
                {
                    var cl = field.GetValue(last_state_clone) as ICloneable;//-V3111
                    if (cl != null)
                        cloneValue = cl.Clone();
                }
                if (cloneValue == null)
                    cloneValue = field.GetValue(last_state_clone);
                if (originValue != cloneValue)
                {
                    if (originValue != null || cloneValue != null)
                        if (originValue == null || cloneValue == null)
                            result.Add(new ItemMemberDifference(field.Name, originValue, cloneValue));
                        else if (!originValue.Equals(cloneValue))
                            result.Add(new ItemMemberDifference(field.Name, originValue, cloneValue));
                }
            }
            return result;
        }

        /// <summary>
        /// Members are matched by name, and a property takes precedence over a field with the same
        /// name. Names that no longer exist are skipped.
        /// </summary>
        public static void UndoChanges<T>(this T item, IEnumerable<ItemMemberDifference> differences)
        {
            // Both lists are built once per call from the runtime type of the item, and each
            // difference is resolved against them by name.
            var propertyInfos = GetPropertyInfos(item);
            var fieldInfos = GetFieldInfos(item);
            foreach (var difference in differences)
            {
                var propertyInfo = propertyInfos.FirstOrDefault(x => x.Name == difference.Name);
                if (propertyInfo != null)
                {
                    // Writes back OldValue, which GetUndoRedoDifferences read from the live
                    // object, not from the snapshot.
                    propertyInfo.SetValue(item, difference.OldValue);
                    continue;
                }

                var fieldInfo = fieldInfos.FirstOrDefault(x => x.Name == difference.Name);
                if (fieldInfo != null)
                {
                    fieldInfo.SetValue(item, difference.OldValue);
                }
            }
        }

        /// <summary>
        /// Mirrors UndoChanges with the same property-first name lookup and the same skipping of
        /// unknown names, but writes NewValue, the value taken from the snapshot when the
        /// difference was built.
        /// </summary>
        public static void RedoChanges<T>(this T item, IEnumerable<ItemMemberDifference> differences)
        {
            var propertyInfos = GetPropertyInfos(item);
            var fieldInfos = GetFieldInfos(item);
            foreach (var difference in differences)
            {
                var propertyInfo = propertyInfos.FirstOrDefault(x => x.Name == difference.Name);
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(item, difference.NewValue);
                    continue;
                }

                var fieldInfo = fieldInfos.FirstOrDefault(x => x.Name == difference.Name);
                if (fieldInfo != null)
                {
                    fieldInfo.SetValue(item, difference.NewValue);
                }
            }
        }

        /// <summary>
        /// Needs a public parameterless constructor on the runtime type. Members are copied
        /// shallowly, and only members marked force-clone are deep-copied through ICloneable.
        /// </summary>
        public static T UndoRedoClone<T>(this T item)
        {
            // The runtime type is instantiated rather than T, so an object held in a base-typed
            // variable is cloned as its derived type; a null item throws here.
            var result = (T)Activator.CreateInstance(item.GetType());

            var propertyInfos = GetPropertyInfos(item);
            foreach (var property in propertyInfos)
            {
                var value = property.GetValue(item);
                if (property.CustomAttributes.Any(x => x.AttributeType == typeof(UndoRedoForceCloneMemberAttribute)))
                {
                    var cl = value as ICloneable;//-V3111
                    if (cl != null)
                        value = cl.Clone();
                }
                // Members without force-clone share the same reference in item and clone, so an
                // in-place change to such an object leaves both sides equal and produces no
                // difference.
                property.SetValue(result, value);
            }

            var fieldInfos = GetFieldInfos(item);
            foreach (var field in fieldInfos)
            {
                var value = field.GetValue(item);
                if (field.CustomAttributes.Any(x => x.AttributeType == typeof(UndoRedoForceCloneMemberAttribute)))
                {
                    var cl = value as ICloneable;//-V3111
                    if (cl != null)
                        value = cl.Clone();
                }
                field.SetValue(result, value);
            }
            return result;
        }

        private static List<PropertyInfo> GetPropertyInfos<T>(this T item)
        {
            // Includes non-public instance members, but only those carrying
            // UndoRedoMemberAttribute.
            var result = item.GetType().GetProperties(MEMBERS_BINDING_FLAGS).Where(x => //-V3106
                    Attribute.IsDefined(x, typeof(UndoRedoMemberAttribute))
                ).ToList();
            return result;
        }

        /// <summary>
        /// GetFields on a derived type does not return private fields declared in its base classes,
        /// so those fields are not snapshotted, compared or restored.
        /// </summary>
        private static List<FieldInfo> GetFieldInfos<T>(this T item)
        {
            var result = item.GetType().GetFields(MEMBERS_BINDING_FLAGS).Where(x => //-V3106
                    Attribute.IsDefined(x, typeof(UndoRedoMemberAttribute))
                ).ToList();
            return result;
        }
    }
}
