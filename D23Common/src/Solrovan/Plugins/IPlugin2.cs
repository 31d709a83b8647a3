using System;
using System.Collections.Generic;

using Solrovan.Events;



namespace Solrovan.Plugins
{
	/// <summary>
	/// Implemented by a connector if it provides KnownTypes for serialization
	/// </summary>
	public interface IKnownTypeSource
	{
		/// <summary>
		/// Types handed to the data-contract serializer so derived types can be read and written.
		/// </summary>
		IEnumerable<Type> KnownTypes{ get; }
	}


	/// <summary>
	/// Raised when a connector needs to process an event
	/// </summary>
	public delegate IEvent OnEventDelegate( IEvent incoming );





}
