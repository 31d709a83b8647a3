using System.Globalization;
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

			// The comma becomes a decimal point. "1,000" reads as "1.000" and gives 1, while "1,5"
			// fails and gives def.
			if (!int.TryParse(a.Value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var res))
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
