using System;
namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Links one block of the grid to one plan with its spots and user, used for printing.
    /// </summary>
    public class MediaPlanBlock
    {
        private DateTime date;
        private bool first;
        /// <summary>
        /// Блок
        /// </summary>
        private GridBlock gridBlock;
        private MediaPlan mediaPlan;
        /// <summary>
        /// Фонограммы в блоке
        /// </summary>
        private readonly ReferenceSet<Phonogram> phonograms;
        /// <summary>
        /// Пользователь
        /// </summary>
        private User user;
        private Int32 positionId;

        public MediaPlanBlock()
        {
            // The spot set is created once and has no setter, so callers always share this
            // instance.
            this.phonograms = new ReferenceSet<Phonogram>();
        }

        /// <summary>
        /// Дата
        /// </summary>
        public DateTime Date
        {
            get { return this.date; }
            set { this.date = value; }
        }

        /// <summary>
        /// Использован при печати для первого элемента в сетке вещания первой страницы
        /// </summary>
        public bool First
        {
            get { return this.first; }
            set { this.first = value; }
        }

        /// <summary>
        /// Блок
        /// </summary>
        public GridBlock GridBlock
        {
            get { return this.gridBlock; }
            set { this.gridBlock = value; }
        }

        /// <summary>
        /// Заявка (медиаплан)
        /// </summary>
        public MediaPlan MediaPlan
        {
            get { return this.mediaPlan; }
            set { this.mediaPlan = value; }
        }
        /// <summary>
        /// ID позиции на блоке (для печати Черновика/фин документов 2)
        /// </summary>
        public Int32 PositionId
        {
            get
            {
                return this.positionId;
            }
            set
            {
                this.positionId = value;
            }
        }

        /// <summary>
        /// Фонограммы в блоке
        /// </summary>
        public ReferenceSet<Phonogram> Phonograms
        {
            get
            {
                return phonograms;
            }
        }

        /// <summary>
        /// Пользователь
        /// </summary>
        public User User
        {
            get { return user; }
            set { user = value; }
        }
    }
}
