/*
 * A business entity for a clock: it adds only a stored name to the identifier passed to the base
 * constructor.
 */
namespace MediaPlanner.ObjectModel
{
    public class Clock : BusinessEntity
    {
        #region Properties

        // Имя.
        private string name;

        #endregion

        #region Constructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        public Clock(int id) : base(id)
        {

        }

        #endregion

        #region Get / Set

        /// <summary>
        /// Имя.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                // The name is stored as given, with no check, so a null or empty value is kept.
                name = value;
            }
        }

        #endregion
    }
}
