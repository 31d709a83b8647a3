/*
 * Holds one detected conflict: a key, a conflict type, an optional description, and a set of
 * related keys. The keyed constructors always start that set with the given key. Callers add more
 * keys with AddToGroup, and lookups elsewhere match a key against either Key or this group.
 */
using System;
using System.Linq;
using MediaPlanner.ObjectModel;
using Wintellect.PowerCollections;

namespace MediaPlanner
{
	public class ConflictBlock
	{
		private int key;
		private Conflicts type;
		private String fullDescription = String.Empty;
		/// <summary>
		/// A Set, so adding a key already present leaves GroupConflictsCount unchanged.
		/// </summary>
		private Set<int> groupConflictSpots = new Set<int>();

		public ConflictBlock()
		{
		}

		public ConflictBlock(int key, Conflicts type)
		{
			this.key = key;
			this.type = type;
			AddToGroup(key);
		}

		public ConflictBlock(int key, Conflicts type, String description)
		{
			this.key = key;
			this.type = type;
			this.fullDescription = description;
			AddToGroup(key);
		}

		public void AddToGroup(int key)
		{
			groupConflictSpots.Add(key);
		}

		#region Properties

		public int Key
		{
			get { return key; }
			set { key = value; }
		}

		public Conflicts ConflictType
		{
			get { return type; }
			set { type = value; }
		}

		public int GroupConflictsCount
		{
			get { return groupConflictSpots.Count; }
		}

		public bool ContainsInGroup(int key)
		{
			return groupConflictSpots.Contains(key);
		}

		public String FullDescription
		{
			get
			{
				if (!String.IsNullOrEmpty(fullDescription))
				{
					return fullDescription;
				}
				// A null or empty description falls back to the standard text for the type.
				return MediaPlannerUtils.ConflictToString(type);
			}
			set { fullDescription = value; }
		}

		#endregion
	}
}
