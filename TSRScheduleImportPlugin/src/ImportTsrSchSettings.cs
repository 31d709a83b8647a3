/*
 * Holds the options for the TSR schedule import action: a connection string, a day offset, two
 * schedule identifiers and a block template name. The constructor sets the starting values. Clone
 * hands out a copy. SaveTo and LoadFrom write and read each property under a key equal to its own
 * name. A new property has to be added to both SaveTo and LoadFrom, or it will not survive a save
 * and reload.
 */
using System;
using Solrovan;
using NetHelpers.Localized;
using D3API.Common.ValueContainer;
using Solrovan.Sys;

namespace TSRScheduleImportPlugin
{
	[Requirement("Sort", "No")]
	public class ImportTsrSchSettings : ICloneable, IVCSerializable, IVCDeserializable
	{
		[LocalizedDisplayName("ImportTsrSchSettings_ConnectionString_Title", typeof(Properties.Resources))]
		public string ConnectionString { get; set; }
	
		[LocalizedDisplayName("ImportTsrSchSettings_DayOffset_Title", typeof(Properties.Resources))]
		public int DayOffset { get; set; }
	
		[LocalizedDisplayName("ImportTsrSchSettings_TsrScheduleId_Title", typeof(Properties.Resources))]
		public string TsrScheduleId { get; set; }
		
		[LocalizedDisplayName("ImportTsrSchSettings_D2ScheduleId_Title", typeof(Properties.Resources))]
		public string D2ScheduleId { get; set; }
	
		[LocalizedDisplayName("ImportTsrSchSettings_BlockTemplateName_Title", typeof(Properties.Resources))]
		public string BlockTemplateName { get; set; }
	
		public ImportTsrSchSettings()
		{
			DayOffset = 1;
			D2ScheduleId = "Default";
			// Trusted_Connection=yes makes SQL Server use the Windows account of the running
			// process rather than a user name and password.
			ConnectionString = @"SERVER=<enter server name>;Trusted_Connection=yes;DATABASE=MIRINO";
			TsrScheduleId = "РР";
			BlockTemplateName = "";
		}
	
		public object Clone()
		{
			// MemberwiseClone makes a shallow copy, which is enough here because every property is
			// a string or an int and strings are immutable.
			return this.MemberwiseClone();
		}
	
		public void SaveTo(IValueContainer dst, ISerializeOptions options)
		{
			dst.SetValue("ConnectionString", ConnectionString);
			dst.SetValue("DayOffset", DayOffset);
			dst.SetValue("TsrScheduleId", TsrScheduleId);
			dst.SetValue("D2ScheduleId", D2ScheduleId);
			dst.SetValue("BlockTemplateName", BlockTemplateName);
		}
	
		public void LoadFrom(IValueContainer src)
		{
			// Keys must match the ones SaveTo writes, and each current value is passed as the
			// third argument, so on a fresh instance those are the constructor values.
			this.ConnectionString = VCLoader.Load(src, "ConnectionString", this.ConnectionString);
			this.DayOffset = VCLoader.Load(src, "DayOffset", this.DayOffset);
			this.TsrScheduleId = VCLoader.Load(src, "TsrScheduleId", this.TsrScheduleId);
			this.D2ScheduleId = VCLoader.Load(src, "D2ScheduleId", this.D2ScheduleId);
			this.BlockTemplateName = VCLoader.Load(src, "BlockTemplateName", this.BlockTemplateName);
			
		}
	}
}
