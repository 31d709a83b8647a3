using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Reflection;

using System.IO;
using System.Xml;
using System.Runtime.Serialization;

using TORBEVIA.Core;




namespace Solrovan.Serialization
{
/// <summary>
/// Provides basic de/serialization opportunities
/// </summary>
	public class VCSerializer
	{
		/// <summary>
		/// List of known types added by user 
		/// </summary>
		public List<Type> KnownTypes { get { return _KnownTypes; } }
		public void AddKnownType(  Type type )
		{
			// A type already in the list is skipped, so repeated registration of one type leaves a
			// single entry.
			if( KnownTypes.Contains( type ) )
				return;
			KnownTypes.Add( type );
		}
		public void AddKnownTypes(  IEnumerable<Type> types )
		{
			// Unlike AddKnownType, this adds every element without checking for duplicates.
			KnownTypes.AddRange( types );
		}


		/// <summary>
		/// List of known types added by user
		/// </summary>
		List<Type> _KnownTypes = new List<Type>();


 		/// <summary>
		/// Serializes given obj 
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="cont"></param>
		public void Serialize( object obj, IValueContainer cont )
		{
			using (new DbgLock(obj))
			{
				// A type that saves itself takes priority over data-contract XML; the full type
				// name goes into "__type" beside its own values.
				IVCSerializable ivcs = obj as IVCSerializable;
				if (ivcs != null)
				{
					ivcs.SaveTo(cont, null);
					cont.SetValue("__type", obj.GetType().FullName);
					return;
				}

				StringBuilder sb = new StringBuilder();

				// setup settings
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.OmitXmlDeclaration = true;
				settings.Indent = true;
				// Newlines inside values are written as character entities, so they survive being
				// stored as one string value.
				settings.NewLineHandling = NewLineHandling.Entitize;

				using (XmlWriter writer = XmlWriter.Create(sb, settings))
				{
					// create serializer
					DataContractSerializer cs = new DataContractSerializer(obj.GetType(), KnownTypes);
					// serialize to strign builder
					cs.WriteObject(writer, obj);
				}

				// The whole XML text is stored under the single key "_dcsx", the key Deserialize
				// reads back.
				cont.SetValue("_dcsx", sb.ToString());
			}
		}

 		/// <summary>
		/// Deserializes Container's data into an obj of given type
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="cont"></param>
		/// <returns></returns>
		public T Deserialize<T>( IValueContainer cont ) where T: class
		{
			return Deserialize( cont, typeof(T) ) as T;
		}

 		/// <summary>
		/// Deserializes Container's data into an obj of given type
		/// </summary>
		/// <param name="cont"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public object Deserialize( IValueContainer cont, Type type)
		{
			// The type is created with its parameterless constructor and fills itself from the
			// container, so it needs such a constructor.
			if( typeof(IVCDeserializable).IsAssignableFrom( type ) )
			{
				var obj = (IVCDeserializable)Activator.CreateInstance( type );
				obj.LoadFrom( cont );
				return obj;
			}
			else
			{
				object val = cont.GetValue("_dcsx");
				// A container without "_dcsx" yields null rather than a default instance.
				if( val == null )
					return null;

				// deserialize
				XmlReader xr = XmlReader.Create(new StringReader((string)val));
				using( xr )
					return new DataContractSerializer(type, KnownTypes).ReadObject(xr);
			}
		}

	}



}
