/*
 * Converts string-keyed dictionaries, with string or DateTime values, to and from XML: a root
 * element holding one Pair child per entry, with key and val attributes. Writing skips null keys
 * and null string values; reading skips children without a non-empty key, and a later duplicate
 * key overwrites an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace CommonUtils.Common
{
	public static class XElementExtentions
	{
		public static XElement ToXElement(this Dictionary<string, string> dictionary, string element_name = "Dict")
		{
			var res = new XElement(element_name);

			foreach (var kvp in dictionary)
			{
				if (kvp.Key != null && kvp.Value != null)
				{
					res.Add(new XElement("Pair", new XAttribute("key", kvp.Key), new XAttribute("val", kvp.Value)));
				}
			}

			return res;
		}


		public static Dictionary<string, string> ToStringStringDictionary(this XElement xml)
		{
			var result = new Dictionary<string, string>();

			// Every child element is read whatever its name, not only Pair.
			foreach (var element in xml.Elements())
			{
				// The Common ToString extension turns a missing or empty attribute into null.
				var key = element.Attribute("key").ToString(null);
				var value = element.Attribute("val").ToString(null);
				if (!string.IsNullOrEmpty(key) && value != null)
				{
					result[key] = value;
				}
			}

			return result;
		}


		public static XElement ToXElement(this Dictionary<string, DateTime> dictionary, string element_name = "Dict")
		{
			var res = new XElement(element_name);

			foreach (var kvp in dictionary)
			{
				if (kvp.Key != null)
				{
					// The G format omits milliseconds and follows the current culture, and reading
					// back parses with the current culture, so values round-trip only to the
					// second and under matching cultures.
					res.Add(new XElement("Pair", new XAttribute("key", kvp.Key), new XAttribute("val", kvp.Value.ToString("G"))));
				}
			}

			return res;
		}


		public static Dictionary<string, DateTime> ToStringDateTimeDictionary(this XElement xml)
		{
			var result = new Dictionary<string, DateTime>();

			foreach (var element in xml.Elements())
			{
				var key = element.Attribute("key").ToString(null);
				// A missing or unparsable val stores DateTime.MinValue instead of skipping the
				// key.
				var value = element.Attribute("val").ToDateTime(DateTime.MinValue);
				if (!string.IsNullOrEmpty(key))
				{
					result[key] = value;
				}
			}

			return result;
		}
	}
}
