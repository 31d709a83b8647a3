/*
 * Holds the attributes of one position in a schedule: position and schedule ids, release state and
 * date, a bonus flag, placement, grid sort position and a list of discount ids. New instances
 * start from SetDefaults, while the copy constructor fills its fields through ApplyAttributes
 * instead.
 */
using System;
using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Phonogram release attribute.
    /// </summary>
    public class PositionAttribute : BusinessEntity
    {
        #region Private fields
        private int positionId;
        private int scheduleId;
        private bool? released;
        private DateTime? releaseDate;
        private bool? bonus;
        private TrailerPlacementMethod placement;
        private int sortPosition;
        #endregion

        #region Public constructors

        public PositionAttribute()
        {
            SetDefaults();
        }

        /// <summary>
        /// Id comes from the parameterless base constructor, not from attrs, and sortPosition keeps
        /// the int default 0 because ApplyAttributes does not copy it.
        /// </summary>
        public PositionAttribute(PositionAttribute attrs)
        {
            ApplyAttributes(attrs);
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="id">Phonogram attribute id.</param>
        public PositionAttribute(int id)
            : base(id)
        {
            SetDefaults();
        }
        #endregion

        /// <summary>
        /// Sets default property values.
        /// </summary>
        private void SetDefaults()
        {
            positionId = 0;
            scheduleId = 0;
            released = null;
            releaseDate = null;
            // Bonus starts as false rather than null, so a new attribute reads as not bonus, while
            // Released and ReleaseDate start unknown.
            bonus = false;
            // Unbound is the starting placement; any other value arrives only through the setter
            // or ApplyAttributes.
            placement = TrailerPlacementMethod.Unbound;
            sortPosition = 0;

            // Gives each new instance its own empty list, so DiscountExists can scan it right
            // away.
            DiscountsIdentifiers = new List<int>();
        }

        #region Public accessors
        /// <summary>
        /// Position unique identifier.
        /// </summary>
        public int PositionId
        {
            get { return positionId; }
            set { positionId = value; }
        }

        /// <summary>
        /// Schedule unique identifier.
        /// </summary>
        public int ScheduleId
        {
            get { return scheduleId; }
            set { scheduleId = value; }
        }

        /// <summary>
        /// Is position released.
        /// </summary>
        public bool? Released
        {
            get { return released; }
            set { released = value; }
        }

        /// <summary>
        /// Position release date.
        /// </summary>
        public DateTime? ReleaseDate
        {
            get { return releaseDate; }
            set { releaseDate = value; }
        }

        /// <summary>
        /// Is position bonus.
        /// </summary>
        public bool? Bonus
        {
            get { return bonus; }
            set { bonus = value; }
        }

        /// <summary>
        /// Position placement method.
        /// </summary>
        public TrailerPlacementMethod Placement
        {
            get { return placement; }
            set { placement = value; }
        }

        /// <summary>
        /// Позиция в grid'e.
        /// </summary>
        public int SortPosition
        {
            get { return sortPosition; }
            set { sortPosition = value; }
        }

        public List<int> DiscountsIdentifiers { get; set; }

        /// <summary>
        /// Scans DiscountsIdentifiers in order: for the list [3, 7] and discount_id 7 it returns
        /// true on the second item, and an empty list gives false.
        /// </summary>
        public bool DiscountExists(int discount_id)
        {
            foreach (var id in DiscountsIdentifiers)
            {
                if (id == discount_id)
                    return true;
            }
            return false;
        }
        #endregion
        public void ApplyAttributes(PositionAttribute attrs)
        {
            positionId = attrs.PositionId;
            scheduleId = attrs.ScheduleId;
            released = attrs.Released;
            releaseDate = attrs.ReleaseDate;
            bonus = attrs.Bonus;
            placement = attrs.Placement;
            // Assigns the source's list reference, so both objects share one list and an id added
            // through either shows in the other.
            DiscountsIdentifiers = attrs.DiscountsIdentifiers;
        }
    }
}
