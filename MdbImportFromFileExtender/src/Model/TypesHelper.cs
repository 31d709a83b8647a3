/*
 * Provides reflection and enum helpers for the import. They decide which property types can take a
 * cell value, list such properties as mapping targets, and turn MediaType values into display
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Windows.Controls;
using Solrovan;
using MdbImportFromFileExtender.Properties;

namespace MdbImportFromFileExtender.Model
{
	public static class TypesHelper
	{
		public static string GetPropertyDisplayName(PropertyInfo info)
		{
			return null;
		}

		/// <summary>
		/// Types are matched exactly, so bool, long or nullable int properties do not count as
		/// simple.
		/// </summary>
		static readonly HashSet<Type> SimpleTypes = new HashSet<Type>
		{
			typeof(string),
			typeof(int),
			typeof(uint),
			typeof(double),
			typeof(DateTime),
			typeof(float),
			typeof(decimal)
		};

		public static bool IsSimpleType(this object obj)
		{
			if (obj == null)
				return true;

			return SimpleTypes.Contains(obj.GetType());
		}

	    /// <summary>
	    /// As with IsSimpleType, a null argument returns true. Otherwise a type passes when a
	    /// List&lt;AttributeValue&gt; can be assigned to it.
	    /// </summary>
	    public static bool IsAttributeCollectionType(this Type obj)
	    {
            if (obj == null)
                return true;

	        var retVal = typeof(List<AttributeValue>).IsAssignableFrom(obj);
	        return retVal;
	    }

		public static bool IsSimpleType(this Type type)
		{
			if (type == null)
				return true;

			return SimpleTypes.Contains(type);
		}

		public static List<MediaElemProperty> GetAvailibleProperties(Type type)
		{
			// Only public instance properties of a simple type are listed, each one as a
			// MediaElemProperty with IsUserAttribute left false.
			var props = type.GetProperties(BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.Instance).Where(c => c.PropertyType.IsSimpleType()).ToArray();
			var propList = new List<MediaElemProperty>();

			foreach (PropertyInfo prop in props)
			{
				propList.Add(new MediaElemProperty() {PropertyName = prop.Name});
			}

			return propList;
		}

		/// <summary>
		/// With resources, only MediaType values get text, and other enums give null. Without
		/// resources, the DescriptionAttribute text is used when present and non-empty; otherwise
		/// the member name is returned.
		/// </summary>
		public static string GetDescription(this Enum enm, bool useResources)
		{
			if (useResources)
			{
				if (enm is MediaType)
					return ((MediaType) enm).GetLocalizedType();
				return null;
			}
			else
			{
				var attr = enm.GetType().GetField(enm.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).SingleOrDefault() as System.ComponentModel.DescriptionAttribute;
				if (attr != null && !String.IsNullOrEmpty(attr.Description))
				{
					return attr.Description;
				}
				return enm.ToString();
			}

			
		}

		public static string GetLocalizedType(this MediaType type)
		{
			switch (type)
			{
				case MediaType.MT_COMMERCIALS:
					return Resources.MT_COMMERCIALS;
				case MediaType.MT_JINGLES:
					return Resources.MT_JINGLES;
				case MediaType.MT_MUSIC:
					return Resources.MT_MUSIC;
				case MediaType.MT_NEWS:
					return Resources.MT_NEWS;
 				// Recorded material is shown with the program text, and any type not listed here
 				// gives an empty string.
 				case MediaType.MT_RECORDED_MATERIAL:
					return Resources.MT_PROGRAM;
			}
			return String.Empty;
		}
	}
}
