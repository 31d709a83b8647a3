/*
 * Snapshots a spot reference at a grid row and column: it holds a deep copy of the spot that keeps
 * the source Id, plus the reference's Id and Version. The reference's parameter values are copied
 * into a dictionary keyed by parameter ID.
 */
using System;
using System.Collections.Generic;
using MediaPlanner.ObjectModel;

namespace MediaPlanner
{
	public class RecycleSpotData
	{
		public Phonogram Spot;
		public Dictionary<int, PositionAttribute> Parameters; // parameter ID -> parameter value
		public int Column;
		public int Row;
		public int Id;
		public int Version;

		public RecycleSpotData( int row, int column, ReferenceSet<Phonogram>.ReferenceItem spotRef )
		{
			Row = row;
			Column = column;

			Spot = spotRef.Value.DeepClone();
			Spot.Id = spotRef.Value.Id;
			Id = spotRef.Id;
			Version = spotRef.Version;

			Parameters = new Dictionary<int, PositionAttribute>();
			foreach ( int positionAttributeId in spotRef.Parameters )
			{
				Parameters.Add( positionAttributeId, spotRef[ positionAttributeId ] );
			}
		}
	}
}
