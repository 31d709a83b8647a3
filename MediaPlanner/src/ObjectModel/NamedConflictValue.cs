namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Класс показывающий название конфликта, в зависимости от сгруппированности.
    /// </summary>
    public class NamedConflictValue : ConflictValue
    {
        #region Constructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        public NamedConflictValue() : base()
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="conflict">Конфликт.</param>
        public NamedConflictValue(Conflicts conflict)
            : base(conflict)
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="conflict">Конфликт.</param>
        /// <param name="check">Флаг отслеживания настройки настроек.</param>
        public NamedConflictValue(Conflicts conflict, bool check)
            : base(conflict, check)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name is computed from Conflict on every read, so it always follows the current
        /// conflict value.
        /// </summary>
        public override string Name
        {
            get { return MediaPlannerUtils.ConflictToString(Conflict); }
        }

        #endregion
    }
}
