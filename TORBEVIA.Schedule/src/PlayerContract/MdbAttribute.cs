/*
 * Maps numbered, named database attributes and their many string values between a semicolon-joined
 * storage form, data-contract objects and property-editor layouts. D2MdbAttributeImpl holds the
 * flat form and expands it into an MdbAttributeImpl whose values each point back at that
 * attribute. MdbAttributePropertyImpl and MdbAttributePropertyValueImpl wrap such an attribute as
 * a storage property keyed by the attribute id's decimal string. PropertyStorageExtension relies
 * on that key to add, look up and replace values through
 * IPropertyStorage.GetProperty(id.ToString()), with attribute id 1 used for categories. Attributes
 * compare by DbId when both ids are nonzero and otherwise by case-insensitive name; values compare
 * by attribute and then by case-insensitive text.
 */
using TORBEVIA.Diagnostics;
using TORBEVIA.Schedule.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CommonAttributes;
using PropertyEditor = CommonAttributes.PropertyEditor;
using Contracts.Settings;
using TORBEVIA.Core;
using NetHelpers.Localized;
using Settings;

namespace PlayerContract
{
    /// <summary>
    /// Flat stored shape of one attribute: the D2StorePath attributes name the ELEM element each
    /// property is stored under, and all values share one semicolon-separated string.
    /// </summary>
    public class D2MdbAttributeImpl
    {
        public D2MdbAttributeImpl() { }

        [D2StorePath("ELEM/Name")]
        public string AttributeName { get; set; }

        [D2StorePath("ELEM/ID")]
        public uint DbId { get; set; }

        [D2StorePath("ELEM/Value")]
        public string Value { get; set; }
        

        /// <summary>
        /// Splits Value on ';' and makes one MdbAttributeValueImpl per piece, each referring to the
        /// new attribute. For example, "Rock;Pop" gives two values, "" gives one empty value, and
        /// "a;;b" keeps the empty middle piece as a value.
        /// </summary>
        public TORBEVIA.Administration.Base.Interfaces.IMdbAttribute CreateMdbAttribute()
        {
            var res = new MdbAttributeImpl() { AttributeName = this.AttributeName, DbId = this.DbId };
            var list = new List<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue>();
            var parts = Value.Split(';');
            foreach (var p in parts)
            {
                var v=new MdbAttributeValueImpl(){Attribute = res, AttributeValue = p};
                list.Add(v);
            }
            res.Values = list;
            return res;
        }

        /// <summary>
        /// Reverse of CreateMdbAttribute: copies name and id, then joins the value texts with ';'.
        /// When attribute.Values is null, Value is left as it was before the call.
        /// </summary>
        public void SetMdbAttribute(TORBEVIA.Administration.Base.Interfaces.IMdbAttribute attribute)
        {
            this.AttributeName = attribute.AttributeName;
            this.DbId = attribute.DbId;
            if (attribute.Values == null)
                return;
            var list_of_strings = new List<string>(attribute.Values.Count);
            foreach (var v in attribute.Values)
            {
                list_of_strings.Add(v.AttributeValue);
            }
            this.Value = string.Join(";", list_of_strings.ToArray());
        }
    }

    /// <summary>
    /// IsReference = true lets the serializer keep each value's Attribute back-reference as a
    /// reference to this object rather than writing the attribute again for every value.
    /// </summary>
    [DataContract(Namespace = Constants.Namespace, IsReference = true)]
    public class MdbAttributeImpl : TORBEVIA.Administration.Base.Interfaces.IMdbAttribute, IPropertyBuilder
    {
        public MdbAttributeImpl() { }

        [DataMember]
        public string AttributeName { get; set; }
        [DataMember]
        public uint DbId { get; set; }
        [DataMember]
        public List<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue> Values { get; set; }

        #region IMdbTableRecord Members

        /// <summary>
        /// TmStamp carries no DataMember, so it is not serialized, and Clone does not copy it
        /// either.
        /// </summary>
        public byte[] TmStamp { get; set; }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Deep copy in which the new values point at the clone, not at this attribute. The copy's
        /// Values stays null when the source list is null or empty, so code using a clone must
        /// expect a null list even if the source list was empty.
        /// </summary>
        public object Clone()
        {
            var res=new MdbAttributeImpl() { AttributeName = this.AttributeName, DbId = this.DbId };
            if(Values!=null && Values.Count>0)
            {
            res.Values = new List<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue>(Values.Count);
            foreach(var v in Values)
            {
                res.Values.Add(new MdbAttributeValueImpl(res, v.AttributeValue));
            }
            }
            return res;
        }

        #endregion

        #region IEquatable<IMdbAttribute> Members
        /// <summary>
        /// Ids decide when both sides have one: attributes with id 5 match even under different
        /// names. If either id is 0, the names are compared ignoring case, so an unsaved "Genre"
        /// equals a stored "genre" with id 7.
        /// </summary>
        public bool Equals(TORBEVIA.Administration.Base.Interfaces.IMdbAttribute other)
        {
            if (DbId != 0 && other.DbId != 0)
                return DbId == other.DbId;
            else
                return String.Compare(AttributeName, other.AttributeName, true) == 0;
        }
        #endregion

        #region Object Overloads
        /// <summary>
        /// Objects that are not attributes, null included, never compare equal.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other is TORBEVIA.Administration.Base.Interfaces.IMdbAttribute)
                return Equals((TORBEVIA.Administration.Base.Interfaces.IMdbAttribute)other);
            return false;
        }
        public override int GetHashCode()
        {
            // Equals may match by id alone or by name alone, so no field can feed the hash
            // without giving equal attributes different hashes.
            return 0;
        }
        #endregion



        #region IPropertyBuilder Members

            /// <summary>
            /// Builds a one-tab editor layout for this attribute. It holds a "Main" tab, one group
            /// named after the attribute, and one editor bound to the Values property through
            /// cached reflection metadata.
            /// </summary>
            public IPropertyLayout Build(object context, IPropertyLayout src)
            {
            var tabs = new List<IPropertyTab>();

            var groups = new List<IPropertyGroup>();
            PropertyTabImpl main_tab;
            using (new TORBEVIA.Core.DbgLock(null,"LocalizedResourceString"))
            {
                // The tab caption comes from context when that is a string; otherwise it comes
                // from the localized "Main" resource.
                string prefix = (context as string) ??
                                LocalizedResourceString.GetLocalizedValue("Main",
                                    typeof (TORBEVIA.Schedule.Types.Properties.Resources));
                 main_tab = new PropertyTabImpl("Main", groups, prefix);
            }
            tabs.Add(main_tab);
            var subs = new List<IPropertyEdit>();
            // The group UID combines the tab UID, the attribute name and the id. For example, tab
            // UID T, name "Genre" and id 4 give "T_attr_group_Genre_4", which keeps the groups of
            // different attributes apart.
            var grp = new PropertyGroupImpl(main_tab.UID + "_" + "attr_group" + "_" + AttributeName+"_"+DbId, subs, AttributeName);

            // If no Values property metadata is found, the editor is still created but never
            // added, and the group stays empty.
            var pi = TORBEVIA.Schedule.TypesFactory.ScheduleItem._metadataCache.TryGetProperties(GetType()).FirstOrDefault(c => c.Name == "Values");
            // Values is filled in before the editor is created, so the editor is bound to an
            // existing list rather than a null one.
            if(this.Values==null)
            {
                this.Values=new List<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue>();
            }
            var editor = new RealPropertyEdit(this, pi);
            if (pi != null)
            {
                editor.UID = "Attribute:" + DbId;
                editor.Name = AttributeName;

                grp.Properties.Add(editor);
                // Entries created in the editor become values that point at this attribute and
                // have null text.
                editor.PropertyFactory = ()=>new MdbAttributeValueImpl(this, null);
            }

            main_tab.Groups.Add(grp);
            IPropertyLayout res = new PropertyLayoutImpl(tabs);


            return res;
            }

        #endregion
    }

    /// <summary>
    /// One text value of an attribute. KnownType lets the interface-typed Attribute member be
    /// deserialized as an MdbAttributeImpl.
    /// </summary>
    [DataContract(Namespace = Constants.Namespace)]
    [KnownType(typeof(MdbAttributeImpl))]
    public class MdbAttributeValueImpl : TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue
    {
        public MdbAttributeValueImpl() { }


        public MdbAttributeValueImpl(TORBEVIA.Administration.Base.Interfaces.IMdbAttribute mdbAttribute, string attributeValue)
        {
            Attribute = mdbAttribute;
            AttributeValue = attributeValue;
        }
        [DataMember]
        public TORBEVIA.Administration.Base.Interfaces.IMdbAttribute Attribute { get; set; }

        [DataMember]
        public string AttributeValue { get; set; }

        #region IMdbTableRecord Members

        public byte[] TmStamp { get; set; }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Also clones the attribute, so the copy points at a new attribute that holds its own
            // cloned values. Those cloned values do not include the new object returned here.
            return new MdbAttributeValueImpl() { Attribute = ((ICloneable)this.Attribute).Clone() as TORBEVIA.Administration.Base.Interfaces.IMdbAttribute, AttributeValue = this.AttributeValue };
        }

        #endregion

        #region IMdbTableRecord Members


        /// <summary>
        /// DbId and JM_pos carry no DataMember, so they are lost on serialization, and Clone copies
        /// neither of them.
        /// </summary>
        public uint DbId { get; set; }

        #endregion

        public int JM_pos { get; set; }

        #region Equals

        public override bool Equals(object obj)
        {
            if (obj is TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue)
                return Equals((TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue)obj);
            return false;
        }

        /// <summary>
        /// Two nonzero DbIds that differ rule out equality. Otherwise both values need an
        /// attribute, the attributes must be equal under their own Equals, and the texts must match
        /// ignoring case. So "Rock" and "rock" under the same category attribute are equal.
        /// </summary>
        public bool Equals(TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue other)
        {
            if (other.DbId != 0 && this.DbId != 0 && other.DbId != this.DbId)
                return false;
            // A missing attribute on either side is reported through Debug.Fail and counts as not
            // equal.
            if (other.Attribute == null || this.Attribute == null)
            {
                Debug.Fail("No attribute object in attribute value");
                return false;
            }
            
            if (!object.Equals(this.Attribute, other.Attribute))
                return false;
            return String.Compare(AttributeValue, other.AttributeValue, true) == 0;
        }

        public override int GetHashCode()
        {
            // Hash reads AttributeValue directly, ignoring case as Equals does, so a null value throws.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(AttributeValue);
        }

        #endregion

        #region ObjectOverloads
        /// <summary>
        /// Returns the raw text, so a value displays as its text wherever it is shown.
        /// </summary>
        public override string ToString()
        {
            return AttributeValue;
        }
        #endregion
        
    }

    /// <summary>
    /// Storage key for an attribute property, whose Id is the attribute id's decimal string as set
    /// by GetPropertyValueFromString. Unlike DefaultPropertyImpl, the parameterless constructor
    /// leaves Id null.
    /// </summary>
    [DataContract(Namespace = Constants.Namespace)]
    public class MdbAttributePropertyImpl : IProperty
    {
        public MdbAttributePropertyImpl() { }
        public MdbAttributePropertyImpl(string id) { Id = id; }

        [DataMember]
        public string Id { get; set; }

        public object Clone() { return new MdbAttributePropertyImpl() { Id = this.Id }; }

    }


    /// <summary>
    /// Pairs a property key with an attribute held in the private serialized field. Value exposes
    /// that field, and assigning any object that is not an attribute stores null.
    /// </summary>
    [DataContract(Namespace = Constants.Namespace)]
    [KnownType(typeof(MdbAttributePropertyImpl))]
    [KnownType(typeof(MdbAttributeImpl))]
    public class MdbAttributePropertyValueImpl : IPropertyValue, IPropertyBuilder 
    {
        [DataMember]
        private TORBEVIA.Administration.Base.Interfaces.IMdbAttribute mdbAttribute;
        public MdbAttributePropertyValueImpl() { }

        public MdbAttributePropertyValueImpl(IProperty property, TORBEVIA.Administration.Base.Interfaces.IMdbAttribute value)
        {
            this.Property = property;
            mdbAttribute = value;
        }

        #region IPropertyValue Members


        [DataMember]
        public IProperty Property { get; set; }
        [PropertyEditor.ExtractProperties(PropertyEditor.UsageContextEnum.Schedule)]
        public object Value { get { return mdbAttribute; } set { mdbAttribute = value as TORBEVIA.Administration.Base.Interfaces.IMdbAttribute; } }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Deep copy of both the key and the attribute, using each one's own Clone.
        /// </summary>
        public object Clone()
        {
            return new MdbAttributePropertyValueImpl() { Property = ((ICloneable)this.Property).Clone() as IProperty, mdbAttribute = (mdbAttribute as ICloneable).Clone() as TORBEVIA.Administration.Base.Interfaces.IMdbAttribute };
        }

        #endregion

        #region IPropertyBuilder Members

        /// <summary>
        /// Hands the work to the held attribute's own Build, passing context but not src. Returns
        /// null when the held value is not a property builder.
        /// </summary>
        public IPropertyLayout Build(object context, IPropertyLayout src)
        {
            IPropertyLayout res = null;
            var pb = this.Value as IPropertyBuilder;
            if (pb != null)
            {
                res =pb.Build(context,null);
            }
            return res;
        }

        #endregion
    }

    /// <summary>
    /// Storage helpers keyed by attribute id, where the property key is id.ToString(): id 1, which
    /// holds categories, becomes the key "1".
    /// </summary>
    public static class PropertyStorageExtension
    {
        /// <summary>
        /// Parses a semicolon-joined string into an attribute and wraps it as a storage value keyed
        /// by the id. For example, (2, "Artists", "A;B") gives key "2" with the values "A" and "B".
        /// </summary>
        public static IPropertyValue GetPropertyValueFromString(uint id, string name, string value)
        {
            var d2 = new D2MdbAttributeImpl() {DbId = id, AttributeName = name, Value = value};
            var mdbAttribute = d2.CreateMdbAttribute();
            var prop=new MdbAttributePropertyImpl(mdbAttribute.DbId.ToString());
            return new MdbAttributePropertyValueImpl(prop, mdbAttribute);
        }

        
        /// <summary>
        /// Wraps any object as a media-item property value under the given id, without converting
        /// the value.
        /// </summary>
        public static IPropertyValue GetMediaItemProperty(string id, object value)
        {
            var prop = new MediaItemPropertyImpl(id);

            MediaItemPropertyValueImpl res = new MediaItemPropertyValueImpl(prop, value);
            return res;
        }


        /// <summary>
        /// Adds the whole property when the key is missing, and then the text is split on ';'.
        /// Otherwise atrrib_val is appended as a single unsplit value unless a match exists; the
        /// match test is case-sensitive and also requires the value's attribute id to equal
        /// attrib_id. Nothing changes when the stored value is not an MdbAttributeImpl.
        /// </summary>
        public static void AddOrUpdateStorage(this IPropertyStorage storage, uint attrib_id,string attrib_name, string atrrib_val)
        {
            var p=storage.GetProperty(attrib_id.ToString());
            if(p==null)
            {
                p=GetPropertyValueFromString(attrib_id,attrib_name, atrrib_val);
                storage.AddPropertyValue(p);
                return;
            }
            var mdb = p.Value as MdbAttributeImpl;
            if (mdb != null)
            {
                var x = mdb.Values.Find(value => value.Attribute.DbId == attrib_id && value.AttributeValue == atrrib_val);
                if (x == null)
                {
                    var y = new MdbAttributeValueImpl(mdb, atrrib_val);
                    mdb.Values.Add(y);
                }
            }
        }

        /// <summary>
        /// Returns null both when the key is missing and when the stored attribute has no Values
        /// list, so any non-null result has a list that callers can add to.
        /// </summary>
        public static TORBEVIA.Administration.Base.Interfaces.IMdbAttribute GetMdbAttribute(this IPropertyStorage storage, uint attrib_id)
        {
            var p = storage.GetProperty(attrib_id.ToString());
            if (p == null)
                return null;
            var mdb = p.Value as TORBEVIA.Administration.Base.Interfaces.IMdbAttribute;
            if (mdb == null || mdb.Values == null)
            {
                return null;
            }
            return mdb;
        }

        /// <summary>
        /// True only when the stored value is an MdbAttributeImpl with at least one value; an
        /// attribute with an empty list counts as absent.
        /// </summary>
        public static bool AttributeExists(this IPropertyStorage storage, uint attrib_id)
        {
            var p = storage.GetProperty(attrib_id.ToString());
            if(p==null)
                return false;
            var mdb=p.Value as MdbAttributeImpl;
            if(mdb==null)
                return false;
            var list = mdb.Values;
            if (list == null)
                return false;
            if (list.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Null or empty text is ignored, a missing attribute slot throws, and text already present
        /// ignoring case is skipped. So adding "rock" after "Rock" leaves a single value.
        /// </summary>
        public static void AddMdbAttributeValue(this IPropertyStorage storage, uint attrib_id, string attribute_value)
        {
            if (string.IsNullOrEmpty(attribute_value))
                return;
            var mdb_attrib = storage.GetMdbAttribute(attrib_id);
            if (mdb_attrib == null)
                throw new Exception("There is no place in storage for values of MdbAttribute with id: " + attrib_id);
            if (mdb_attrib.Values.Any(x => String.Compare(x.AttributeValue, attribute_value, true) == 0))
                return;
           mdb_attrib.Values.Add(new MdbAttributeValueImpl(mdb_attrib, attribute_value));
        }

        /// <summary>
        /// The category slot (id 1) must already exist in the storage; otherwise
        /// AddMdbAttributeValue throws.
        /// </summary>
        public static void AddCategory(this IPropertyStorage storage, string category_name)
        {
            AddMdbAttributeValue(storage, 1, category_name);
        }

        /// <summary>
        /// MediaItem and its PropertyStorage must both be set; if either is null, the method throws
        /// before anything changes.
        /// </summary>
        public static void AddCategory(this IDataBaseItem item, string category_name)
        {
            if (item.MediaItem == null)
                throw new Exception("No MediaItem");
            if (item.MediaItem.PropertyStorage == null)
                throw new Exception("No PropertyStorage");
            AddCategory(item.MediaItem.PropertyStorage, category_name);
        }
        /// <summary>
        /// Replaces the values: the list is cleared first, then each ';' piece is added through
        /// AddMdbAttributeValue, which drops empty pieces and case-insensitive duplicates. For
        /// example, "A;;a;B" ends as "A" and "B". A missing attribute slot leaves everything
        /// unchanged.
        /// </summary>
        public static void SetAttributeValues(this IDataBaseItem item, uint attrib_id, string separated_values)
        {
            if (item.MediaItem == null)
                throw new Exception("No MediaItem");
            if (item.MediaItem.PropertyStorage == null)
                throw new Exception("No PropertyStorage");
            var attrib = item.MediaItem.PropertyStorage.GetMdbAttribute(attrib_id);
            if (attrib == null)
                return;
            attrib.Values.Clear();
            foreach (var attr in separated_values.Split(';'))
            {
                item.MediaItem.PropertyStorage.AddMdbAttributeValue(attrib_id, attr);
            }
        }
        public static void SetCategoryValues(this IDataBaseItem item, string separated_values)
        {
            SetAttributeValues(item, 1, separated_values);
        }

        
        /// <summary>
        /// Returns a copy of the stored list, so later changes to the storage do not alter the
        /// result. A missing slot yields an empty sequence, not null.
        /// </summary>
        public static IEnumerable<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue> GetMdbAttributeValues(this IPropertyStorage storage, uint attrib_id)
        {
            var attrib = storage.GetMdbAttribute(attrib_id);
            if (attrib == null)
                return Enumerable.Empty<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue>();
            var res = new List<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue>();
            res.AddRange(attrib.Values);
                       
            return res;
        }
        public static IEnumerable<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue> GetMdbAttributeValues(this IDataBaseItem item, uint attrib_id)
        {
            if (item.MediaItem == null)
                throw new Exception("No MediaItem");
            if (item.MediaItem.PropertyStorage == null)
                throw new Exception("No PropertyStorage");

            return item.MediaItem.PropertyStorage.GetMdbAttributeValues(attrib_id);
        }
        public static IEnumerable<string> GetMdbAttributeValueStrings(this IDataBaseItem item, uint attrib_id)
        {
            return item.GetMdbAttributeValues(attrib_id).Select(x => x.AttributeValue).ToList();
        }
        public static IEnumerable<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue> GetCategories(this IDataBaseItem item)
        {
            return item.GetMdbAttributeValues(1);
        }
        public static IEnumerable<string> GetCategoryStrings(this IDataBaseItem item)
        {
            return item.GetMdbAttributeValueStrings(1);
        }
        /// <summary>
        /// The new attribute has a null Values list, so GetMdbAttribute treats it as missing until
        /// a list is assigned.
        /// </summary>
        public static TORBEVIA.Administration.Base.Interfaces.IMdbAttribute CreateMdbAttribute(uint attribute_id, string attribute_name = null)
        {
            return new MdbAttributeImpl() { AttributeName = attribute_name, DbId = attribute_id };
        }


       

        /// <summary>
        /// Sorts the texts with the default string comparer before joining them with ',', so the
        /// same set gives the same string whatever its order. For example, the values "b" and "a"
        /// give "a,b".
        /// </summary>
        public static string JoinValuesToString(this IEnumerable<TORBEVIA.Administration.Base.Interfaces.IMdbAttributeValue> attribs)
        {
            var string_values = new List<string>(attribs.Select(x => x.AttributeValue));
            string_values.Sort();
            var valuesStr = String.Join(",", string_values);
            return valuesStr;
        }
    };
}
