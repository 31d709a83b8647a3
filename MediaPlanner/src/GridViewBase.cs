/*
 * Shared state and checks for a media grid view: blocks indexed by column and row, closed days,
 * and two sets of checked attribute ids. Subclasses supply the schedule and override free time,
 * phonogram duration and phonogram lookup, which here return zero or null. The overflow and
 * attribute checks read settings through the mediaGrid back reference, so it has to be assigned
 * before they are called. CanAddSpot and CanChangeSpotAttributes report refusals to the user
 * through the component's alerts. CloneSpot copies a spot together with its per-spot parameters.
 */
using System;
using System.Collections.Generic;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner
{
    /// <summary>
    /// Pair of free and occupied amounts for a block, both zero after construction.
    /// </summary>
    public class BlockDuration
    {
        public int free;
        public int occupation;

        public BlockDuration()
        {
            free = 0;
            occupation = 0;
        }
    }

    public abstract class GridViewBase : IGridView
    {
        #region Fields

        // Version for asynchronous activities
        private int currentVersion;

        // Blocks of the grid by column and row
        protected GridBlock[,] cells;

        // Closed Days
        private List<ClosedDay> closedDays = new List<ClosedDay>();
        /// <summary>
        /// Both dictionaries act as sets: every value is true and only the keys are read, so adding
        /// an id twice keeps a single entry.
        /// </summary>
        private Dictionary<int, bool> checkedAttributesIds = new Dictionary<int, bool>();
        private Dictionary<int, bool> checkedDisallowDuplicateAttributesIds = new Dictionary<int, bool>();

        // Back reference to container
        protected MediaGrid mediaGrid;

        #endregion

        #region Constructor

        protected GridViewBase()
        {
        }

        #endregion

        #region Properties

        public int CurrentVersion
        {
            get
            {
                return currentVersion;
            }
            set
            {
                currentVersion = value;
            }
        }

        public MediaGrid MediaGrid
        {
            get
            {
                return mediaGrid;
            }
        }

        public abstract Schedule Schedule { get; }

        /// <summary>
        /// Any exception, such as an index out of range or cells not yet assigned, is swallowed, so
        /// GetBlock(-1, 0) returns null instead of throwing.
        /// </summary>
        public GridBlock GetBlock(int x, int y)
        {
            try
            {
                return cells[x, y];
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region Check functions

        public List<ClosedDay> ClosedDays
        {
            get
            {
                return closedDays;
            }
            set
            {
                closedDays = value;
            }
        }

        /// <summary>
        /// Returns the dictionary's live key collection, so later additions and clears show up in
        /// it.
        /// </summary>
        public ICollection<int> CheckedAttributesIds
        {
            get
            {
                return checkedAttributesIds.Keys;
            }
        }

        public void AddCheckedAttributesIds(IEnumerable<int> ids)
        {
            foreach (var id in ids)
            {
                checkedAttributesIds[id] = true;
            }
        }

        public void ClearCheckedDisallowDuplicateAttributes()
        {
            checkedDisallowDuplicateAttributesIds.Clear();
        }
        
        public ICollection<int> CheckedDisallowDuplicateAttributesIds
        {
            get
            {
                return checkedDisallowDuplicateAttributesIds.Keys;
            }
        }

        public void AddCheckedDisallowDuplicateAttributesIds(IEnumerable<int> ids)
        {
            foreach (var id in ids)
            {
                checkedDisallowDuplicateAttributesIds[id] = true;
            }
        }

        public void ClearCheckedAttributes()
        {
            checkedAttributesIds.Clear();
        }
        #endregion //Check functions

        /// <summary>
        /// Definition for free/occupation time in the block.
        /// </summary>
        /// <param name="block">Block to get free time.</param>
        /// <param name="excludeTime">Bounds of active spot in the block.</param>
        /// <returns>Free time of the block.</returns>
        protected virtual int GetFreeTime(GridBlock block, int excludeTime = 0)
        {
            // With this default of zero, a subclass that does not override it makes
            // AllowAddToOverflowBlock refuse every block whenever DisallowAddSpotToOverflowBlock
            // is on.
            return 0;
        }

        public virtual int GetPhonogramsDuration(IEnumerable<Phonogram> phonograms, bool checkForTariffication = false)
        {
            return 0;
        }

        public virtual Phonogram GetPhonogram(int number)
        {
            return null;
        }

        #region Block functions

        public virtual bool AllowAddToOverflowBlock(GridBlock block, Phonogram spot, int excludeTime)
        {
            if (block == null)
                return false;

            var settings = MediaGrid.Component.Settings;

            var freeTime = GetFreeTime(block, excludeTime);

            // Zero or negative free time means the block is already full or overflowing.
            if (freeTime <= 0 && settings.DisallowAddSpotToOverflowBlock)
                return false;

            // The setting's Value is an allowed overrun: with free time 10 and Value 5, a spot of
            // duration 20 is refused (15 < 20), while one of 15 is accepted.
            if (settings.NotEmptyBlockOverflowLenghtCheck.Enabled && (freeTime + settings.NotEmptyBlockOverflowLenghtCheck.Value < spot.Duration))
                return false;

            return true;
        }

        public virtual bool CanAddSpot(GridBlock dest, ReferenceSet<Phonogram>.ReferenceItem newPhonogram)
        {
            if (dest == null)
                return false;

            // The fail check runs first, so a failed block on a closed day is refused without an
            // alert.
            if (IsBlockFail(dest))
            {
                // Failed block - no add
                return false;
            }

            if (IsDayClosed(dest))
            {
                mediaGrid.Component.SendAlert(String.Format(Resources.AlertAddingBlockIsClosed));
                return false;
            }

            return true;
        }

        public virtual bool CanChangeSpotAttributes(GridBlock dest, ReferenceSet<Phonogram>.ReferenceItem spot, int schedule_id)
        {
            var settings = MediaGrid.Component.Settings;

            string errorMessage;
            // The block makes the decision; a message returned on success is treated as a warning,
            // so it is shown but the change is still allowed.
            if (!dest.CanChangeSpotAttributes(spot, settings, schedule_id, out errorMessage))
            {
                MediaGrid.Component.SendAlert(errorMessage);
                return false;
            }
            else if (!String.IsNullOrEmpty(errorMessage))
            {
                MediaGrid.Component.SendAlert(errorMessage);
            }

            return true;
        }

        public virtual bool IsBlockFail(GridBlock block)
        {
            if (block == null)
                return false;
            // A negative Id marks a failed block; a null block counts as not failed.
            return block.Id < 0;
        }

        public virtual bool IsDayClosed(GridBlock block)
        {
            if (block == null)
                return false;

            foreach (var day in ClosedDays)
            {
                // Only the date part of the block's time is used; DateTime equality compares
                // ticks, so a ClosedDay.Day that carries a time of day never matches.
                if (day.Day == block.DateTime.Date)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        public ReferenceSet<Phonogram>.ReferenceItem CloneSpot(ReferenceSet<Phonogram>.ReferenceItem spot)
        {
            // The phonogram is deep-cloned, block id, time and number are passed through, and
            // Version is set afterwards because the constructor does not take it.
            var clone = new ReferenceSet<Phonogram>.ReferenceItem(spot.Value.DeepClone(), spot.BlockId, spot.BlockTime, spot.Number);
            clone.Version = spot.Version;
            // Add spot parameters

            foreach (var attr_id in spot.Parameters)
            {
                // Each parameter id gets a new PositionAttribute built from the original spot's
                // attribute for that id, rather than sharing the original's object.
                clone.AddParam(attr_id, new PositionAttribute(spot[attr_id]));
            }

            return clone;
        }
    }
}
