/*
 * Defines the exception hierarchy for failed LORVIRO commands. The base class stores a
 * LORVIROResult, and CreateFromResult turns a result into the matching subclass. The transport,
 * authentication, permission and arguments subclasses only forward their constructors to the base.
 * ObbeVexInterfaceException takes a message alone and carries no result.
 */
using System;

namespace LORVIRO
{
	/// <summary>
	/// Base of the typed errors. Use CreateFromResult to get the subclass that matches a LORVIROResult.
	/// </summary>
	public class LORVIROException : Exception
	{
		/// <summary>
		/// Only this constructor leaves Result unset, so code catching the base type cannot rely on
		/// Result.
		/// </summary>
		public LORVIROException(String message) : base(message)
		{
		}

		/// <summary>
		/// The result's ToString() text becomes the exception message.
		/// </summary>
		public LORVIROException(LORVIROResult result)
			: base(result.ToString())
		{
			Result = result;
		}

		public LORVIROException(LORVIROResult result, String message)
			: base(message)
		{
			Result = result;
		}

		public LORVIROException(LORVIROResult result, String message, Exception innerException)
			: base(message, innerException)
		{
			Result = result;
		}

		public LORVIROResult Result { get; protected set; }

		/// <summary>
		/// Maps a result to its exception type. InvalidCaller and InvalidAuthentication both become
		/// LORVIROAuthenticationException. Any result not listed, including success values, becomes a
		/// plain LORVIROException, so check the result before calling.
		/// </summary>
		public static LORVIROException CreateFromResult(LORVIROResult result)
		{
			// Each branch tests distinct values, so the order of the checks does not change the
			// outcome.
			if (result == LORVIROResult.TransportError)
				return (new LORVIROTransportException(result));
			else if (result == LORVIROResult.InvalidCaller || result == LORVIROResult.InvalidAuthentication)
				return (new LORVIROAuthenticationException(result));
			else if (result == LORVIROResult.InvalidPermission)
				return (new LORVIROPermissionException(result));
			else if (result == LORVIROResult.InvalidArguments)
				return (new LORVIROArgumentsException(result));
			else
				return (new LORVIROException(result));
		}
	}

	/// <summary>
	/// This is the only subclass with an inner-exception constructor, so a wrapped lower-level
	/// transport error can be preserved.
	/// </summary>
	public class LORVIROTransportException : LORVIROException
	{
		public LORVIROTransportException(LORVIROResult result)
			: base(result)
		{
		}
		public LORVIROTransportException(LORVIROResult result, String message)
			: base(result, message)
		{
		}
		public LORVIROTransportException(LORVIROResult result, String message, Exception innerException)
			: base(result, message, innerException)
		{
		}
	}

	public class LORVIROAuthenticationException : LORVIROException
	{
		public LORVIROAuthenticationException(LORVIROResult result)
			: base(result)
		{
		}
		public LORVIROAuthenticationException(LORVIROResult result, String message)
			: base(result, message)
		{
		}
	}

	public class LORVIROPermissionException : LORVIROException
	{
		public LORVIROPermissionException(LORVIROResult result)
			: base(result)
		{
		}
		public LORVIROPermissionException(LORVIROResult result, String message)
			: base(result, message)
		{
		}
	}

	public class LORVIROArgumentsException : LORVIROException
	{
		public LORVIROArgumentsException(LORVIROResult result)
			: base(result)
		{
		}
		public LORVIROArgumentsException(LORVIROResult result, String message)
			: base(result, message)
		{
		}
	}
	/// <summary>
	/// CreateFromResult never returns this type. It uses the message-only base constructor, so
	/// Result stays unset.
	/// </summary>
	public class ObbeVexInterfaceException : LORVIROException
	{
		public ObbeVexInterfaceException(String message)
			: base(message)
		{
		}
	}
}
