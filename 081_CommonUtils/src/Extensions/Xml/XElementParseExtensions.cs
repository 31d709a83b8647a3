using System.Globalization;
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

			// The comma becomes a decimal point. "1,000" gives 1, and "1,5" gives def.
			if (!int.TryParse(e.Value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var res))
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
