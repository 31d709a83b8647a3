/*
 * Models a user group whose string id, fixed at construction, decides which of three manager roles
 * it matches, while its display name stays editable.
 */
namespace MediaPlanner.ObjectModel
{
	using System;

	public class UserGroup:BusinessEntity
	{
		private const string SalesManagersGroupId = "saleman";
		private const string ChiefManagersGroupId = "chifman";
		private const string TrafficManagersGroupId = "trafman";

		public UserGroup()
		{
		}

		/// <summary>
		/// Leaves the string id null, so every role check returns false.
		/// </summary>
		public UserGroup(Int32 id)
			:this(id, null)
		{
		}

		public UserGroup(Int32 id, string stringId)
			:base(id)
		{
			this.stringId = stringId;
		}

		readonly string stringId;
		string name;

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public bool IsSaleManagersGroup()
		{
			// String equality here is ordinal and case-sensitive, so an id differing only in case
			// matches no role.
			return this.stringId == SalesManagersGroupId;
		}

		public bool IsChiefManagersGroup()
		{
			return this.stringId == ChiefManagersGroupId;
		}

		public bool IsTrafficManagersGroup()
		{
			return this.stringId == TrafficManagersGroupId;
		}
	}
}
