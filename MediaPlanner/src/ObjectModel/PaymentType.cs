using System.Drawing;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Named payment category with a display colour; the id is a short, unlike the int ids
    /// elsewhere.
    /// </summary>
    public class PaymentType
    {
        #region Private fields

        private short id;
        private string name;
        private Color color;

        #endregion

        #region Public constructors

        /// <summary>
        /// Leaves id 0, name null and an empty colour.
        /// </summary>
        public PaymentType()
        {
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="id">Id.</param>
        public PaymentType(short id)
        {
            this.id = id;
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="color">Color.</param>
        public PaymentType(string name, Color color)
        {
            this.name = name;
            this.color = color;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets or sets id.
        /// </summary>
        public short Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets color.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        #endregion
    }
}
