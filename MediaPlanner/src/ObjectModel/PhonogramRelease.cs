using System;


namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Класс, предназначенный для предоставления информации из фонограммы дата-аксессу.
    /// </summary>
    /// <remarks>
    /// Перед использованием обязятельно закройте соответствующую фонограмму!
    /// </remarks>
    public class PhonogramRelease
    {
        #region Private fields
        private readonly Phonogram phonogram;
        private bool bonus;
        private bool? released;
        private DateTime? releasedDate;
        private int version;
        private TrailerPlacementMethod placementMethod;
        private int referenceItemNumber;
        private int ordinalNumber;
        private string planIdentifier = string.Empty;
        private string activity;
        private string vocal;
        private bool isOrderAlpha;
        #endregion

        #region Public constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="phonogram">Phonogram.</param>
        /// <param name="bonus">Bonus.</param>
        /// <remarks>Маркировка в эфир должна быть выполнена до создания объекта.</remarks>
        public PhonogramRelease(Phonogram phonogram, bool bonus, bool alpha)
        {
            this.phonogram = phonogram;
            this.bonus = bonus;
            isOrderAlpha = alpha;
            // -1 means no override, so PlanNumber falls back to the phonogram's own number.
            actualPlanNumber = -1;
            SortPosition = 0;
        }
        #endregion

        #region Public accessors

        /// <summary>
        /// Gets phonogram to work with.
        /// </summary>
        public Phonogram Phonogram
        {
            get { return phonogram; }
        }

        /// <summary>
        /// Gets or sets bonus state.
        /// </summary>
        public bool Bonus
        {
            get { return bonus; }
            set { bonus = value; }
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
        /// Gets or sets release date.
        /// </summary>
        public DateTime? ReleasedDate
        {
            get { return releasedDate; }
            set { releasedDate = value; }
        }

        private short actualPlanNumber;
        /// <summary>
        /// Gets plan number.
        /// </summary>
        public short PlanNumber
        {
            get
            {
                // Setting PlanNumber to -1 brings back the phonogram's number.
                return actualPlanNumber == -1
                           ? phonogram.PlanNumber
                           : actualPlanNumber;
            }
            set { actualPlanNumber = value; }
        }

        /// <summary>
        /// Gets phonogram description, full name, text.
        /// </summary>
        public string Text
        {
            get { return Phonogram.Text; }
        }

        /// <summary>
        /// Gets phonogram id number, i.e. mediaplan_name (phonogram_number).
        /// </summary>
        public string Id
        {
            get { return phonogram.ID_Number; }
        }

        /// <summary>
        /// Gets phonogram mediaplan.
        /// </summary>
        public MediaPlan MediaPlan
        {
            get { return phonogram.MediaPlan; }
        }

        /// <summary>
        /// Gets phonogram Duration.
        /// </summary>
        public int Duration
        {
            get { return phonogram.Duration; }
        }

        /// <summary>
        /// Gets phonogram type.
        /// </summary>
        public SpotShowType Type
        {
            get { return phonogram.Type; }
        }

        /// <summary>
        /// Gets the list of phonogram which depend on the specified phonogram.
        /// </summary>
        public ReferenceSet<IPhonogramItem> InnerPhonograms
        {
            get { return Phonogram.InnerPhonograms; }
        }

        /// <summary>
        /// Gets Phonogram MediaPlanName
        /// </summary>
        public string MediaPlanName
        {
            get { return phonogram.MediaPlanName; }
        }

        /// <summary>
        /// Gets Phonogram mediaplan status.
        /// </summary>
        public string MediaPlanStatus
        {
            get { return phonogram.MediaPlanStatus; }
        }

        /// <summary>
        /// Gets released status in string.
        /// </summary>
        public string ReleasedText
        {
            get
            {
                if (!released.HasValue)
                    return "";
                // Three states: empty when unknown, "x" when not released, "+" when released.
                return !released.Value ? "x" : "+";
            }
        }

        /// <summary>
        /// Gets is bonus status in string.
        /// </summary>
        public string BonusText
        {
            get { return Bonus ? "+" : ""; }
        }

        /// <summary>
        /// Gets or sets phonogram version number.
        /// </summary>
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Gets or sets phonogram placement method.
        /// </summary>
        public TrailerPlacementMethod PlacementMethod
        {
            get { return placementMethod; }
            set { placementMethod = value; }
        }

        /// <summary>
        /// Gets placement text.
        /// </summary>
        public string Placement
        {
            get
            {
                // ClockBound and any value not listed both give an empty string.
                switch (PlacementMethod)
                {
                    case TrailerPlacementMethod.ClockBound:
                        return "";
                    case TrailerPlacementMethod.Unbound:
                        return "*";
                    case TrailerPlacementMethod.FirstInBlock:
                        return "1";
                    case TrailerPlacementMethod.SecondInBlock:
                        return "2";
                    case TrailerPlacementMethod.ThirdInBlock:
                        return "3";
                    case TrailerPlacementMethod.LastInBlock:
                        return "->";
                }
                return "";
            }
        }

        /// <summary>
        /// Gets or sets reference item's number.
        /// </summary>
        public int ReferenceItemNumber
        {
            get { return referenceItemNumber; }
            set { referenceItemNumber = value; }
        }

        /// <summary>
        /// Gets or sets position ordinal number in the grid.
        /// </summary>
        public int OrdinalNumber
        {
            get { return ordinalNumber; }
            set { ordinalNumber = value; }
        }

        /// <summary>
        /// Позиция в grid'e.
        /// </summary>
        public int SortPosition { get; set; }

        /// <summary>
        /// Получает или устанавливает идетификатор выхода.
        /// </summary>
        public string PlanIdentifier
        {
            get
            {
                // An explicit identifier wins; a null or empty one falls back to the number or
                // letter derived from PlanNumber.
                if (string.IsNullOrEmpty(planIdentifier))
                {
                    // PlanNumber is 1-based, so plan 1 maps to index 0 of the alphabet.
                    return isOrderAlpha ? storm.controls.planningGrid.Alphabet.GetAlpha(PlanNumber - 1) : PlanNumber.ToString();
                }
                return planIdentifier;
            }
            set { planIdentifier = value; }
        }

        /// <summary>
        /// Gets or sets activity text.
        /// </summary>
        public string Activity
        {
            get { return activity; }
            set { activity = value; }
        }

        /// <summary>
        /// Gets or sets vocal text.
        /// </summary>
        public string Vocal
        {
            get { return vocal; }
            set { vocal = value; }
        }

        /// <summary>
        /// Gets the media plan payment name.
        /// </summary>
        public string PaymentTypeName
        {
            get
            {
                // A position without a plan or a payment type shows an empty name.
                if (MediaPlan == null || MediaPlan.Payment == null)
                    return string.Empty;
                return MediaPlan.Payment.Name;
            }
        }
        #endregion
    }
}
