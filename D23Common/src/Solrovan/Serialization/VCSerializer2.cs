using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Collections;



using TORBEVIA.Core;
using D3API.Common.ValueContainer;



namespace Solrovan.Serialization
{
	/// <summary>
	/// Specifies alternative name of a node which data will be serialized into. Attributes are serialized into the same file (as defined in parent), its fields, which are considered to be PROPERTIES, will be serialized into node defined by parent node name
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
	public class NodeNameAttribute: Attribute
	{
		string _NodeName;
		public string NodeName { get{ return _NodeName; } private set{ _NodeName= value; } }
		public NodeNameAttribute(  string name )
		{
			NodeName = name;
		}
	}

	/// <summary>
	/// Specifies alternative name of a node which collection items data will be serialized into. Items name will be serialized into the same file (as defined in parent), its fields, which are considered to be PROPERTIES, will be serialized into node defined by parent node name, while individual items names will be serialized into nodes of a name, defined by this attribute
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
	public class ItemNodeNameAttribute: Attribute
	{
		string _NodeName;
		public string NodeName { get{ return _NodeName; } private set{ _NodeName= value; } }
		public ItemNodeNameAttribute(  string name )
		{
			NodeName = name;
		}
	}




	/// <summary>
	/// Provides base de/serialization opportunities
	/// </summary>
	class VCSerializer2
	{

		#region Serialization

		/// <summary>
		/// Saves self-saving objects through SaveTo; otherwise writes each public property whose
		/// type is primitive or marked Serializable, skipping null values.
		/// </summary>
		public static void Serialize( object obj, IValueContainer cont )
		{
			using( new DbgLock(obj) )
			{
				IVCSerializable ivcs = obj as IVCSerializable;
				if ( ivcs != null ){
					ivcs.SaveTo( cont, null );
					return;
				}

				Type type = obj.GetType();
				// A type without the Serializable attribute is silently skipped here, whereas
				// Deserialize throws for it.
				if( !IsSerializableObject( type ) )
					return;

				foreach( var p in type.GetProperties() ){

					object val = p.GetValue( obj, null );
					if( val == null ){
						continue;
					};

					if( !IsSerializableProperty( p ) ) {
						continue;
					};

					string nodename = GetNodeName( p );
					PropTypes ptype = GetPropertyType( p.PropertyType );

					switch( ptype )
					{
						case PropTypes.Primitive:
							cont.SetValue( nodename, val );
							break;

						case PropTypes.Object:
							IValueContainer obj_cont = cont.CreateNode( nodename, ""  );
							Serialize( val, obj_cont );
							break;

						case PropTypes.Collection:

							// Collections need IValueContainer2 because items are appended under
							// the repeated name "item".
							IValueContainer2 coll_cont = cont.CreateNode( nodename, ""  ) as IValueContainer2;
							if( coll_cont == null ){ throw new FentetorException( "Serialization of collection requires implementation of IValueContainer2"   ); }

							foreach( object item in (IEnumerable)val )
							{
								var item_type = item.GetType();
								ptype = GetPropertyType( item_type );
								switch( ptype )
								{
									case PropTypes.Primitive:
										// A primitive item is a value of the collection node, an
										// object item a child node of it.
										coll_cont.AddValue( "item", item );
										break;
									case PropTypes.Object:
										Serialize( item, coll_cont.AddNode( "item" ) );
										break;
									default:
										// A collection inside a collection is rejected.
										throw new FentetorException( "Serialization of nested collection not implemented" );

								}
							}

							break;
						
					}
				
				}
			
			}
		}

		public static object GetDefault( Type type )
		{
			if( type.IsValueType )
				return Activator.CreateInstance( type );

			return null;
		}

		static Type GetCollectionItemType( Type type )
		{
			// Only List<T> and arrays count as collections; other IEnumerable types are handled as
			// plain objects.
			if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ))
				return type.GetGenericArguments()[ 0 ];
			if(  type.IsArray )
				return type.GetElementType();
			return null;
		}
		#endregion







		#region Deserialization
		/// <summary>
		/// Mirrors Serialize: the object is filled in place, and nested objects and collection
		/// items are created with their parameterless constructors.
		/// </summary>
		public static void Deserialize( object obj, IValueContainer cont )
		{
			using( new DbgLock(obj) )
			{
				IVCDeserializable ivcs = obj as IVCDeserializable;
				if( ivcs != null )
				{
					ivcs.LoadFrom( cont );		
					return;
				}

				Type type = obj.GetType();
				if( !IsSerializableObject( type ) )
					throw new FentetorException( "Tying to deserialize unserializable class" );

				foreach( var p in type.GetProperties() ){

					if( !IsSerializableProperty( p ) )
						continue;

					string nodename = GetNodeName( p );
					object val = null;
					PropTypes ptype = GetPropertyType( p.PropertyType );

					switch( ptype )
					{
						case PropTypes.Primitive:
							// A missing primitive value falls back to the type's default, zero for
							// value types and null for string.
							val = D3API.Common.ValueContainer.VCLoader.LoadTyped( p.PropertyType, cont, nodename, GetDefault( p.PropertyType  ) );
							p.SetValue( obj, val, null );
							break;

						case PropTypes.Object:
							var obj_cont = cont.FindNode( nodename );
							// A missing node sets the property to null, replacing any value the
							// constructor gave it.
							if( obj_cont == null ){
								p.SetValue( obj, null, null );
								break;
							}
							val = Activator.CreateInstance( p.PropertyType );
							Deserialize( val, obj_cont );
							p.SetValue( obj, val, null );
							break;

						case PropTypes.Collection:
							var coll_cont = cont.FindNode( nodename );
							if( coll_cont == null ){
								p.SetValue( obj, null, null );
								break;
							}
							// Arrays have no parameterless constructor, so their items are gathered
							// in a List<T> first.
							var item_type = GetCollectionItemType( p.PropertyType );
							var coll = Activator.CreateInstance( p.PropertyType.IsArray ? typeof( List<> ).MakeGenericType( item_type ) : p.PropertyType ) as IList;
							// The item node name is computed but every child node of the
							// collection is read as an item whatever its name.
							string item_nodename = GetItemNodeName( p, item_type );
							// Primitive items are read from the values of the collection node.
							if( GetPropertyType( item_type ) == PropTypes.Primitive ){
								foreach( IValue item in coll_cont.Values )
									coll.Add( Convert.ChangeType( item.Value, item_type ) );
							}
							else
								foreach( IValueContainer item in coll_cont )
								{
									var item_val = Activator.CreateInstance( item_type );
									Deserialize( item_val, item );
									coll.Add( item_val );
								}
							if( p.PropertyType.IsArray ){
								var arr = Array.CreateInstance( item_type, coll.Count );
								coll.CopyTo( arr, 0 );
								p.SetValue( obj, arr, null );
							}
							else
								p.SetValue( obj, coll, null );
							break;
					
					}

				}
			}
		}

		#endregion



		#region Utility

		private static string GetNodeName( PropertyInfo fi )
		{
			// Without the attribute the property name is the node name; more than one attribute
			// throws in SingleOrDefault.
			NodeNameAttribute  attr = fi.GetCustomAttributes( typeof( NodeNameAttribute ), false ).SingleOrDefault() as NodeNameAttribute;
			if( attr != null ) return attr.NodeName;
			
			return fi.Name;
		}

		private static string GetItemNodeName( PropertyInfo fi, Type item_type )
		{
			ItemNodeNameAttribute  attr = fi.GetCustomAttributes( typeof( ItemNodeNameAttribute ), false ).SingleOrDefault() as ItemNodeNameAttribute;
			if( attr != null ) return attr.NodeName;
			
			return item_type.Name;
		}

		enum PropTypes
		{
			Primitive,
			Object,
			Collection
		}

		private static PropTypes GetPropertyType( Type type )
		{
			// String, decimal and DateTime count as primitive; other value types such as enums are
			// treated as objects.
			if( type.IsPrimitive || type == typeof( string ) || type == typeof( decimal ) || type == typeof( DateTime ) ) return PropTypes.Primitive;
			if( GetCollectionItemType( type ) != null ) return PropTypes.Collection;
			return PropTypes.Object;
		}

		private static bool IsSerializableObject( Type type )
		{
			// Primitives are accepted without the attribute; string is a class that has the
			// Serializable attribute, so it also passes.
			if( type.IsPrimitive )
				return true;

			SerializableAttribute attr = type.GetCustomAttributes( typeof( SerializableAttribute ), false ).SingleOrDefault() as SerializableAttribute;
			return attr != null;
		}

		private static bool IsSerializableProperty( PropertyInfo fi )
		{
			// NonSerialized is looked up on properties here, while the attribute is normally
			// declared for fields.
			NonSerializedAttribute  attr = fi.GetCustomAttributes( typeof( NonSerializedAttribute ), false ).SingleOrDefault() as NonSerializedAttribute;
			if( attr != null ) return false;
			
			return IsSerializableObject( fi.PropertyType );
		}




		#endregion
	}


}
