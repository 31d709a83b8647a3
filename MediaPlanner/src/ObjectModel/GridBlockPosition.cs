/*
 * A business entity that places a grid block by day-of-week id, clock id and hour, with the block
 * id passed to the base constructor. All three position values start at 0 and are set through the
 * properties afterwards.
 */
namespace MediaPlanner.ObjectModel
{
    public class GridBlockPosition : BusinessEntity
    {
        #region Properties

        // Идентификатор дня недели.
        private int dayId;

        // Идентификатор часа.
        private int clockId;

        // Час.
        private int hour;

        #endregion

        #region Constructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="id">Идентификатор блока.</param>
        public GridBlockPosition(int id)
            : base(id)
        {
        }

        #endregion

        #region Get/Set

        /// <summary>
        /// Идентификатор часа.
        /// </summary>
        public int ClockId
        {
            get
            {
                return clockId;
            }
            set
            {
                // ClockId is stored as given, with no check that a matching clock exists.
                clockId = value;
            }
        }

        /// <summary>
        /// Идентификатор дня недели.
        /// </summary>
        public int DayId
        {
            get
            {
                return dayId;
            }
            set
            {
                // DayId is stored as given, with no range check against the days of the week.
                dayId = value;
            }
        }

        /// <summary>
        /// Час.
        /// </summary>
        public int Hour
        {
            get
            {
                return hour;
            }
            set
            {
                // Hour is stored as given, with no range check, so values outside 0–23 are kept.
                hour = value;
            }
        }

        #endregion
    }
}
