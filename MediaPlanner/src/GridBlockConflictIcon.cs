/*
 * Maps a conflict type to its bitmap resource for drawing on grid blocks, with magenta made
 * transparent. Types without a case get null. The private constructor leaves the static GetIcon as
 * the only way to use the class.
 */
using System.Drawing;

using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner
{
	public class GridBlockConflictIcon
	{
		private GridBlockConflictIcon()
		{
		}

		public static Bitmap GetIcon(Conflicts conflict)
		{
			Bitmap toReturn = null;

			switch (conflict)
			{
				case Conflicts.BreakDuplication:
					toReturn = Resources.error_7;
					break;
				case Conflicts.StartingAdvertisingBlocksOutside:
					toReturn = Resources.error_12;
					break;
				case Conflicts.AdjacentCompetition:
					toReturn = Resources.error_1;
					break;
				case Conflicts.IncorrectDensity:
					toReturn = Resources.error_2;
					break;
				case Conflicts.LimitBlockDensity:
					toReturn = Resources.error_3;
					break;
				case Conflicts.RepeatInBreak:
					toReturn = Resources.error_5;
					break;
				case Conflicts.AdjacentTime:
					toReturn = Resources.error_8;
					break;
				case Conflicts.AdjacentRepeat:
					toReturn = Resources.error_9;
					break;
				case Conflicts.AdjacentFrequency:
					toReturn = Resources.error_10;
					break;
				case Conflicts.AdjacentDate:
					toReturn = Resources.error_11;
					break;
				case Conflicts.MaxScheduleDensity:
					toReturn = Resources.error_4;
					break;
				case Conflicts.AdjacentSy:
					toReturn = Resources.error_13;
					break;
				case Conflicts.AdjacentExclusiveCompetition:
					toReturn = Resources.error_6;
					break;
				// Shares error_5 with RepeatInBreak, so these two types look the same on the grid.
				case Conflicts.NotEnogthCommercialPlace:
					toReturn = Resources.error_5;
					break;
				// All three duplicate-related types use the same error_15 image.
				case Conflicts.DisallowDuplicate:
					toReturn = Resources.error_15;
					break;
				case Conflicts.AllowedBlockDuplicateInWeek:
					toReturn = Resources.error_15;
					break;
				case Conflicts.AllowedBlockDuplicate:
					toReturn = Resources.error_15;
					break;
			}

			// Unmapped types fall through the switch with toReturn still null, so the transparency
			// step is skipped and callers receive null.
			if (toReturn != null)
				toReturn.MakeTransparent(Color.Magenta);

			return toReturn;
		}

	}
}
