using System.Runtime.InteropServices;

namespace Solrovan.Sys;

public sealed class D2Administration : IAdministration
{
	/// <summary>
	/// Read from the native state on every access; nothing is cached.
	/// </summary>
	public unsafe bool WindowsAuthentication
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = Module1.SPFWindowsAuthentication(Module1.GetSPF());
			return result;
		}
	}
}
