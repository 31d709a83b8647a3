/*
 * Converts objects described by a property layout to and from JSON. Writing flattens the layout's
 * tabs, groups and properties into a dictionary keyed by property UID. Nested objects, and lists
 * of them, become dictionaries of their own through the layout helper, and Json.NET then
 * serializes the result with the shared converter set. Reading walks the properties of a JSON
 * object, finds the edit item with the same name and assigns a value converted by the item's
 * declared type. Complex list elements are built by recursing into fresh sub-layouts. The same
 * static converter array drives both directions, so whether a type round-trips depends on which
 * converters claim it.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using TORBEVIA.Media;

namespace TORBEVIA.Core.PropertyLayout
{
    using Diagnostics;
    using Contracts.Settings;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Assert = TORBEVIA.Diagnostics.Debug;

    /// <summary>
    /// Keeps only Options as instance state; the conversion steps use their arguments and the
    /// static converter array.
    /// </summary>
    public class LayoutJsonEditor
    {
        /// <summary>
        /// Set of available Converters
        /// </summary>
        static JsonConverter[] Availableconverters = new JsonConverter[] 
        {
            new JDateTimeConverter(),
            new JMediaTimeConverter(),
            new JTimeSpanConverter(),
            new StringEnumConverter()
            {  
                AllowIntegerValues=true,
                CamelCaseText=false
            }
        };

        /// <summary>
        /// True when a converter in the shared set both claims the type and can write it. For
        /// example DateTime is taken by JDateTimeConverter, and any enum by StringEnumConverter.
        /// </summary>
        static bool CanSerialize(Type type)
        {
            return Availableconverters.Any(x => x.CanConvert(type) && x.CanWrite);
        }

        /// <summary>
        /// Read-side counterpart of CanSerialize. Every converter in the set can both read and
        /// write, so as written both checks accept the same types.
        /// </summary>
        static bool CanDeserialize(Type type)
        {
            return Availableconverters.Any(x => x.CanConvert(type) && x.CanRead);
        }

        public LayoutConvertOptions Options { get; private set; }

        public LayoutJsonEditor(LayoutConvertOptions options = null)
        {
            // A null argument is replaced by a default options object, so Options is never null
            // after construction.
            this.Options = options == null ? new LayoutConvertOptions() : options;
        }

        /// <summary>
        /// Returns what goes into the JSON for one value: the value itself when a converter can
        /// write it, otherwise a nested dictionary built from the value's own layout. uid appears
        /// only in the failure message, for example "Items[2]" for the third list element.
        /// </summary>
        static object GetObjectToJsonSerializer(string uid, object obj, IPropertyLayoutHelper builder)
        {
            // Может он умеет стыриализоваться сразу.
            if (CanSerialize(obj.GetType()))
                return obj;
            // The helper may hand back null when it cannot describe the object's type.
            var layout = builder.TryBuildPropertyLayout(obj);
            // A layout that exposes no properties is treated like a missing one, so the object is
            // rejected rather than written as an empty JSON object.
            if (layout == null || !layout.GetAllProperties().Any())
            {
                var mes = "Can not convert Layout property to JSon " + uid;
                // The failure is reported through the diagnostics Debug class, and the throw then
                // aborts the whole LayoutToJson call.
                Assert.Fail(mes);
                throw new Exception(mes);
            }
            return LayoutToDictionary(layout, builder);
        }

        static Dictionary<string, object> LayoutToDictionary(IPropertyLayout property_layout, IPropertyLayoutHelper builder)
        {
            // Flattens tabs, then groups, then properties into one array. A UID listed in more
            // than one group gets its dictionary entry overwritten by the later occurrence.
            var list_item = property_layout.Tabs.SelectMany(property_tab => property_tab.Groups).SelectMany(property_group => property_group.Properties).ToArray();
            var dict = new Dictionary<string, object>();
            foreach (var e in list_item)
            {
                // Properties whose value is null are left out completely, so the JSON has no key
                // for them rather than a null.
                if (e.RealProperty != null)
                {
                    var type = e.RealProperty.GetType();
                    // Converter-backed and simple values are stored as they are; Json.NET formats
                    // them later, when the whole dictionary is serialized.
                    if (CanSerialize(type) || type.isSimpleType())
                    {
                        // по умолчанию пишем что есть.
                        dict[e.UID] = e.RealProperty;
                    }
                    else if (typeof(IEnumerable).IsAssignableFrom(type))
                    {
                        // проверим тип элементов
                        var elementType = type.IsArray ? type.GetElementType() : type.GenericTypeArguments[0];
                        // Collections of simple elements are stored whole and written by the
                        // serializer as a JSON array.
                        if (elementType.isSimpleType())
                        {
                            dict[e.UID] = e.RealProperty;
                        }
                        else
                        {
                            // Это уже массив.
                            var list = new List<object>();
                            // The list goes into the dictionary before it is filled. The
                            // dictionary holds the same reference, so the elements added below
                            // appear in the output.
                            dict[e.UID] = list;
                            var enumerator = (IEnumerable)e.RealProperty;
                            var i = 0;
                            foreach (var obj in enumerator)
                            {
                                // Each element gets a path-like uid for error messages. With UID
                                // "Items" the elements are named "Items[0]", "Items[1]" and so on,
                                // because i advances only after the string is formatted.
                                list.Add(GetObjectToJsonSerializer(String.Format("{0}[{1}]", e.UID, i++), obj, builder));
                            }
                        }
                    }
                    else
                    {
                        // Any other object becomes a nested dictionary through its own layout, or
                        // stays as is when a converter applies.
                        dict[e.UID] = GetObjectToJsonSerializer(e.UID, e.RealProperty, builder);
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// Creates an empty element while a list of complex items is read. The edit item's
        /// PropertyFactory wins when it is set; otherwise the type is created through its
        /// parameterless constructor. An abstract type or interface with no factory yields null.
        /// </summary>
        static object Factory(IPropertyEdit pe, Type reqired_type)
        {
            if (pe.PropertyFactory != null)
            {
                return pe.PropertyFactory();
            }
            else if (!reqired_type.IsAbstract && !reqired_type.IsInterface)
            {
                return Activator.CreateInstance(reqired_type);
            }
            return null;
        }

        public void ApplyJsonToLayout(IPropertyLayout property_layout, string json, IPropertyLayoutHelper builder)
        {
            // JObject.Parse throws on malformed JSON, or when the root is not an object, before
            // any property is touched.
            var jo = JObject.Parse(json);
            this.ApplyJsonToLayout(property_layout, jo, builder);
        }
        /// <summary>
        /// Decodes the specified LayOut instance.
        /// </summary>
        /// <param name="property_layout">The layout.</param>
        /// <param name="jo">The json.</param>
        /// <param name="builder">The layout builder.</param>
        public void ApplyJsonToLayout(IPropertyLayout property_layout, JObject jo, IPropertyLayoutHelper builder)
        {
            // One serializer carrying the shared converters serves every property of this object;
            // each nested element object gets its own through the recursive call.
            var serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = Availableconverters });
            // Only the direct properties of this object are visited. Keys missing from the JSON
            // leave the matching layout values untouched.
            foreach (var p in jo.Children<JProperty>())
            {
                var pe = property_layout.GetPropertyEditItem(p.Name);
                if (pe == null)
                {
                    // An unknown name is reported and skipped, and the remaining properties are
                    // still applied.
                    Assert.Assert(false, "No property:" + p.Name);
                }
                else
                    if (!pe.IsReadOnly)
                    {
                        // A JSON null is taken only for nullable items. On a non-nullable item it
                        // falls through to the type-based conversion below.
                        if (pe.IsNullable && p.Value.Type == JTokenType.Null)
                        {
                            pe.RealProperty = null;
                            continue;
                        }

                        var type = pe.PropertyType;
                        // An item typed object has no target type, so the stored value is chosen
                        // from the JSON token kind.
                        if (pe.PropertyType == typeof(object))
                        {
                            switch (p.Value.Type)
                            {
                                case JTokenType.String:
                                    pe.RealProperty = p.Value.Value<string>();
                                    break;
                                case JTokenType.Boolean:
                                    // Booleans are stored as the integers 1 or 0, not as bool;
                                    // true becomes 1.
                                    pe.RealProperty = p.Value.Value<bool>() ? 1 : 0;
                                    break;
                                case JTokenType.Integer:
                                    // Integers are read as int, so a JSON number outside the Int32
                                    // range cannot be converted.
                                    pe.RealProperty = p.Value.Value<int>();
                                    
                                    break;
                                case JTokenType.Float:
                                    pe.RealProperty = p.Value.Value<double>();
                                    break;
                                default:
                                    // Arrays, objects and other token kinds are reported, and the
                                    // property keeps its value.
                                    Assert.Fail("Can not convert value of JSON to object");
                                    break;
                            }
                            // Object-typed items are finished here; the typed branches below are
                            // never tried for them.
                            continue;
                        }

                        if (pe.PropertyType.isSimpleType() || CanDeserialize(pe.PropertyType))
                        {
                            // Json.NET converts the token to the declared type and uses the shared
                            // converters for DateTime, MediaTime, TimeSpan and enums. Enums accept
                            // both names and integer values.
                            pe.RealProperty = p.Value.ToObject(pe.PropertyType, serializer);
                        }
                        else if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) || type.IsArray)
                        {
                            // Only List<T> and arrays are treated as collections. Other non-simple
                            // types with no converter reach no branch and keep their current
                            // value.
                            var elementType = type.IsArray ? type.GetElementType() : type.GenericTypeArguments[0];
                            if (elementType.isSimpleType() || CanDeserialize(elementType))
                            {
                                // The token's text is decoded as base64, for example "AQID" gives
                                // the bytes 1, 2, 3. Text that is not base64 throws
                                // FormatException.
                                if (type.IsArray && type.GetElementType() == typeof(byte))
                                {
                                    // Для массива байтов особый случай, иначе он грузят вместо строки в base64.
                                    pe.RealProperty = Convert.FromBase64String(p.Value.ToString());
                                }
                                else
                                {
                                    // The cast needs a JSON array; any other token kind throws
                                    // InvalidCastException.
                                    pe.RealProperty = ((JArray)p.Value).ToObject(type, serializer);
                                }
                            }
                            else
                            {
                                // Это массив.
                                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));

                                // Each element must be a JSON object. It is applied to a freshly
                                // created instance through that instance's own layout,
                                // recursively.
                                foreach (var el in (JArray)p.Value)
                                {
                                    // Factory takes the factory from the list property itself, so
                                    // one PropertyFactory creates every element.
                                    var obj = Factory(pe, elementType);
                                    var property_sub_layout = builder.TryBuildPropertyLayout(obj);
                                    ApplyJsonToLayout(property_sub_layout, (JObject)el, builder);
                                    // An element is added only after its fields are set, and the
                                    // list keeps the order of the JSON array.
                                    list.Add(obj);
                                }

                                if (type.IsArray)
                                {
                                    // An array-typed property receives an array of the element type.
                                    var arr = Array.CreateInstance(elementType, list.Count);
                                    list.CopyTo(arr, 0);
                                    pe.RealProperty = arr;
                                }
                                else
                                {
                                    // For a List<T> property the newly built list becomes the
                                    // value and replaces any list the property held before.
                                    pe.RealProperty = list;
                                }
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Builds the UID-keyed dictionary and serializes it with the shared converters; for
        /// example a DateTime property is written in the yyyy-MM-dd HH:mm:ss.fff form.
        /// </summary>
        public string LayoutToJson(IPropertyLayout property_layout, IPropertyLayoutHelper builder)
        {
            var dict = LayoutToDictionary(property_layout, builder);
            var json = JsonConvert.SerializeObject(dict, Availableconverters);
            return json;
        }

        /// <summary>
        /// Produces the same content as LayoutToJson, returned as a JObject that ApplyJsonToLayout
        /// accepts directly.
        /// </summary>
        public JObject LayoutToJsonObject(IPropertyLayout property_layout, IPropertyLayoutHelper builder)
        {
            var serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = Availableconverters });
            var dict = LayoutToDictionary(property_layout, builder);
            return JObject.FromObject(dict, serializer);
        }

        #region Converters
        /// <summary>
        /// Writes DateTime as text with milliseconds. Reads either that form or the same form
        /// without milliseconds.
        /// </summary>
        public class JDateTimeConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                // Only exact DateTime is claimed; DateTime? is not.
                return typeof(DateTime) == objectType;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var jv = JToken.FromObject(((DateTime)value).ToString(json_format));
                jv.WriteTo(writer);
            }
            const string json_format = "yyyy-MM-dd HH:mm:ss.fff";
            const string old_json_format = "yyyy-MM-dd HH:mm:ss";
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // JToken.Load consumes the whole token; ToString on a string token gives its raw
                // text without quotes.
                JToken jt = JToken.Load(reader);
                var stre = jt.ToString();
                DateTime dt;
                // The millisecond pattern is tried first. Text with whole seconds only fails it
                // and is parsed by the second pattern, and if neither matches ParseExact throws
                // FormatException. Surrounding white space is allowed in both.
                if (!DateTime.TryParseExact(stre, json_format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out dt))
                {
                    dt = DateTime.ParseExact(stre, old_json_format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                }
                return dt;
            }

            public override bool CanRead
            {
                get
                {
                    return true;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return true;
                }
            }
        }

        
        /// <summary>
        /// Writes MediaTime as hours, minutes, seconds and milliseconds text, and reads it back
        /// with MediaTime.Parse.
        /// </summary>
        public class JMediaTimeConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(MediaTime) == objectType;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                const string json_format = @"hh\:mm\:ss\.fff";
                var str = ((MediaTime)value).ToString(json_format);
                var jv = JToken.FromObject(str);
                jv.WriteTo(writer);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken jt = JToken.Load(reader);
                var stre = jt.ToString();
                return MediaTime.Parse(stre);
            }

            public override bool CanRead
            {
                get
                {
                    return true;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// Writes TimeSpan in the same text form as MediaTime. Reads it back by parsing with
        /// MediaTime and turning that MediaTime's Milliseconds into a TimeSpan.
        /// </summary>
        public class JTimeSpanConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(TimeSpan) == objectType;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // In a TimeSpan custom format the separators must be escaped, and hh is the hours
                // component only, so days are dropped: one day and two hours is written as
                // "02:00:00.000".
                const string json_format = @"hh\:mm\:ss\.fff";
                var str = ((TimeSpan)value).ToString(json_format);
                var jv = JToken.FromObject(str);
                jv.WriteTo(writer);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken jt = JToken.Load(reader);
                var stre = jt.ToString();
                // Any text MediaTime.Parse accepts is accepted here.
                var mt = MediaTime.Parse(stre);
                return TimeSpan.FromMilliseconds(mt.Milliseconds);
            }

            public override bool CanRead
            {
                get
                {
                    return true;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return true;
                }
            }
        }
        public class JEnumConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(TimeSpan) == objectType;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                const string json_format = @"hh\:mm\:ss\.fff";
                var str = ((TimeSpan)value).ToString(json_format);
                var jv = JToken.FromObject(str);
                jv.WriteTo(writer);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken jt = JToken.Load(reader);
                var stre = jt.ToString();
                var mt = MediaTime.Parse(stre);
                return TimeSpan.FromMilliseconds(mt.Milliseconds);
            }

            public override bool CanRead
            {
                get
                {
                    return true;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return true;
                }
            }
        }
        #endregion
    }

    public class LayoutConvertOptions
    {
        public LayoutConvertOptions()
        {

        }

        /// <summary>
        /// Flag values are powers of two and can be combined; SkipNulls | SkipZeroNumbers is 5.
        /// </summary>
        [Flags]
        public enum Options
        {
            SkipNulls = 1,
            SkipEmptyStrings = 2,
            SkipZeroNumbers = 4
        }
    }
}
