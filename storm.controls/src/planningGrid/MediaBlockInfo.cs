/*
 * Immutable records for planning-grid content. MediaBlockInfo holds the display state of one media
 * block: fill type, conflict flag, occupied, booked and free seconds, run time, trailers, scale
 * and filling progress. MediaPlanRow holds a time range with a type string and a fail flag. Every
 * field is readonly and set once in its constructor.
 */
using System;
using System.Collections.Generic;

namespace storm.controls.planningGrid
{
	public sealed class MediaBlockInfo
	{
		public readonly MediaBlockFillType FillType;
		public readonly bool Conflicted;
		public readonly int HighLightPlacementPosition;
		public readonly int OccupiedSeconds;
		public readonly int BookedOccupiedSeconds;
		public readonly int FreeSeconds;
		public readonly int RunTime;
		public readonly BlockOccupationType OccupationType;
		/// <summary>
		/// Private copy of the trailers passed in, so later changes to the caller's sequence do not
		/// reach this block; exposed only through the read-only Trailers property.
		/// </summary>
		private readonly List<TrailerInfo> trailers;
		public readonly int CurrentMediaPlanId;
		public readonly bool HasCurrentMediaPlanSpots;
		public readonly float Scale;
		public readonly bool FillingProgressEnabled;
		public readonly float FillingProgressScale;
		public readonly bool OutOfBroadcastFilter;

		/// <summary>
		/// Parameter names differ from the fields: highLightPosition fills
		/// HighLightPlacementPosition and bookedSeconds fills BookedOccupiedSeconds. trailers must
		/// not be null, because the List constructor throws on null.
		/// </summary>
		public MediaBlockInfo(
			MediaBlockFillType fillType,
			bool conflicted,
			int highLightPosition,
			int occupiedSeconds,
			int bookedSeconds,
			int freeSeconds,
			int runTime,
			BlockOccupationType occupationType,
			IEnumerable<TrailerInfo> trailers,
			int currentMediaPlanId,
			bool hasCurrentMediaPlanSpots,
			float scale,
			bool fillingProgressEnabled,
			float fillingProgressScale,
			bool outOfBroadcastFilter)
		{
			FillType = fillType;
			Conflicted = conflicted;
			HighLightPlacementPosition = highLightPosition;
			OccupiedSeconds = occupiedSeconds;
			BookedOccupiedSeconds = bookedSeconds;
			FreeSeconds = freeSeconds;
			RunTime = runTime;
			OccupationType = occupationType;
			this.trailers = new List<TrailerInfo>(trailers);
			CurrentMediaPlanId = currentMediaPlanId;
			HasCurrentMediaPlanSpots = hasCurrentMediaPlanSpots;
			Scale = scale;
			FillingProgressEnabled = fillingProgressEnabled;
			FillingProgressScale = fillingProgressScale;
			OutOfBroadcastFilter = outOfBroadcastFilter;
		}

		/// <summary>
		/// Returns a read-only wrapper over the private list, so callers can read trailers but
		/// cannot add or remove them.
		/// </summary>
		public System.Collections.Generic.IList<TrailerInfo> Trailers {
			get { return trailers.AsReadOnly(); }
		}
	}

	public sealed class MediaPlanRow {
		public readonly System.TimeSpan From;
		public readonly System.TimeSpan To;
		public readonly string Type;
		public readonly bool FailCell;

		public MediaPlanRow(System.TimeSpan from, System.TimeSpan to,
			string type, bool fail_cell)
		{
			From = from;
			To = to;
			Type = type;
			FailCell = fail_cell;
		}
	}
}
