using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Represent phonogram containment in mediaplan blocks.
    /// </summary>
    /// <remarks>
    /// Number of PhonogramPosition objects corresponds to the count of
    /// MediaPlanBlocks with the same mediaplan, phonogram and release date.
    /// </remarks>
    public class Position : BusinessEntity
    {
        #region Private fields

        private GridBlock gridBlock;
        private GridBlockPosition gridBlockPosition;
        private MediaPlan mediaPlan;
        private User user;
        private DateTime date;
        private int blockNumber;
        private int planNumber;
        private bool first;
        /// <summary>
        /// Null means the release state is not yet known, separate from false.
        /// </summary>
        private bool? released;
        private DateTime? releaseDate;
        private int version;
        #endregion

        #region Public accessors

        /// <summary>
        /// Gets or sets grid block of the position.
        /// </summary>
        public GridBlock GridBlock
        {
            get { return gridBlock; }
            set { gridBlock = value; }
        }

        public GridBlockPosition GridBlockPosition
        {
            get { return gridBlockPosition; }
            set { gridBlockPosition = value; }
        }

        /// <summary>
        /// Gets or sets the release date.
        /// </summary>
        public DateTime? ReleaseDate
        {
            get { return releaseDate; }
            set { releaseDate = value; }
        }

        /// <summary>
        /// Gets or sets released state.
        /// </summary>
        public bool? Released
        {
            get { return released; }
            set { released = value; }
        }

        /// <summary>
        /// Gets or sets "first" position state.
        /// </summary>
        public bool First
        {
            get { return first; }
            set { first = value; }
        }

        /// <summary>
        /// Gets or sets phonogram plan number.
        /// </summary>
        public int PlanNumber
        {
            get { return planNumber; }
            set { planNumber = value; }
        }

        /// <summary>
        /// Gets or sets mediaplan block number the phonogram is in.
        /// </summary>
        public int BlockNumber
        {
            get { return blockNumber; }
            set { blockNumber = value; }
        }

        /// <summary>
        /// Gets or sets date of the phonogram in.
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Gets or sets the user of the release.
        /// </summary>
        public User User
        {
            get { return user; }
            set { user = value; }
        }

        /// <summary>
        /// Gets or sets mediaplan of the release.
        /// </summary>
        public MediaPlan MediaPlan
        {
            get { return mediaPlan; }
            set { mediaPlan = value; }
        }

        /// <summary>
        /// Gets or sets position version.
        /// </summary>
        /// <remarks>Version is used for optimistic concurrency checking.</remarks>
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Auto-property with no backing field, default value unless set.
        /// </summary>
        public GridBlockType BlockType { get; set; }
        
        #endregion
        #region Public constructors
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <remarks>Sets id to -1.</remarks>
        public Position()
        {

        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="id">Position id.</param>
        public Position(int id)
            : base(id)
        {

        }
        #endregion
    }
}
