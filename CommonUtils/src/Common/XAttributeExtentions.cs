/*
 * Reads typed values from XML attributes, returning the given default when the attribute is
 * missing, its value is empty, or parsing fails.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace CommonUtils.Common
{
	public static class XAttributeExtentions
	{
		public static string ToString(this XAttribute a, string def)
		{
			if (string.IsNullOrEmpty(a?.Value))
			{
				return def;
			}

			return a.Value;
		}


		public static int ToInt(this XAttribute a, int def)
		{
			if (string.IsNullOrEmpty(a?.Value))
			{
				return def;
			}

			// Number style with invariant culture accepts thousands separators, so "1,000" gives
			// 1000.
			if (!int.TryParse(a.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out var res))
			{
				return def;
			}

			return res;
		}


		public static DateTime ToDateTime(this XAttribute a, DateTime def)
		{
			if (string.IsNullOrEmpty(a?.Value))
			{
				return def;
			}

			// Parses with the current culture, so the same text may give different dates on
			// machines with other settings.
			if (!DateTime.TryParse(a.Value, out var res))
			{
				return def;
			}

			return res;
		}


		public static T ToEnum<T>(this XAttribute a, T def) where T : struct
		{
			if (string.IsNullOrEmpty(a?.Value))
			{
				return def;
			}

			// Matching ignores case, and Enum.TryParse also accepts numeric text.
			if (!Enum.TryParse(a.Value, true, out T res))
			{
				return def;
			}

			return res;
		}
	}
}
