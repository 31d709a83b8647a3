/*
 * Helper types for the import: OneSpot carries one spot's fields, BlkInfo pairs a schedule block
 * with its absolute start time and orders blocks by it, and extension methods read and write
 * integration properties through a media element's DynamicData.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using Solrovan;
using Solrovan.AirSchedule;
using Solrovan.Helpers;
using Solrovan.Sys;
using TSRScheduleImportPlugin.Properties;
using D3API.Common.Plugin;


using System.Security.Cryptography;
using Solrovan.ExtProperty;

using Solrovan.Plugins;
using D3API.Common.Action;
using D3API.Common.Properties;
using D3API.Common.ValueContainer;

namespace TSRScheduleImportPlugin
{
	class OneSpot
	{
		public int id;
		public int pos;
		public string id_number;
		public string name;
		public int spot_id;
		public DateTime time;
		public IMediaElem MdbItem;
		public bool sponsor;

		public OneSpot()
		{
			//NOP
		}
	}

	class BlkInfo : IComparable<BlkInfo>
	{
		public DateTime BlkEndTime
		{
			get
			{
				// Block.Size is taken as milliseconds, e.g. BlkTime 10:00:00 with Size 30000 gives
				// 10:00:30; throws when Block is null.
				return this.BlkTime + TimeSpan.FromMilliseconds(Block.Size);
			}
		}
		public DateTime BlkTime;
		public IScheduleBlock Block;
		public BlkInfo(IScheduleBlock block, DateTime schedule_date)
		{
			this.Block = block;
			// .Date drops the time of day, so schedule_date at 14:37 with Block.Time 3600000 gives
			// 01:00 that same day.
			this.BlkTime = schedule_date.Date + TimeSpan.FromMilliseconds(this.Block.Time);
		}

		public BlkInfo(DateTime full_block_time)
		{
			this.Block = null;
			this.BlkTime = full_block_time;
		}

		/// <summary>
		/// Only BlkTime is compared, so two blocks starting at the same moment compare as equal.
		/// </summary>
		public int CompareTo(BlkInfo other)
		{
			var result = this.BlkTime.CompareTo(other.BlkTime);
			return result;
		}

	}
	public static class IMediaElemTsrExtension
	{
		public static bool IsTsrElem(this IMediaElem elem)
		{
			return GetTsrId(elem) > 0;
		}

		public static int GetTsrId(this IMediaElem elem)
		{
			// A missing property yields 0, and IsTsrElem treats 0 or below as not a TSR element; a
			// non-numeric value makes Convert.ToInt32 throw.
			var value = elem.DynamicData.GetProperty("IntegrationPosId");
			if (value == null)
			{
				return 0;
			}
			return Convert.ToInt32(value);
		}

		public static void SetStpotId(this IMediaElem elem, int value)
		{
			// The value is written as a string under IntegrationSpotId, a different key from the
			// IntegrationPosId that GetTsrId reads.
			elem.DynamicData.SetProperty("IntegrationSpotId", value.ToString());
		}
	}
}
