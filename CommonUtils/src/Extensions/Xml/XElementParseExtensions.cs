using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace CommonUtils.Extensions.Xml
{
	public static class XElementParseExtensions
	{
		/// <summary>
		/// e.Value joins all the descendant text. Commas count as thousand separators here, so
		/// "1,000" gives 1000.
		/// </summary>
		public static long ToLong(this XElement e, long def)
		{
			if (e?.Value == null)
			{
				return def;
			}

			if (!long.TryParse(e.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out var res))
			{
				return def;
			}

			return res;
		}


		public static int ToInt(this XElement e, int def)
		{
			if (e?.Value == null)
			{
				return def;
			}

			// Commas count as thousand separators, so "1,000" gives 1000; a comma not followed by
			// three digits, as in "1,5", gives def.
			if (Regex.IsMatch(e.Value, @",(?!\d{3}(?!\d))")
				|| !int.TryParse(e.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out var res))
			{
				return def;
			}

			return res;
		}


		/// <summary>
		/// An empty element returns "" rather than def.
		/// </summary>
		public static string ToString(this XElement e, string def)
		{
			return e?.Value ?? def;
		}
	}
}
