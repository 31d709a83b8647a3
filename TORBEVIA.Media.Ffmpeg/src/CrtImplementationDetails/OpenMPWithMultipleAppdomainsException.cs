/*
 * Declares a serializable exception with a public default constructor and the protected
 * serialization constructor, which passes the stored data to the base Exception when the exception
 * is deserialized.
 */
using System;
using System.Security.Permissions;
//------- System.Xml ------
using System.Xml.Serialization;

namespace CrtImplementationDetails
{
	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : Exception
	{
		protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		public OpenMPWithMultipleAppdomainsException()
			: base()
		{
		}
	}
}
