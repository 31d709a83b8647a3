using System.Collections.Generic;
using Solrovan;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Phonogram (Position) attribute class.
    /// </summary>
    public class PhonogramAttribute
    {
        #region Private fields

        private readonly int id;
        private string name;
        private MediaType attributeType = MediaType.MT_UNDEFINED;
        /// <summary>
        /// The list is fixed for the object's lifetime; callers change its contents through Values.
        /// </summary>
        private readonly List<PhonogramAttributeValue> values = new List<PhonogramAttributeValue>();

        #endregion

        #region Public constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="id">Phonogram attribute identifier.</param>
        public PhonogramAttribute(int id)
        {
            this.id = id;
        }

        #endregion

        #region Public overloads

        /// <summary>
        /// Сравнивает на равенство объекты по операции ==.
        /// </summary>
        /// <param name="a">Объект PhonogramAttribute.</param>
        /// <param name="b">Объект PhonogramAttribute.</param>
        /// <returns>True, если первый аргумент равен второму, в противном случае — false.</returns>
        public static bool operator ==(PhonogramAttribute a, PhonogramAttribute b)
        {
            // Two nulls are equal; a null b gives false through Equals.
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        /// <summary>
        /// Сравнивает на неравенство объекты по операции !=.
        /// </summary>
        /// <param name="a">Объект PhonogramAttribute.</param>
        /// <param name="b">Объект PhonogramAttribute.</param>
        /// <returns>True, если первый аргумент неравен второму, в противном случае — false.</returns>
        public static bool operator !=(PhonogramAttribute a, PhonogramAttribute b)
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
            if (!(obj is PhonogramAttribute))
                return false;

            var value = (PhonogramAttribute)obj;

            // Only the number of values is compared, not the values themselves.
            if (Values.Count != value.Values.Count)
                return false;

            return (Id == value.Id) && (Name == value.Name) && (AttributeType == value.AttributeType);
        }

        /// <summary>
        /// Служит хэш-функцией для определенного типа.
        /// </summary>
        /// <returns>Хеш-код для текущего объекта Object.</returns>
        public override int GetHashCode()
        {
            // Uses the same members as Equals, so attributes that are Equal hash alike; Name may be null.
            return (Name == null ? 0 : Name.GetHashCode()) ^ Id ^ Values.Count ^ AttributeType.GetHashCode();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets phonogram attribute identifier.
        /// </summary>
        public int Id
        {
            get { return id; }
        }

        /// <summary>
        /// Gets or sets phonogram attribute name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets phonogram attribute media type.
        /// </summary>
        public MediaType AttributeType
        {
            get { return attributeType; }
            set { attributeType = value; }
        }

        /// <summary>
        /// Gets phonogram attribute values.
        /// </summary>
        public IList<PhonogramAttributeValue> Values
        {
            get { return values; }
        }

        #endregion
    }
}
