/*
 * Converts objects to and from XML strings with DataContractSerializer; the generic wrappers
 * forward typeof(T), and known types, when given, go to the serializer constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;
using System.Runtime.Serialization;


namespace Solrovan
{
	public class SerializerHelper
	{
#region Wrappers

		public static T ObjectFromString<T>( string str, IEnumerable<Type> known_types = null ) where T: class
		{
			// A result of another type becomes null through the as cast.
			return ObjectFromString( str, typeof(T), known_types ) as T ;
		}

		public static object ObjectFromString( string str, Type t, IEnumerable<Type> known_types )
		{
			// A null or empty string yields a fresh instance from the parameterless constructor
			// instead of a parse.
			if( String.IsNullOrEmpty( str ) )
				return Activator.CreateInstance( t );

			XmlReader xr = XmlReader.Create( new System.IO.StringReader( str ) );
			using( xr ){
				DataContractSerializer ser = 
					known_types == null
						? new DataContractSerializer( t )
						: new DataContractSerializer( t, known_types );

				return ser.ReadObject( xr );
			}
		}


		public static string ObjectToString<T>( T obj, IEnumerable<Type> known_types = null  )
		{
			// typeof(T) is the static type, so a derived instance needs its type among the known
			// types.
			return ObjectToString( obj, typeof( T ), known_types );
		}

		public static string ObjectToString( object obj, Type t, IEnumerable<Type> known_types = null  )
		{
			StringBuilder sb = new StringBuilder();


			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.Indent = true;
			 

			using( XmlWriter writer = XmlWriter.Create( sb, settings ) ){

				DataContractSerializer ser = 
					known_types == null
						? new DataContractSerializer( t )
						: new DataContractSerializer( t, known_types );

				ser.WriteObject( writer, obj );
			}

			return sb.ToString();
		}



#endregion


	}
}
