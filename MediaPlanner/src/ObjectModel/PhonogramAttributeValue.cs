using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Значение атрибута фонограммы
    /// </summary>
    public class PhonogramAttributeValue
    {
        /// <summary>
        /// Color, which we treat as default.
        /// </summary>
        public const int DEFAULT_COLOR = 16777215; // White

        #region Private fields

        /// <summary>
        /// Identity and owning attribute are set once in the constructor; text and colour stay
        /// mutable.
        /// </summary>
        private readonly int id;
        private readonly PhonogramAttribute attribute;
        private string text;
        private int color;

        #endregion

        #region Public constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="id">Phonogram attribute value identifier.</param>
        /// <param name="attribute">Phonogram attribute.</param>
        public PhonogramAttributeValue(int id, PhonogramAttribute attribute)
        {
            this.id = id;
            this.attribute = attribute;
        }

        #endregion

        #region Public overloads

        /// <summary>
        /// Сравнивает на равенство объекты по операции ==.
        /// </summary>
        /// <param name="a">Объект PhonogramAttributeValue.</param>
        /// <param name="b">Объект PhonogramAttributeValue.</param>
        /// <returns>True, если первый аргумент равен второму, в противном случае — false.</returns>
        public static bool operator ==(PhonogramAttributeValue a, PhonogramAttributeValue b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);

            return a.Equals(b);
        }

        /// <summary>
        /// Сравнивает на неравенство объекты по операции !=.
        /// </summary>
        /// <param name="a">Объект PhonogramAttributeValue.</param>
        /// <param name="b">Объект PhonogramAttributeValue.</param>
        /// <returns>True, если первый аргумент неравен второму, в противном случае — false.</returns>
        public static bool operator !=(PhonogramAttributeValue a, PhonogramAttributeValue b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Определяет является ли указанный объект эквивалентным текущему.
        /// </summary>
        /// <param name="obj">Объект, с которым производится сравнение.</param>
        /// <returns>True, если указанный объект равен текущему, в противном случае — false.</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is PhonogramAttributeValue))
                return false;

            var value = (PhonogramAttributeValue)obj;

            // Attribute is compared with PhonogramAttribute's ==, which throws when this value's
            // attribute is null.
            return (Id == value.Id) && (Text == value.Text) && (Attribute == value.Attribute) && (Color == value.Color);
        }

        /// <summary>
        /// Служит хэш-функцией для определенного типа.
        /// </summary>
        /// <returns>Хеш-код для текущего объекта Object.</returns>
        public override int GetHashCode()
        {
            // Text and Attribute must be non-null here or this throws.
            return Text.GetHashCode() ^ Id ^ Attribute.GetHashCode() ^ Color;
        }

        #endregion

        #region Public propertes

        /// <summary>
        /// Gets phonogram attribute value value.
        /// </summary>
        public int Id
        {
            get { return id; }
        }

        /// <summary>
        /// Gets phonogram attribute value phonogram attribute.
        /// </summary>
        public PhonogramAttribute Attribute
        {
            get { return attribute; }
        }

        /// <summary>
        /// Gets and sets phonogram attribute value.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets and sets phonogram attribute value color.
        /// </summary>
        public int Color
        {
            get { return color; }
            set { color = value; }
        }
        #endregion
    }
}
