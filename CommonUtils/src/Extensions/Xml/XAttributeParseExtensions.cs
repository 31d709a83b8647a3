using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace CommonUtils.Extensions.Xml
{
	public static class XAttributeParseExtensions
	{
		public static int ToInt(this XAttribute a, int def)
		{
			if (a?.Value == null)
			{
				return def;
			}

			// Commas count as thousand separators, so "1,000" gives 1000; a comma not followed by
			// three digits, as in "1,5", gives def.
			if (Regex.IsMatch(a.Value, @",(?!\d{3}(?!\d))")
				|| !int.TryParse(a.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out var res))
			{
				return def;
			}

			return res;
		}


		/// <summary>
		/// An empty value returns "" rather than def.
		/// </summary>
		public static string ToString(this XAttribute a, string def)
		{
			return a?.Value ?? def;
		}
	}
}
