/*
 * Reads the WindowsAuthentication setting from the engine's current SPF object on every access;
 * nothing is cached.
 */
using System.Runtime.InteropServices;

namespace Solrovan.Sys;

public sealed class D2Administration : IAdministration
{
	public unsafe bool WindowsAuthentication
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			bool result = EngineGlobals.SPFWindowsAuthentication(EngineGlobals.GetSPF());
			return result;
		}
	}
}
