/*
 * Builds attributes and values with fixed ids: 1 for Categories, 2 for Artists and 3 for Authors,
 * while any other id takes the caller's name. Categories form a hierarchy of backslash-separated
 * paths: CombineCategoryNames and Subcategory build child paths, and IsSubCategoryOf tests path
 * prefixes. Each Attribute call creates a new attribute with an empty list, and the list helpers
 * collect into that list only the values whose attribute equals the new one.
 */
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Diagnostics;
using System;
using System.Collections.Generic;
using PlayerContract;

namespace PlayerContract
{
    public static class MdbValuesFactory
    {

        public static IMdbAttributeValue Category(string value)
        {
            return AttributeValue(1, value);
        }
        public static List<IMdbAttributeValue> Categories(IEnumerable<IMdbAttributeValue> vals)
        {
            return Attributes(1, vals);
        }
        public static List<IMdbAttributeValue> Categories(IMdbAttributeValue single_cat)
        {
            return Attributes(1, new IMdbAttributeValue[]{single_cat});
        }
        public static List<IMdbAttributeValue> Artists(IEnumerable<IMdbAttributeValue> vals)
        {
            return Attributes(2, vals);
        }
        public static List<IMdbAttributeValue> Authors(IEnumerable<IMdbAttributeValue> vals)
        {
            return Attributes(3, vals);
        }
        /// <summary>
        /// A value is kept only when its attribute equals a fresh attribute with this id. Under the
        /// id-or-name rule, a category value passes for id 1, while one whose attribute has another
        /// nonzero id is reported and skipped. The kept values still point at their own attribute
        /// objects, not at the new attribute that owns the list.
        /// </summary>
        public static List<IMdbAttributeValue> Attributes(uint attribute_id, IEnumerable<IMdbAttributeValue> vals)
        {
            var attr = MdbValuesFactory.Attribute(attribute_id);
            foreach (var value in vals)
            {
                if (!object.Equals(value.Attribute, attr))
                {
                    Debug.Fail("Value attribute has different attribute");
                    continue;
                }
                attr.Values.Add(value);
            }
            return attr.Values;
        }

        /// <summary>
        /// Strips leading and trailing backslashes and spaces from child, repeating until the
        /// length stops changing, then joins it to parent with exactly one backslash. For example,
        /// parent "Music" and child " \Rock\ " give "Music\Rock". A child made only of backslashes
        /// and spaces yields null.
        /// </summary>
        public static string CombineCategoryNames(string parent, string child)
        {
            if (string.IsNullOrEmpty(parent) || string.IsNullOrEmpty(child))
            {
                Debug.Fail("wrong parameters");
                return null;
            }
            string new_child = child;
            int l0;
            do
            {
                l0 = new_child.Length;
                if (new_child.StartsWith(@"\"))
                    new_child = new_child.Substring(1);
                if (new_child.EndsWith(@"\"))
                    new_child = new_child.Remove(new_child.Length - 1);
                new_child = new_child.Trim();
            } while (new_child.Length != l0);
            if (string.IsNullOrEmpty(new_child))
            {
                Debug.Fail("wrong parameters ");
                return null;
            }
            if (!parent.EndsWith(@"\"))
                parent += @"\";
            parent += new_child;
            return parent;
        }

        /// <param name="sub_category">Категория для проверки</param>
        /// <param name="parent_category">Возможный родитель к нему</param>
        /// <returns>true если проверяемый элемент является дочерним для предпологаемого родителя</returns>
        public static bool IsSubCategoryOf(this IMdbAttributeValue sub_category, string parent_category)
        {
            // Only category values (attribute id 1) qualify. A category matches its own path and
            // every path below it, ignoring case. So "Music\Rock" is under "music", but "Musical"
            // is not, because the prefix test requires a backslash after the parent.
            if (sub_category == null || sub_category.Attribute.DbId != 1 || string.IsNullOrEmpty(parent_category))
            {
                Debug.Fail("wrong parameters ");
                return false;
            }
            if (parent_category.Equals(sub_category.AttributeValue, StringComparison.CurrentCultureIgnoreCase))
                return true;
            if (sub_category.AttributeValue.StartsWith(parent_category + "\\", StringComparison.CurrentCultureIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// Creates a new value on the parent's attribute object holding the combined path. For
        /// example, parent "Music" and sub_part "Rock" give "Music\Rock"; invalid input is reported
        /// and returns null.
        /// </summary>
        public static IMdbAttributeValue Subcategory(this IMdbAttributeValue parent, string sub_part)
        {
            if (parent == null || parent.Attribute.DbId != 1 || string.IsNullOrEmpty(sub_part))
            {
                Debug.Fail("wrong parameters ");
                return null;
            }
            var child_combined = CombineCategoryNames(parent.AttributeValue, sub_part);
            if (string.IsNullOrEmpty(child_combined))
            {
                Debug.Fail("wrong parameters");
                return null;
            }
            return AttributeValue(parent.Attribute, child_combined);
        }

        /// <summary>
        /// The name argument is used only for ids other than 1, 2 and 3, which always get their
        /// fixed names.
        /// </summary>
        public static IMdbAttribute Attribute(uint attribute_id, string name=null)
        {
            MdbAttributeImpl attr = new MdbAttributeImpl() { DbId = attribute_id };
            attr.Values = new List<IMdbAttributeValue>();

            switch (attribute_id)
            {
                case 3:
                    attr.AttributeName = "Authors";
                    break;
                case 2:
                    attr.AttributeName = "Artists";
                    break;
                case 1:
                    attr.AttributeName = "Categories";
                    break;
                default:
                    attr.AttributeName = name;
                    break;
            }
            return attr;
        }
        public static IMdbAttributeValue AttributeValue(IMdbAttribute attribute, string attibute_value)
        {
            var v = new MdbAttributeValueImpl()
                        {Attribute = attribute, AttributeValue = attibute_value};
            return v;
        }
        /// <summary>
        /// Uses id 0, so the resulting attribute compares with others by name alone.
        /// </summary>
        public static IMdbAttributeValue AttributeValue(string attibute_name, string attibute_value)
        {
         return   AttributeValue(Attribute(0,attibute_name), attibute_value);
        }
        public static IMdbAttributeValue AttributeValue(uint attribute_id, string attibute_value)
        {
            return AttributeValue(Attribute(attribute_id), attibute_value);
        }
    }
}
