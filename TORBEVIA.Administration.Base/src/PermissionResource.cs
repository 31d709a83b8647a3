/*
 * Permission contexts for resource instances and resource types, plus a path-normalising extension
 * method. An instance name that is an existing directory of type Schedule or skeleton, compared
 * case-insensitively, is normalised. This way different spellings of the same folder produce the
 * same instance name, which CheckPermission appends to permission ids.
 */
using System;
using System.IO;

using TORBEVIA.Administration.Base.Interfaces;

namespace TORBEVIA.Administration.Base
	{
	public class PermissionContextResource : IPermissionContextResource
		{
		public const string SCHEDULE = "Schedule";
		#region Implementation of IPermissionContextResource

		public IResourceInstance Instance { get; set; }

		public PermissionContextResource(string unique_name_instance, string unique_name_type)
			{
			if (Directory.Exists(unique_name_instance))
				{
				if (String.Compare(SCHEDULE, unique_name_type, StringComparison.OrdinalIgnoreCase) == 0
					|| String.Compare("skeleton", unique_name_type, StringComparison.OrdinalIgnoreCase) == 0)
					unique_name_instance = unique_name_instance.NormalizePath();
				}

			Instance = new ResourceInstance(unique_name_instance, new ResourceType(unique_name_type));
			}

		public PermissionContextResource()
			{
			}
		#endregion
		}

	public static class PathNormalized
		{
		/// <summary>
		/// Resolves the path, strips trailing separators and upper-cases it, so "c:\data\sched\"
		/// becomes "C:\DATA\SCHED".
		/// </summary>
		public static string NormalizePath(this string path)
			{
			return Path.GetFullPath(new Uri(path).LocalPath)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
				.ToUpperInvariant();
			}
		}

	public class PermissionContextResourceType : IPermissionContextResourceType
		{
		#region Implementation of IPermissionContextResourceType

		public IResourceType Type { get; set; }

		public PermissionContextResourceType(IResourceType resource_type)
			{
			Type = resource_type;
			}

		/// <summary>
		/// Builds a new ResourceType from the name and delegates to the IResourceType constructor.
		/// </summary>
		public PermissionContextResourceType(string unique_name)
			: this (new ResourceType(unique_name))
			{
			}

		public PermissionContextResourceType()
			{
			}
		#endregion
		}
	}
