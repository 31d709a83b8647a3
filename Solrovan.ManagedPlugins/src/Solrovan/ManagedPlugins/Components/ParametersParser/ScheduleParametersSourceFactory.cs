/*
 * Factory for sources of type "Schedule". CreateSources returns two predefined sources, Block and
 * Element, each with fixed static parameters. CreateSource loads a ScheduleParametersSource from
 * XML and returns null when SetSettings reports failure.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
	internal class ScheduleParametersSourceFactory : ISourceFactory
	{
		public static readonly string CurrentBlock = "Block";
		public static readonly string CurrentElement = "Element";

		public string SourceTypeName
		{
			get { return "Schedule"; }
		}

		public List<ParametersSource> CreateSources()
		{
			return new List<ParametersSource>() { CreateScheduleCurrentBlock(), CreateScheduleCurrentElement() };
		}

		public ParametersSource CreateSource(XElement el, string pluginsUID)
		{
			ParametersSource source = new ScheduleParametersSource();

			if (source.SetSettings(el, pluginsUID))
			{
				return source;
			}
			else
			{
				return null;
			}
		}

		ScheduleParametersSource CreateScheduleCurrentBlock()
		{
			// The path template has one placeholder, {0}, and the numeric argument is 1; its
			// single static parameter reads Name.
			return new ScheduleParametersSource(SourceTypeName, CurrentBlock, "BLK_LIST/root[FileName=\"{0}\"]", 1, true)
			{
				StaticParameters = 
				{
					new BaseParameter("Name", "Name", MPluginsCommon.ValContValueType.String)
				}
			};
		}

		ScheduleParametersSource CreateScheduleCurrentElement()
		{
			// This template has two placeholders, {0} and {1}, with a numeric argument of 2. The
			// static parameter paths point to nodes under the matched ELEM, and Type is read as
			// UInt while the rest are strings.
			return new ScheduleParametersSource(SourceTypeName, CurrentElement, "BLK_LIST/root[FileName=\"{0}\"]/ELEM[ID=\"{1}\"]", 2, true)
			{
				StaticParameters = 
				{
					new BaseParameter("Name", "FONO_INFO/FONO_STRING_INFO/Name", MPluginsCommon.ValContValueType.String),
					new BaseParameter("Artist", "FONO_INFO/FONO_STRING_INFO/Artist", MPluginsCommon.ValContValueType.String),
					new BaseParameter("Author", "FONO_INFO/FONO_STRING_INFO/Author", MPluginsCommon.ValContValueType.String),
					new BaseParameter("Type", "FONO_INFO/Type", MPluginsCommon.ValContValueType.UInt)
				}
			};
		}
	}
}
