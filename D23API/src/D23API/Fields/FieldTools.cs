/*
 * Data-contract types for filtering by field. A FieldFilter holds FieldOperation entries, and each
 * entry names a field, an operation string from the constants below and an object argument. A
 * FieldDescription lists the operations allowed on its field as FieldOperationDescription values.
 * It can also carry delegates that list or reset the field's allowed values; these are not data
 * members, so they are not serialized. FieldOperationDescription sends its argument type as a full
 * type name and rebuilds the Type from that name when it is read back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace D23API.Fields
{
    /// <summary>
    /// These KnownType entries let the serializer accept a list of strings or a list of ints in the
    /// object-typed Argument.
    /// </summary>
    [KnownType(typeof(List<String>))]
    [KnownType(typeof(List<int>))]
    [DataContract(Namespace = "http://solrovan.ru")]
    public class FieldOperation
    {
        [DataMember]
        public string FieldName { get; set; }
        [DataMember]
        public string Operation { get; set; }
        [DataMember]
        public object Argument { get; set; }

        /// <summary>
        /// Operation holds one of these strings. The four range comparisons are spelled as symbols,
        /// and the other operations as words.
        /// </summary>
        public const string OpContains = "Contains";
        public const string OpContainsAll = "ContainsAll";
        public const string OpContainsAny = "ContainsAny";
        public const string OpEq = "Equals";
        public const string OpLess = "<";
        public const string OpGreate = ">";
        public const string OpLessEq = "<=";
        public const string OpGreateEq = ">=";
        public const string OpIn = "In";

        public const string OpIsEmpty = "IsEmpty";

        public const string MultipleValuesSeparator = ";";
    }

    [DataContract(Namespace = "http://solrovan.ru")]
    public class FieldFilter
    {
        [DataMember]
        public List<FieldOperation> Operations;
    }

    [KnownType(typeof(FieldOperationDescription))]
    [KnownType(typeof(List<FieldOperationDescription>))]
    [DataContract(Namespace = "http://solrovan.ru")]
    public class FieldDescription
    {
        [DataMember]
        public string UID { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// EmitDefaultValue false leaves Length out of the output when it is 0. It also leaves
        /// AvailableOperations out when that list is null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Length { get; set; }

        /// <summary>
        /// Returns Title, or UID when Title is null or empty. ToString returns the same text.
        /// </summary>
        public string UserTitle
        {
            get
            {
                if (!String.IsNullOrEmpty(Title))
                    return Title;
                else
                    return UID;
            }
        }

        public override string ToString()
        {
            if (!String.IsNullOrEmpty(Title))
                return Title;
            else
                return UID;
        }

        [DataMember(EmitDefaultValue = false)]
        public List<FieldOperationDescription> AvailableOperations { get; set; }
        [DataMember]
        public FieldOptions Options;

        // функция, возвращающая список допустимых значений поля
        public Func<object, IEnumerable<object>> ValuesEnumerator { get; set; }
		
        // функция для сброса кэша значений поля (ValuesEnumerator)
        public Action ValueCacheReseter { get; set; }
    }

    [DataContract(Namespace = "http://solrovan.ru")]
    public class FieldValueWithTitle : IFieldValue
    {
        [DataMember]
        public object Value { get; set; }
        [DataMember]
        public string Title;

        public override string ToString()
        {
            // Only a null Title falls back to the text of Value. An empty Title is returned as it
            // is, unlike in FieldDescription.
            if (Title != null)
                return Title;

            return Value.ToString();
        }
    }

    [DataContract(Namespace = "http://solrovan.ru")]
    public class FieldOperationDescription
    {
        [DataMember]
        public string UID { get; set; }
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Type itself is not a data member. It travels as this private string holding the type's
        /// full name and is rebuilt with Type.GetType on deserialization.
        /// </summary>
        [DataMember]
        private string ArgumentTypeString
        {
            get
            {
                if (ArgumentType == null)
                    return null;

                return ArgumentType.FullName;
            }
            set
            {
                if (value == null)
                {
                    ArgumentType = null;
                    return;
                }
                try
                {
                    // If GetType throws, ArgumentType keeps its previous value and the failure is
                    // reported through AssertAndLog.
                    ArgumentType = Type.GetType(value);
                }
                catch
                {
                    Solrovan.FentetorException.AssertAndLog("Can not restore type:" + value);
                }
            }
        }

        /// <summary>
        /// Not serialized directly; it is carried only through ArgumentTypeString.
        /// </summary>
        public Type ArgumentType;
        [DataMember]
        public bool OnlyEnumeratedValues;

        /// <summary>
        /// A description is valid when its UID is not empty. Equals and GetHashCode also use only
        /// the UID.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return !String.IsNullOrEmpty(UID);
            }
        }

        public override bool Equals(object obj)
        {
            // The type must match exactly, so a derived type never compares equal. Two
            // descriptions whose UIDs are both null are equal.
            if (obj == null || obj.GetType() != typeof(FieldOperationDescription))
                return false;

            return Object.Equals(UID, ((FieldOperationDescription)obj).UID);
        }
        public override int GetHashCode()
        {
            // A null UID hashes to 0, which agrees with Equals treating null UIDs as equal.
            if (UID == null)
                return 0;

            return UID.GetHashCode();
        }
    }
}
