/*
 * An exception that carries a message and a UserDisabled flag; the message-only constructor leaves
 * the flag false, and neither constructor attaches an inner exception.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrovan;

internal class LicenseException : Exception
{
	private bool userDisabled;

	public LicenseException(string message, [MarshalAs(UnmanagedType.U1)] bool user_disabled)
		: base(message, null)
	{
		userDisabled = user_disabled;
	}

	public LicenseException(string message)
		: base(message, null)
	{
		userDisabled = false;
	}

	public bool UserDisabled
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = userDisabled;
			return result;
		}
	}
}
