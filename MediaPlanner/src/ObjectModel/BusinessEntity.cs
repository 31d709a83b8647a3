using System;
using NetHelpers;

namespace MediaPlanner.ObjectModel
{
	/// <summary>
	/// A negative id marks an entity that has not been stored yet; the default constructor uses -1.
	/// </summary>
	[Serializable]
	public abstract class BusinessEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BusinessEntity"/> class.
		/// </summary>
		public BusinessEntity()
			: this(-1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BusinessEntity"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		public BusinessEntity(int id)
		{
			this.id = id;
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		public int Id
		{
			get {return this.id;}
			set {this.id = value;}
		}

        public bool IsNew()
        {
            return id < 0;
        }

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		/// <exception cref="T:System.NullReferenceException">
		/// The <paramref name="obj"/> parameter is null.
		/// </exception>
		public override bool Equals(object obj)
		{
			// A null obj reaches GetType and throws NullReferenceException, as the documentation
			// above states.
			if (object.ReferenceEquals(this, obj))
				return true;
            if (this.GetType() == obj.GetType())
            {
                BusinessEntity entity = (BusinessEntity)obj;
                return this == entity;
            }
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// A new entity hashes by reference, because all new entities share the id -1. Once a
			// real id is assigned the hash changes, so an entity must not sit in a hash set or
			// dictionary while it is being saved.
			if (id == -1) //there is quite unlikely that there will be more new entities than int32.MaxValue
				return base.GetHashCode();
			return this.GetType().GetHashCode() ^ this.Id;
		}

		public static bool operator ==(BusinessEntity entity1, BusinessEntity entity2)
		{
			if ((object)entity1 != null && (object)entity2 != null)
			{
				// Unsaved entities are equal only to themselves. Saved entities are equal when
				// their ids match, even across types when called through this operator.
				if (entity1.IsNew() && entity2.IsNew())
					return object.ReferenceEquals(entity1, entity2);
				return entity1.id == entity2.id;
			}
			if ((object)entity1 == null && (object)entity2 == null)
				return true;
			return false;
		}
		public static bool operator !=(BusinessEntity entity1, BusinessEntity entity2)
		{
			return !(entity1 == entity2);
		}

		private int id;
	}
}
