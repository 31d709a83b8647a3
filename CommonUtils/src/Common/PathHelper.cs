/*
 * Resolves a relative path against the entry assembly's folder and returns the absolute,
 * normalized path.
 */
using System.IO;
using System.Reflection;

namespace CommonUtils.Common
{
	public static class PathHelper
	{
		public static string CombineWithStartupPath(string relation_path)
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) ?? string.Empty, relation_path));
		}
	}
}
