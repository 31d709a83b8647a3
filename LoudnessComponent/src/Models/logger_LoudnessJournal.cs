/*
 * Journal entry entity that keeps its foreign key SchStreamId, its logger_Streams reference and
 * that stream's journal collection consistent with one another. Assigning a stream moves the entry
 * between stream collections and copies the stream's Id into SchStreamId. Assigning a different
 * SchStreamId detaches a stream whose Id no longer matches.
 */
using System;
using System.Collections.Generic;

namespace LoudnessComponent.Models
{
	public class logger_LoudnessJournal
	{
		public virtual int Id { get; set; }
		public virtual int SchStreamId
		{
			get { return _schStreamId; }
			set
			{
				// Detaching the mismatching stream runs the fixup, which removes this entry from
				// that stream's collection; the new id is stored afterwards.
				if (_schStreamId != value)
				{
					if (this.logger_Streams != null && this.logger_Streams.Id != value)
					{
						this.logger_Streams = null;
					}
					_schStreamId = value;
				}
			}
		}

		public virtual Nullable<double> LufsBefore { get; set; }
		public virtual Nullable<double> LufsAfter { get; set; }
		public virtual Nullable<double> LufsBlock { get; set; }
		public virtual Nullable<int> IsManualTime { get; set; }
		public virtual Nullable<int> ControlResult { get; set; }
		public virtual Nullable<System.DateTime> ModifyTime { get; set; }
		public virtual string ErrorText { get; set; }
		public virtual string BlockId { get; set; }
		public virtual System.DateTime BlockBegin { get; set; }
		public virtual System.DateTime BlockEnd { get; set; }
		public virtual Nullable<System.DateTime> BlockPlanTime { get; set; }

		public virtual logger_Streams logger_Streams
		{
			get { return _logger_Streams; }
			set
			{
				if (!object.ReferenceEquals(_logger_Streams, value))
				{
					var previousValue = _logger_Streams;
					_logger_Streams = value;
					Fixuplogger_Streams(previousValue);
				}
			}
		}

		private int _schStreamId;
		private logger_Streams _logger_Streams;

		/// <summary>
		/// The Contains checks stop duplicates and end the mutual calls: adding to the stream's
		/// collection makes the stream set this entry's logger_Streams back to itself, which is a
		/// no-op because the reference is already equal. Example: moving an entry from stream 2 to
		/// stream 4 removes it from 2's collection, adds it to 4's, and sets SchStreamId to 4.
		/// </summary>
		private void Fixuplogger_Streams(logger_Streams previousValue)
		{
			if (previousValue != null && previousValue.logger_LoudnessJournal.Contains(this))
			{
				previousValue.logger_LoudnessJournal.Remove(this);
			}

			if (this.logger_Streams != null)
			{
				if (!this.logger_Streams.logger_LoudnessJournal.Contains(this))
				{
					this.logger_Streams.logger_LoudnessJournal.Add(this);
				}
				if (SchStreamId != this.logger_Streams.Id)
				{
					SchStreamId = this.logger_Streams.Id;
				}
			}
		}
	}
}
