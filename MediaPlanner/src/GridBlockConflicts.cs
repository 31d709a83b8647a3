/*
 * Collects the conflicts of one grid block. CheckConflicts clears the list and gathers the block's
 * spots, settings, free duration and placement counts. It passes them to
 * SpotConflicts.GetConflicts and keeps only conflict types checked in the chosen settings list.
 * AddConflict drops duplicates by key and type, and the ConflictExists and Get methods query the
 * result by key, group membership or type.
 */
using System.Collections.Generic;

using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Utilities;
using Wintellect.PowerCollections;
using D3API.Common.Generic;
using storm.controls;

using MediaPlanner.Forms;
namespace MediaPlanner
{
	public class GridBlockConflicts
	{
		private GridBlock gridBlock;
		/// <summary>
		/// Rebuilt from empty on every CheckConflicts call.
		/// </summary>
		private ThreadSafeList<ConflictBlock> conflicts = new ThreadSafeList<ConflictBlock>();

		public GridBlockConflicts(GridBlock block)
		{
			gridBlock = block;
		}

		public GridBlock GridBlock
		{
			get { return gridBlock; }
		}

		/// <summary>
		/// Adds without a visibility filter, so any conflict type is kept unless one with the same
		/// key and type is already stored.
		/// </summary>
		public void AttachConflict(ConflictBlock conflict)
		{
			AddConflict(conflict);
		}

		/// <summary>
		/// Добавляет конфликт в коллекцию конфликтов.
		/// </summary>
		private void AddConflict(ConflictBlock conflict, ImmutableList<ConflictValue> possibleConflicts = null)
		{
			if (possibleConflicts != null && !IsConflictVisible(possibleConflicts, conflict.ConflictType))
				return;

			// A conflict with the same Key and ConflictType as a stored one is skipped; group
			// members are not compared.
			if(conflicts.Exists(item => 
			{ 
				if((possibleConflicts == null) || (IsConflictVisible(possibleConflicts, item.ConflictType)))
					if(item.Key == conflict.Key)
						return item.ConflictType == conflict.ConflictType; 
				return false;
			}))
				return;

			conflicts.Add(conflict);
		}

		public bool ConflictExists()
		{
			return conflicts.Count > 0;
		}

		public bool ConflictExists(int conflictKey)
		{
			// Matches either the main key or any key added to a conflict's group.
			return conflicts.Exists(item => { return (item.Key == conflictKey) || (item.ContainsInGroup(conflictKey)); });
		}

		public bool ConflictExists(Conflicts type)
		{
			return conflicts.Exists(item => { return item.ConflictType == type; });
		}

		public bool ConflictExists(int conflictKey, Conflicts type)
		{
			return conflicts.Exists(item => { return ((item.Key == conflictKey) || (item.ContainsInGroup(conflictKey))) && (item.ConflictType == type); });
		}

		public List<ConflictBlock> GetConflictsList()
		{
			List<ConflictBlock> toReturn = new List<ConflictBlock>();
			foreach (ConflictBlock b in conflicts)
				toReturn.Add(b);

			return toReturn;
		}

		public int GetConflictsCount()
		{
			return conflicts.Count;
		}

		public List<ConflictBlock> GetConflictsListByKey(int conflictKey)
		{
			return conflicts.FindAll(conflictBlock => { return (conflictBlock.Key == conflictKey) || (conflictBlock.ContainsInGroup(conflictKey)); });
		}

		public List<ConflictBlock> GetCommonConflictsList()
		{
			// Keeps conflicts whose key is negative and whose group holds only that key, such as
			// the -11 entry created for a block with a negative Id.
			return conflicts.FindAll(conflictBlock => { return (conflictBlock.Key < 0) && (conflictBlock.GroupConflictsCount == 1) && (conflictBlock.ContainsInGroup(conflictBlock.Key)); });
		}
       
		public void CheckConflicts(IAdvertisingScheduleEditor schedule_editor, bool do_closed_day)
		{
			conflicts.Clear();
			AdvertisingGridView plugin = schedule_editor.GetAdvertisingGridView();

			if (plugin == null)
				return;

			if (gridBlock == null)
				return;

			// A block with a negative Id gets the single NotEnogthCommercialPlace conflict, added
			// without the visibility filter, and no other checks run.
			if (gridBlock.Id < 0)
			{
                AddConflict(new ConflictBlock(-11, Conflicts.NotEnogthCommercialPlace));
				return;
			}

			MediaPlannerComponentSettings settings = schedule_editor.GetMediaPlannerControl().Settings;
			List<Phonogram> spots = new List<Phonogram>(gridBlock.Phonograms.Items);
			int frequency = (int)schedule_editor.GetMediaPlannerControl().CallbackTable.GetDefaultFrequency();
			BlockDuration gridBlockDuration = plugin.GetPhonogramsDuration(gridBlock);
			Dictionary<TrailerPlacementMethod, int> posDict = GetPositionDict(schedule_editor.GetCurrentSchedule(), gridBlock);
			bool allowedBlockExist = ContainsVoiceRepeatConflict(spots);

			// Closed-day checks filter through ClosedDayPossibleConflicts and other checks through
			// VisibleConflicts; the free duration is passed multiplied by 1000.
			SpotConflicts.GetConflicts(gridBlock, spots, settings, frequency, gridBlockDuration.free * 1000, posDict, spots, allowedBlockExist, do_closed_day, plugin.CheckedAttributesIds, plugin.CheckedDisallowDuplicateAttributesIds, spots, false).ForEach(x => AddConflict(x, do_closed_day ? settings.ClosedDayPossibleConflicts : settings.VisibleConflicts));
		}

        private Dictionary<TrailerPlacementMethod, int> GetPositionDict(Schedule schedule, GridBlock block)
        {
            Dictionary<TrailerPlacementMethod, int> toReturn = new Dictionary<TrailerPlacementMethod, int>();

            if (schedule == null)
                return toReturn;

            foreach (var spot in block.Phonograms)
            {
                // Spots with no position attribute for this schedule are not counted. For example,
                // two spots with the same placement plus one without an attribute yield one entry
                // with count 2.
                PositionAttribute currentAttribute = spot[schedule.Id];

                if (currentAttribute == null)
                    continue;

                if (!toReturn.ContainsKey(currentAttribute.Placement))
                    toReturn.Add(currentAttribute.Placement, 0);

                ++toReturn[currentAttribute.Placement];
            }

            return toReturn;
        }

		private bool ContainsVoiceRepeatConflict(List<Phonogram> checkedSpots)
		{
			foreach (Phonogram ph in checkedSpots)
			{
				// Counts the other spots with the same Cast, so the result is true only when some
				// Cast appears on at least three spots. For example, casts A, A, B give false and
				// A, A, A give true.
				List<Phonogram> dup_in_list = checkedSpots.FindAll(spot => { return (ph != spot) && (ph.Cast == spot.Cast); });
				if (dup_in_list != null && dup_in_list.Count > 1)
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsConflictVisible(ImmutableList<ConflictValue> visibleConflicts, Conflicts compareConflict)
		{
			// The first entry for the type decides; a type absent from the list counts as hidden.
			foreach (ConflictValue cv in visibleConflicts)
			{
				if (cv.Conflict == compareConflict)
					return cv.Checked;
			}
			return false;
		}
	}
}
