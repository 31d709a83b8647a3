using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Plugins;
using Solrovan.Sys;

/// <summary>
/// Licence and dependency data of a component type, as the plugin manager lists it.
/// </summary>
internal static class ScriptAssembly
{
	/// <summary>
	/// How many instances the licence allows: the answer of the configuration's licence check for
	/// the given key, or for "component:" and the type's full name when no key is given.
	/// </summary>
	public static int GetAllowedCount(Type type, string license)
	{
		return Configuration.CheckLicense(license ?? "component:" + type.FullName);
	}

	public static IEnumerable<Type> GetDependsFrom(Type type)
	{
		return type.GetCustomAttributes(typeof(DependsFrom), true).Cast<DependsFrom>().Select(d => d.RequiredType);
	}
}
