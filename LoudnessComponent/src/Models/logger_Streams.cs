/*
 * Stream entity that keeps SchId, its SCHEDULES reference and the schedule's logger_Streams
 * collection consistent. It also owns the stream's journal collection, whose change events point
 * added entries at this stream and detach removed ones. The _settingFK flag tells the schedule
 * fixup whether SchId is being set directly, so that clearing the reference during that set does
 * not reset the id.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Serialization;

namespace LoudnessComponent.Models
{
	public class logger_Streams
	{
		public virtual int Id { get; set; }
		public virtual string Name { get; set; }
		public virtual Nullable<double> LevelCorrection { get; set; }
		public virtual Nullable<int> SignalDelay { get; set; }
		public virtual Nullable<int> SchId
		{
			get { return _schId; }
			set
			{
				try
				{
					// The flag is raised around the whole setter and lowered in finally, so it
					// cannot stay set after an exception. Example: changing SchId from 3 to 7
					// while schedule 3 is attached clears SCHEDULES; the fixup sees the flag and
					// skips SchId = null, and _schId then becomes 7.
					_settingFK = true;
					if (_schId != value)
					{
						if (this.SCHEDULES != null && this.SCHEDULES.id != value)
						{
							this.SCHEDULES = null;
						}
						_schId = value;
					}
				}
				finally
				{
					_settingFK = false;
				}
			}
		}
		public virtual string LogPath { get; set; }
		public virtual Nullable<int> ControlEnable { get; set; }

		/// <summary>
		/// The getter creates the collection lazily with the fixup handler attached. The setter
		/// moves that handler from the old collection to the new one; a collection of any other
		/// type gets no fixup.
		/// </summary>
		public virtual ICollection<logger_LoudnessJournal> logger_LoudnessJournal
		{
			get
			{
				if (_logger_LoudnessJournal == null)
				{
					var newCollection = new FixupCollection<logger_LoudnessJournal>();
					newCollection.CollectionChanged += Fixuplogger_LoudnessJournal;
					_logger_LoudnessJournal = newCollection;
				}
				return _logger_LoudnessJournal;
			}
			set
			{
				if (!object.ReferenceEquals(_logger_LoudnessJournal, value))
				{
					var previousValue = _logger_LoudnessJournal as FixupCollection<logger_LoudnessJournal>;
					if (previousValue != null)
					{
						previousValue.CollectionChanged -= Fixuplogger_LoudnessJournal;
					}
					_logger_LoudnessJournal = value;
					var newValue = value as FixupCollection<logger_LoudnessJournal>;
					if (newValue != null)
					{
						newValue.CollectionChanged += Fixuplogger_LoudnessJournal;
					}
				}
			}
		}

		public virtual SCHEDULES SCHEDULES
		{
			get { return _sCHEDULES; }
			set
			{
				if (!object.ReferenceEquals(_sCHEDULES, value))
				{
					var previousValue = _sCHEDULES;
					_sCHEDULES = value;
					FixupSCHEDULES(previousValue);
				}
			}
		}

		private int? _schId;
		private ICollection<logger_LoudnessJournal> _logger_LoudnessJournal;
		private SCHEDULES _sCHEDULES;
		private bool _settingFK = false;

		/// <summary>
		/// Removes this stream from the previous schedule's list, adds it to the new schedule's
		/// list if it is missing, and copies the schedule's id into SchId.
		/// </summary>
		private void FixupSCHEDULES(SCHEDULES previousValue)
		{
			if (previousValue != null && previousValue.logger_Streams.Contains(this))
			{
				previousValue.logger_Streams.Remove(this);
			}

			if (this.SCHEDULES != null)
			{
				if (!this.SCHEDULES.logger_Streams.Contains(this))
				{
					this.SCHEDULES.logger_Streams.Add(this);
				}
				if (SchId != this.SCHEDULES.id)
				{
					SchId = this.SCHEDULES.id;
				}
			}
			else if (!_settingFK)
			{
				SchId = null;
			}
		}

		/// <summary>
		/// Added entries are pointed at this stream. Removed entries are detached only if they
		/// still point here, so an entry already moved to another stream keeps its new owner.
		/// </summary>
		private void Fixuplogger_LoudnessJournal(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				foreach (logger_LoudnessJournal item in e.NewItems)
				{
					item.logger_Streams = this;
				}
			}

			if (e.OldItems != null)
			{
				foreach (logger_LoudnessJournal item in e.OldItems)
				{
					if (object.ReferenceEquals(item.logger_Streams, this))
					{
						item.logger_Streams = null;
					}
				}
			}
		}

		/// <summary>
		/// Lets list and combo controls display the stream by its name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
