/*
 * A named value whose data-contract form depends on the stored object. A type that passes
 * IsDataContractSerialized goes out as the "Value" member, and anything else is wrapped in an
 * XmlSerializableValue under "Object". After the wrapper is deserialized, GetObject rebuilds the
 * live object on demand for a requested type.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using NetHelpers.Serialization;


namespace TORBEVIA.Core
{
	[DataContract(Namespace = "http://solrovan.ru")]
	public class ValueBase : NameBase, IValue, Solrovan.IValue
	{
		public ValueBase(string name, object value)
			: base(name)
		{
			_value = value;
		}

		public ValueBase(string name)
			: base(name)
		{
		}

		internal const string ObjectProp = "Object";
		internal const string ValueProp = "Value";
		internal const string RuValueProp = "Значение";
		protected object _value;
		public virtual object Value
		{
			get { return _value; }
			set
			{
				_value = value;
				// Drops the cached wrapper so the next serialization wraps the new value.
				_serializedValue = null;
			}
		}

		/// <summary>
		/// Для сериализации
		/// </summary>
		[DataMember(Name = "Value", EmitDefaultValue = false)]
		private object ValuePrimitive
		{
			get { return (_value == null || !IsPrimitive) ? null : _value; }
			set
			{
				if (_value != value)
				{
					_serializedValue = null;
					_value = value;
				}
			}
		}

		private XmlSerializableValue _serializedValue;

		[DataMember(Name = "Object", EmitDefaultValue = false)]
		private XmlSerializableValue ValueSerializable
		{
			get
			{
				if (_serializedValue != null) return _serializedValue;
				if (_value == null || IsPrimitive) return null;

				_serializedValue = new XmlSerializableValue(_value);
				return _serializedValue;
			}
			set
			{
				// Deserialization stores the wrapper and clears _value; GetObject later turns the
				// stored XML back into an object.
				_serializedValue = value;
				_value = null;
			}
		}

		private bool IsPrimitive
		{
			get
			{
				// While a wrapper is present the value never counts as primitive, so only the
				// "Object" member is written.
				if (_serializedValue != null) return false;
				return _value == null || _value.GetType().IsDataContractSerialized();
			}
		}

		private object Default(Type type)
		{
			// For example, int gives 0 and string gives null.
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		public object GetObject(Type type)
		{
			if (_value != null)
			{
				// A UInt32 asked for as int is cast directly; for example, 5u
				// becomes (int)5.
				if (_value.GetType() == typeof(UInt32) && type == typeof(int)) return (int)((UInt32)_value);
				return Convert.ChangeType(_value, type);
			}
			if (_serializedValue == null) return Default(type);

			// The stored XML text is read with a serializer for the requested type and kept
			// through Value. That also discards the wrapper, so later calls convert _value
			// directly.
			var sv = _serializedValue.StoredValue == null ? null : (string)(_serializedValue.StoredValue);
			if (String.IsNullOrEmpty(sv)) return Default(type);
			using (var tr = new StringReader(sv))
			using (var reader = XmlReader.Create(tr))
			{
				var serializer = new DataContractSerializer(type);
				Value = serializer.ReadObject(reader);
			}
			return Convert.ChangeType(Value, type);
		}


		public object Clone()
		{
			// A shallow copy: the clone shares the stored object and any wrapper.
			return MemberwiseClone();
		}
	}

}
