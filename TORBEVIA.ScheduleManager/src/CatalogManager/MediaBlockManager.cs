/*
 * Keeps an in-memory index of media blocks, with one thread-safe list per day, and serves lookups,
 * inserts, replacements and removals against it. A day must be registered with AddDay before
 * blocks can be added to it. Each block is filed under the date part of its StartTime. Range
 * queries scan each day in the span and keep the blocks that intersect it. Replacing a block
 * carries its recorded air times over, and ApplyAirTimeItems adds air times reported elsewhere
 * onto matching schedule items.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Core;
using D3API.Common.Generic;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
	public class MediaBlockManager : IMediaBlockManager
	{
		/// <summary>
		/// Keys are compared exactly, so a key with a time of day never matches the StartTime.Date
		/// lookups in AddBlock, UpdateBlock and RemoveBlock.
		/// </summary>
		private readonly ConcurrentDictionary<DateTime, ThreadSafeList<IMediaBlock>> mediaBlocks = new ConcurrentDictionary<DateTime, ThreadSafeList<IMediaBlock>>();

		public MediaBlockManager()
		{
		}


		private ThreadSafeList<IMediaBlock> TryGetValue(DateTime day)
		{
			ThreadSafeList<IMediaBlock> value;
			if (!mediaBlocks.TryGetValue(day, out value))
			{
				return null;
			}
			return value;
		}

		/// <summary>
		/// Returns null, not an empty sequence, for a day that was never added.
		/// </summary>
		public IEnumerable<IMediaBlock> this[DateTime day]
		{
			get
			{
				if (!DayExists(day))
				{
					return null;
				}
				var enumerable = TryGetValue(day);
				return enumerable;
			}
		}

		/// <summary>
		/// Days run from the day before from.Date to to.Date and only blocks that intersect [from, to] are kept,
		/// so a block from 23:00 to 01:00 is picked up by a range that starts at midnight.
		/// </summary>
		public IEnumerable<IMediaBlock> this[DateTime from, DateTime to]
		{
			get
			{
				var result = new List<IMediaBlock>();
				// The MinValue check keeps AddDays(-1) from throwing ArgumentOutOfRangeException;
				// e.g. from = D 02:00 and to = D 23:00 scans days D-1 and D.
				var firstDay = from.Date > DateTime.MinValue ? from.Date.AddDays(-1) : from.Date;
				foreach (var day in DateEnumerator.EachDay(firstDay, to.Date))
				{
					if (mediaBlocks.ContainsKey(day))
					{
						var tmp = TryGetValue(day);
						if (tmp != null)
						{
							var list = tmp.FindAll(x => x.IsIntersect(from, to));
							result.AddRange(list);
						}
					}
				}
				return result;
			}
		}

		public int DaysCount
		{
			get { return mediaBlocks.Count; }
		}

		/// <summary>
		/// Returns true whether the day was already there, keeping its blocks, or was just added;
		/// false only if another thread added it between the check and TryAdd.
		/// </summary>
		public bool AddDay(DateTime day)
		{
			if (DayExists(day))
			{
				return true;
			}
			return mediaBlocks.TryAdd(day, new ThreadSafeList<IMediaBlock>());
		}

		/// <summary>
		/// Unlike the one-argument overload, an existing day's list is replaced outright by a new
		/// list built from blocks.
		/// </summary>
		public bool AddDay(DateTime day, List<IMediaBlock> blocks)
		{
			if (DayExists(day))
			{
				mediaBlocks[day] = new ThreadSafeList<IMediaBlock>(blocks);
				return true;
			}
			return mediaBlocks.TryAdd(day, new ThreadSafeList<IMediaBlock>(blocks));
		}

		public void AddBlock(IMediaBlock block)
		{
			if (block == null)
			{
				throw new ArgumentNullException();
			}

			var day = block.StartTime.Date;
			// Blocks for unregistered days are dropped silently.
			if (!DayExists(day)) 
				return;
			var list = TryGetValue(day);
			if (list != null)
			{
				list.Add(block);
			}
		}

		public void UpdateBlock(IMediaBlock newBlock, IMediaBlock oldBlock)
		{
			if (newBlock == null || oldBlock == null)
			{
				return;
			}
			var day = oldBlock.StartTime.Date;
			if (!DayExists(day))
			{
				return;
			}
			var list = TryGetValue(day);
			if (list == null)
			{
				return;
			}
			// The old block must still be in its day's list, otherwise nothing changes. The new
			// block takes the old one's position in that day even if its own StartTime falls on
			// another date.
			var index = list.IndexOf(oldBlock);
			if (index < 0)
			{
				return;
			}
			// Runs before the swap so the new block keeps the air times recorded on the old one.
			CopyAirTimeItemsFromBlockToBlock(oldBlock, newBlock);
			list[index] = newBlock;
		}

		public bool RemoveBlock(IMediaBlock block)
		{
			if (block == null)
			{
				return false;
			}
			var day = block.StartTime.Date;
			if (!DayExists(day))
			{
				return false;
			}
			var list = TryGetValue(day);
			if (list != null)
			{
				// Matches by Id, so every entry sharing that Id is removed; true if at least one
				// was.
				return list.RemoveAll(x => x.Id == block.Id) > 0;
			}
			return false;
		}

		public bool RemoveDay(DateTime day)
		{
			ThreadSafeList<IMediaBlock> foo = null;
			return mediaBlocks.TryRemove(day, out foo);
		}

		public IMediaBlock FindBlock(DateTime day, string blockId)
		{
			if (!DayExists(day))
			{
				return null;
			}
			var list = TryGetValue(day);
			if (list == null)
			{
				return null;
			}
			return list.Find(x => x.Id == blockId);
		}

		/// <summary>
		/// Searches every day; if several days hold the same Id, the day found first depends on
		/// dictionary enumeration order.
		/// </summary>
		public IMediaBlock FindBlock(string blockId)
		{
			foreach (var pair in mediaBlocks)
			{
				var list = pair.Value;
				var tmp = list.Find(x => x.Id == blockId);
				if (tmp != null)
					return tmp;
			}
			return null;
		}

		public bool DayExists(DateTime day)
		{
			return mediaBlocks.ContainsKey(day);
		}

		public bool BlockExists(DateTime day, IMediaBlock block)
		{
			var list = TryGetValue(day);
			if (list == null)
			{
				return false;
			}
			return list.Exists(x => x.Id == block.Id);
		}

		public void Sort(DateTime day)
		{
			if (!DayExists(day))
			{
				return;
			}
			var list = TryGetValue(day);
			if (list == null)
			{
				return;
			}
			Sort(list);
		}

		public void SortEachDay()
		{
			foreach (var pair in mediaBlocks)
			{
				Sort(pair.Value);
			}
		}

		private void Sort(ThreadSafeList<IMediaBlock> blocks)
		{
			blocks.Sort(new CompareMediaBlocks());
		}

		public void ApplyAirTimeItems(DateTime day, List<MediaScheduleItemAirTime> airTimeItems)
		{
			if(!DayExists(day))
				return;
			var list = TryGetValue(day);
			if (list == null)
				return;

			foreach (var airTimeItem in airTimeItems)
			{
				var block = list.FirstOrDefault(x => x.Id == airTimeItem.BlockId);
				if (block == null)
					continue;
				// A record names a block by BlockId and an item by its InBlockId; records with no
				// match are skipped.
				var schItem = block.ScheduleItems.Find(x => x.InBlockId == airTimeItem.ElemId);
				if (schItem == null)
					continue;
				var timing = (Timing)schItem.Timing;
				// An air time that is already present is not added again, so applying the same
				// records twice changes nothing.
				var existingItem = timing.FindAirTime(airTimeItem.AirTime.Value);
				if (existingItem != null)
					continue;
				var air = new AirTimeItem
				{
					AirTime = airTimeItem.AirTime.Value,
					Duration = schItem.MediaItem.Marks.Duration,
					FadeOut = schItem.MediaItem.Marks.FadeOut
				};
				schItem.Timing.AddAirTime(air);
			}
		}

		private void CopyAirTimeItemsFromBlockToBlock(IMediaBlock srcBlock, IMediaBlock dstBlock)
		{
			foreach (var item in srcBlock.ScheduleItems)
			{
				// Items are paired by UID; source items with no match in the destination are
				// ignored.
				var dest = dstBlock.ScheduleItems.Find(x => x.UID == item.UID);
				if (dest == null)
					continue;
				dest.Timing.Update((Timing)item.Timing.Clone());
			}
		}

		public void Dispose()
		{
			mediaBlocks.Clear();
		}
	}
}
