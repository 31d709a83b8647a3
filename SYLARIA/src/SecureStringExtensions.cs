/*
 * Copies a SecureString into a plain char array through a temporary unmanaged UTF-16 copy, read
 * two bytes per character and zeroed as it is freed.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace SYLARIA
{
	public static class SecureStringExtensions
	{
		public static char[] ToCharArray(this SecureString secureString)
		{
			int length = secureString.Length;
			var charArr = new char[length];
			IntPtr unmanaged = IntPtr.Zero;

			try
			{
				unmanaged = Marshal.SecureStringToGlobalAllocUnicode(secureString);
				IntPtr bstr = unmanaged;
				for (int i = 0; i < length; ++i)
				{
					charArr[i] = Convert.ToChar(Marshal.ReadInt16(bstr));
					bstr = IntPtr.Add(bstr, 2);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Runs whether or not copying failed, so an allocated unmanaged copy is always
				// zeroed and released.
				if (unmanaged != IntPtr.Zero)
				{
					Marshal.ZeroFreeGlobalAllocUnicode(unmanaged);
				}
			}

			return charArr;
		}
	}
}
