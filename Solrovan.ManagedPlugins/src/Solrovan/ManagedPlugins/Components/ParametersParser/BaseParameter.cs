/*
 * Holds one parameter's name, path and value type, and round-trips them through a
 * ParameterSettings XML element. GetXml writes Id, Name, Path and ValueType as child elements, and
 * SetSettings reads the same four back. If reading fails, SetSettings reports the error through
 * MPluginsCommon.ParseSettingsError, resets to defaults with a fresh short Id and returns false.
 * Callers check that return value to tell a loaded parameter from a default one.
 */
using System;
using System.Xml.Linq;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
	internal class BaseParameter : ISettings, ICloneable
	{
		public string Id { get; protected set; }

		public string Name { get; set; }

		public string Path { get; set; }

		public MPluginsCommon.ValContValueType ValueType { get; set; }

		public BaseParameter(XElement el, string pluginUid)
		{
			SetSettings(el, pluginUid);
		}

		public BaseParameter()
		{
			SetDefaultSettings();
		}

		public BaseParameter(string name, string path, MPluginsCommon.ValContValueType type)
		{
			Id = MPluginsCommon.ShortId();
			Name = name;
			Path = path;
			ValueType = type;
		}

		public XElement GetXml()
		{
			XElement el = new XElement("ParameterSettings",
				new XElement("Id", Id),
				new XElement("Name", Name),
				new XElement("Path", Path),
				new XElement("ValueType", ValueType.ToString())
				);

			return el;
		}

		public bool SetSettings(XElement el, string pluginUID)
		{
			try
			{
				if (el == null)
				{
					throw new ArgumentNullException("Plugin settings are not set.");
				}

				// A missing child element makes Element return null, so .Value throws here and the
				// catch below falls back to defaults.
				Id = el.Element("Id").Value;
				Name = el.Element("Name").Value;
				Path = el.Element("Path").Value;
				// Enum.Parse throws on a name that is not in ValContValueType, which also lands in
				// the default branch.
				ValueType = (MPluginsCommon.ValContValueType)Enum.Parse(typeof(MPluginsCommon.ValContValueType), el.Element("ValueType").Value);

				return true;
			}
			catch (Exception ex)
			{
				MPluginsCommon.ParseSettingsError(pluginUID, ex);
				SetDefaultSettings();

				return false;
			}
		}

		public void SetDefaultSettings()
		{
			Id = MPluginsCommon.ShortId();
			Name = "";
			Path = "";
			ValueType = MPluginsCommon.ValContValueType.String;
		}

		public object Clone()
		{
			// Id is not copied: the parameterless constructor calls SetDefaultSettings, so the
			// clone gets a new short Id.
			return new BaseParameter { Name = Name, Path = Path, ValueType = ValueType };
		}

	}
}
