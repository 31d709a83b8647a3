/*
 * Keeps a set of grid block types and two hide-empty flags, and raises FiltersChanged when any of
 * them actually changes. Each change goes through the inner PowerCollections Set, which holds one
 * copy of each type. Clear is the exception and notifies even when the set was already empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MediaPlanner.ObjectModel;
using Wintellect.PowerCollections;

namespace MediaPlanner
{
	public class MediaGridFilterSet : ICollection<GridBlockType>
	{
		public event EventHandler FiltersChanged;

		public void Add( GridBlockType item )
		{
			// For this Set type, Add returns false when the item was new. So the event below fires
			// only on a real addition.
			bool changed = filters.Add( item );
			if ( !changed )
			{
				if ( FiltersChanged != null )
				{
					FiltersChanged( this, EventArgs.Empty );
				}
			}
		}

		public void AddRange( IEnumerable<GridBlockType> items )
		{
			// Comparing counts gives one event per batch, and only when something new went in;
			// adding {A, B} to {A} goes from 1 to 2 and notifies once.
			int prevCount = filters.Count;
			filters.AddMany( items );

			if ( prevCount != filters.Count && FiltersChanged != null )
			{
				FiltersChanged( this, EventArgs.Empty );
			}
		}

		public void Clear()
		{
			filters.Clear();

			if ( FiltersChanged != null )
			{
				FiltersChanged( this, EventArgs.Empty );
			}
		}

		public bool Contains( GridBlockType item )
		{
			return filters.Contains( item );
		}

		public void CopyTo( GridBlockType[] array, int arrayIndex )
		{
			filters.CopyTo( array, arrayIndex );
		}

		public int Count
		{
			get { return filters.Count; }
		}

		bool ICollection<GridBlockType>.IsReadOnly
		{
			get { return false; }
		}

		public bool Remove( GridBlockType item )
		{
			bool changed = filters.Remove( item );

			if ( changed && FiltersChanged != null )
			{
				FiltersChanged( this, EventArgs.Empty );
			}

			return changed;
		}

		public IEnumerator<GridBlockType> GetEnumerator()
		{
			return filters.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return filters.GetEnumerator();
		}

		public bool HideEmptyRows
		{
			get { return hideEmptyRows; }
			set
			{
				if ( hideEmptyRows != value )
				{
					hideEmptyRows = value;
					if ( FiltersChanged != null )
					{
						FiltersChanged( this, EventArgs.Empty );
					}
				}
			}
		}

		public bool HideEmptyColumns
		{
			get { return hideEmptyColumns; }
			set
			{
				if ( hideEmptyColumns != value )
				{
					hideEmptyColumns = value;
					if ( FiltersChanged != null )
					{
						FiltersChanged( this, EventArgs.Empty );
					}
				}
			}
		}

		public bool this[ GridBlockType blockType ]
		{
			get
			{
				return filters.Contains( blockType );
			}
			set
			{
				// True adds and false removes, so each follows the event rules of Add and Remove.
				if ( value )
				{
					Add( blockType );
				}
				else
				{
					Remove( blockType );
				}
			}
		}

		public MediaGridFilterSet()
		{
		}

		private Set<GridBlockType> filters = new Set<GridBlockType>();
		private Color defaultCellColor = Color.Empty;
		private bool hideEmptyRows;
		private bool hideEmptyColumns;
	}
}
