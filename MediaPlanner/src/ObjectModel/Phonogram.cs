/*
 * Models a spot planned in a media plan, plus a comparer that orders spots by plan number. In a
 * Federal plan, or in a MultiLocal plan where IsFederalSpot holds, Text, duration, DDB_ID and
 * Attributes come from the spot's own inner items. Otherwise they come from the ReplacementSpot in
 * SubstSpots whose ScheduleId matches the plan's current schedule. Attribute data lives in two
 * dictionaries keyed by attribute id, read through the nested AttributeMap view. Spot totals and
 * durations are derived from spotsCount, the plan's schedule items and the replacement list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;



using Wintellect.PowerCollections;

using storm.controls.planningGrid;

using MediaPlanner;
using MediaPlanner.Properties;
using System.Linq;

namespace MediaPlanner.ObjectModel
{
	/// <summary>
	/// Orders phonograms for sorting; a null on either side compares equal to anything, so nulls
	/// are not moved to either end.
	/// </summary>
	public class PhonogramItemComparer : IComparer<Phonogram>
	{
		public enum SortType : int
		{
			  byPlanNumber
		}
		
		/// <summary>
		/// Fixed at construction; only byPlanNumber is defined, and any other value cast into the
		/// enum falls to the default branch and compares everything as equal.
		/// </summary>
		private SortType CurrentSortType;
		
		public PhonogramItemComparer()
		{
			this.CurrentSortType = SortType.byPlanNumber;
		}
		
		public PhonogramItemComparer(SortType sortType)
		{
			this.CurrentSortType = sortType;
		}
		
		/// <summary>
		/// Example: plan numbers 3 and 7 give a negative result, so 3 sorts first.
		/// </summary>
		public int Compare(Phonogram object1, Phonogram object2)
		{
			if(object1 == null || object2 == null)
				return 0;
			
			switch(CurrentSortType)
			{
				case SortType.byPlanNumber:
					// Equal plan numbers compare as equal.
					return object1.PlanNumber.CompareTo(object2.PlanNumber);
				default:
					return 0;
			}
		}
	}
	
	/// <summary>
	/// A spot placed in a media plan and identified there by PlanNumber; its content is the set of
	/// inner phonogram items, and in MultiLocal plans it can be stood in for per schedule by the
	/// spots in SubstSpots.
	/// </summary>
	public class Phonogram : ICloneable
	{
		private int id;
		private MediaPlan mediaPlan;
		private SpotShowType type;
		/// <summary>
		/// attributes and attributeValues share the same attribute-id keys; SetAttributes fills
		/// both and AttributeMap reads them together.
		/// </summary>
		private Dictionary<int, PhonogramAttribute> attributes = new Dictionary<int, PhonogramAttribute>();
		private Dictionary<int, PhonogramAttributeValue> attributeValues = new Dictionary<int, PhonogramAttributeValue>();
		private short planNumber;
		private DateTime? releaseDate;
		private AttributeMap attributeMap;
		/// <summary>
		/// Holds the spot's items: their durations are summed, and the first item supplies the text
		/// and the external-phonogram details.
		/// </summary>
		private readonly ReferenceSet<IPhonogramItem> innerPhonograms;
		private IMediaPlannerComponent component;
		/// <summary>
		/// When non-empty, this text is returned by GetPhonogramItemText instead of text derived
		/// from the items.
		/// </summary>
		private string spotNameText;
		private TrailerPlacementMethod placementMethod;
		private int spotsCount;
		private bool plannedDuration;
		private int? covenanteeID;
		private Covenantee covenantee;
		
		private List<ReplacementSpot> substSpots = new List<ReplacementSpot>();
		
		/// <summary>
		/// The component supplies settings and data access; AttributeMap gets a back-reference so
		/// it always reads this instance's dictionaries.
		/// </summary>
		public Phonogram(IMediaPlannerComponent c)
		{
			this.innerPhonograms = new ReferenceSet<IPhonogramItem>();
			this.attributeMap = new AttributeMap(this);
			this.component = c;
		}

		public short PlanNumber
		{
			get { return this.planNumber; }
			set { this.planNumber = value; }
		}

		/// <summary>
		/// With AlphaIdentifierCheck set, the plan number is shifted to a zero-based index before
		/// lookup, so plan number 1 is passed as 0.
		/// </summary>
		public string PlanIdentifier
		{
			get
			{
				if (!this.component.Settings.AlphaIdentifierCheck)
				{
					return this.PlanNumber.ToString();
				}
				
				return storm.controls.planningGrid.Alphabet.GetAlpha(this.PlanNumber - 1);
			}
		}

		/// <summary>
		/// False in a Federal plan; in any other plan it is true unless a replacement with a
		/// positive ScheduleId equal to the current schedule's Id has LocalSpotUsed set, and true
		/// when the plan has no schedule. MediaPlan must be set.
		/// </summary>
		public bool IsFederalSpot
		{
			get
			{
				if (this.MediaPlan.PlanType == MediaPlanType.Federal)
					return false;
				
				return !this.SubstSpots.Exists(repSpot => (mediaPlan.Schedule != null) && (repSpot.ScheduleId > 0) && (repSpot.ScheduleId == this.mediaPlan.Schedule.Id) && repSpot.LocalSpotUsed);
			}
		}

		[Browsable(false)]
		public DateTime? ReleaseDate
		{
			get { return this.releaseDate; }
			set { this.releaseDate = value; }
		}
		
		/// <summary>
		/// The setter stores spotNameText; in the local branch the text comes from the replacement
		/// spot, so its own spotNameText applies, not this one's.
		/// </summary>
		public string Text
		{
			get
			{
				if (this.mediaPlan == null)
					return string.Empty;
				
				var isFederalSpot = this.IsFederalSpot;
				
				if (this.mediaPlan.PlanType == MediaPlanType.Federal
				    || (this.mediaPlan.PlanType == MediaPlanType.MultiLocal && isFederalSpot))
				{
					return this.GetPhonogramItemText();
				}
				else if (this.mediaPlan.PlanType == MediaPlanType.MultiLocal && !isFederalSpot)
				{
					// The match here is by schedule only; the LocalSpotUsed check has already been
					// made through IsFederalSpot.
					var repSpot = this.SubstSpots.Find(_repSpot => (this.mediaPlan.Schedule != null) && (_repSpot.ScheduleId > 0) && (_repSpot.ScheduleId == this.mediaPlan.Schedule.Id));
					if (repSpot == null)
						return string.Empty;
					
					return repSpot.Spot.GetPhonogramItemText();
				}
				
				return string.Empty;
			}
			set { spotNameText = value; }
		}
		
		/// <summary>
		/// Yields the replacement spot only when this spot plays locally in the current schedule.
		/// The setter silently ignores Federal plans and federal spots, throws when no replacement
		/// exists for the current schedule, and otherwise swaps that replacement's Spot.
		/// </summary>
		public Phonogram AvailableLocalSpot
		{
			get
			{
				if (this.mediaPlan == null)
					return null;
				
				if (this.mediaPlan.PlanType == MediaPlanType.Federal)
					return null;
				
				if (this.IsFederalSpot)
					return null;
				
				var repSpot = this.SubstSpots.Find(_repSpot => (this.mediaPlan.Schedule != null) && (_repSpot.ScheduleId > 0) && (_repSpot.ScheduleId == this.mediaPlan.Schedule.Id));
				if (repSpot == null)
					return null;
				
				return repSpot.Spot;
			}
			set
			{
				if (this.mediaPlan.PlanType == MediaPlanType.Federal)
					return;
				
				if (this.IsFederalSpot)
					return;
				
				var repSpot = this.SubstSpots.Find(_repSpot => (this.mediaPlan.Schedule != null) && (_repSpot.ScheduleId > 0) && (_repSpot.ScheduleId == this.mediaPlan.Schedule.Id));
				if(repSpot == null)
					throw new Exception("Can not edit MultiLocal spot");
				else
					repSpot.Spot = value;
			}
		}
		
		/// <summary>
		/// Works for any schedule, not just the current one: returns the replacement's spot only
		/// when it is flagged LocalSpotUsed, and otherwise returns this phonogram, including for a
		/// null schedule.
		/// </summary>
		public Phonogram GetLocalSpot(Schedule schedule)
		{
			var repSpot = this.SubstSpots.Find(_repSpot => (schedule != null) && (_repSpot.ScheduleId > 0) && (_repSpot.ScheduleId == schedule.Id) && _repSpot.LocalSpotUsed);
			if(repSpot == null)
				return this;
			
			return repSpot.Spot;
		}
		
		public int? CovenanteeID
		{
			get { return covenanteeID; }
			set { covenanteeID = value; }
		}
		
		public Covenantee Covenantee
		{
			get { return covenantee; }
			set { covenantee = value; }
		}
		
		/// <summary>
		/// Lazily loads the covenantee through DataAccessor when only a positive id is known, and
		/// caches it in the field for later calls; yields an empty string when nothing is loaded or
		/// the name is null.
		/// </summary>
		public string CovenanteeName
		{
			get
			{
				if (covenantee == null)
					if (this.CovenanteeID != null)
						if (this.CovenanteeID > 0)
					{
						covenantee = this.component.DataAccessor.GetCovenantee(this.CovenanteeID.Value);
					}
				
				if (covenantee != null)
				{
					if (covenantee.Name != null)
						return covenantee.Name;
				}
				
				return "";
			}
		}
		
		[Browsable(false)]
		public MediaPlan MediaPlan
		{
			get { return this.mediaPlan; }
			set { this.mediaPlan = value; }
		}
		
		public string MediaPlanName
		{
			get
			{
				return this.mediaPlan != null ? this.mediaPlan.Name : "";
			}
		}
		
		public string MediaPlanStatus
		{
			get
			{
				return this.mediaPlan != null ? MediaPlannerUtils.MediaPlanStatusToString(this.mediaPlan.Status) : "";
			}
		}
		
		/// <summary>
		/// Requires MediaPlan to be set.
		/// </summary>
		public Schedule CurrentSchedule
		{
			get { return this.mediaPlan.Schedule; }
		}
		
		public SpotShowType Type
		{
			get { return this.type; }
			set { this.type = value; }
		}
		
		public string TypeTemplateName
		{
			get { return this.type != null ? this.type.TemplateName : string.Empty; }
		}
		
		/// <summary>
		/// Sums the items' actual durations; PlannedDuration below prefers planned values where
		/// they exist.
		/// </summary>
		public int Duration
		{
			get
			{
				return this.GetDuration();
			}
		}
		
		public int PlannedDuration
		{
			get
			{
				return this.GetDuration(true);
			}
		}
		
		public bool UsePlannedDuration
		{
			get { return plannedDuration; }
			set { plannedDuration = value; }
		}
		
		[Browsable(false)]
		public TrailerPlacementMethod PlacementMethod
		{
			get {return this.placementMethod;}
			set {this.placementMethod = value;}
		}
		
		public string PlacementMethodName
		{
			get
			{
				return MediaPlannerUtils.PlacementMethodToString(this.placementMethod);
			}
		}
		
		/// <summary>
		/// Uses the same branching as Text. A MultiLocal local spot without a replacement for the
		/// current schedule, or any other plan type, gives 0.
		/// </summary>
		private int GetDuration(bool checkPlannedDuration = false)
		{
			if (this.mediaPlan == null)
				return 0;
			
			bool isFederalSpot = IsFederalSpot;
			if (this.mediaPlan.PlanType == MediaPlanType.Federal
			    || (this.mediaPlan.PlanType == MediaPlanType.MultiLocal && isFederalSpot))
			{
				return this.GetPhonogramDuration(this, checkPlannedDuration);
			}
			else if (this.mediaPlan.PlanType == MediaPlanType.MultiLocal && !isFederalSpot)
			{
				var repSpot = this.SubstSpots.Find(_repSpot => (this.mediaPlan.Schedule != null) && (_repSpot.ScheduleId > 0) && (_repSpot.ScheduleId == this.mediaPlan.Schedule.Id));
				if (repSpot == null)
					return 0;
				
				return this.GetPhonogramDuration(repSpot.Spot, checkPlannedDuration);
			}
			
			return 0;
		}
		
		/// <summary>
		/// Sums ph's items using this instance's per-item rules; a null ph gives 0.
		/// </summary>
		public int GetPhonogramDuration(Phonogram ph, bool checkPlannedDuration = false)
		{
			var duration = 0;
			if(ph == null)
				return duration;
			
			foreach(IPhonogramItem item in ph.InnerPhonograms.Items)
			{
				duration += this.GetPhonogramItemDuration(item, checkPlannedDuration);
			}
			
			return duration;
		}
		
		/// <summary>
		/// Example for an external item with Duration 30: PlannedDuration 0 gives 30 either way,
		/// while PlannedDuration 25 gives 25 when checkPlannedDuration is set. Item types other
		/// than text and external count as 0.
		/// </summary>
		public int GetPhonogramItemDuration(IPhonogramItem item, bool checkPlannedDuration = false)
		{
			if (item == null) return 0;
			
			if (item is TextPhonogram)
			{
				return ((TextPhonogram)item).Duration;
			}
			else if (item is ExternalPhonogram)
			{
				var epItem = (ExternalPhonogram)item;
				if (checkPlannedDuration)
				{
					return (epItem.PlannedDuration != 0) ? epItem.PlannedDuration : epItem.Duration;
				}
				else
				{
					return epItem.Duration;
				}
			}
			
			return 0;
		}
		
		/// <summary>
		/// The first non-null text or external item, in the set's item order, decides the result;
		/// items of other types are skipped.
		/// </summary>
		public string GetPhonogramItemText()
		{
			if (!string.IsNullOrEmpty(spotNameText))
				return spotNameText;
			
			foreach (IPhonogramItem item in this.InnerPhonograms.Items)
			{
				if (item != null)
				{
					if (item is TextPhonogram)
					{
						return ((TextPhonogram)item).Text;
					}
					else if (item is ExternalPhonogram)
					{
						ExternalPhonogram ep = item as ExternalPhonogram;
						return ep != null ? ep.Name : string.Empty;
					}
				}
			}
			
			return string.Empty;
		}

		/// <summary>
		/// Non-null only for show-spot types, where it is the Id of the first inner item of this
		/// spot or of the current schedule's replacement spot.
		/// </summary>
		public int? DDB_ID
		{
			get 
			{
				if (this.mediaPlan == null)
					return null;

				var isFederalSpot = this.IsFederalSpot;

				if (this.mediaPlan.PlanType == MediaPlanType.Federal
					|| (this.mediaPlan.PlanType == MediaPlanType.MultiLocal && isFederalSpot))
				{
					if (this.Type.IsShowSpot()) return this.GetExternalPhonogram().Id;
				}
				else if (this.mediaPlan.PlanType == MediaPlanType.MultiLocal && !isFederalSpot)
				{
					var repSpot = this.SubstSpots.Find(_repSpot => (this.mediaPlan.Schedule != null) && (_repSpot.ScheduleId > 0) && (_repSpot.ScheduleId == this.mediaPlan.Schedule.Id));
					if (repSpot == null)
						return null;

					if (repSpot.Spot.Type.IsShowSpot()) return repSpot.Spot.GetExternalPhonogram().Id;
				}

				return null;
			}
		}
		
		/// <summary>
		/// True as soon as any external item is flagged removed; a spot with no external items
		/// gives false.
		/// </summary>
		public bool RemovedFlag
		{
			get
			{
				foreach (ExternalPhonogram item in this.GetExternalPhomograms())
				{
					if(item.RemovedFlag == true) return true;
				}
				
				return false;
			}
		}
		
		public int Id
		{
			get { return this.id; }
			set { this.id = value; }
		}
		
		/// <summary>
		/// These detail properties read the first inner item and need Type to be set; they are null
		/// for non-show-spot types.
		/// </summary>
		public string ID_Number
		{
			get { return this.Type.IsShowSpot() ? this.GetExternalPhonogram().ID_Number : null; }
		}
		
		public string Category
		{
			get { return this.Type.IsShowSpot() ? this.GetExternalPhonogram().Category : null; }
		}
		
		public string Cast
		{
			get { return this.Type.IsShowSpot() ? this.GetExternalPhonogram().Cast : null; }
		}
		
		public string Voice
		{
			get { return this.Type.IsShowSpot() ? this.GetExternalPhonogram().Voice : null; }
		}
		
		public string Activity
		{
			get { return this.Type.IsShowSpot() ? this.GetExternalPhonogram().Activity : null; }
		}

		/// <summary>
		/// Requires at least one inner item, with the first one an ExternalPhonogram, since it
		/// indexes and casts items[0].
		/// </summary>
		public ExternalPhonogram GetExternalPhonogram()
		{
			var items = Algorithms.ToArray<IPhonogramItem>(this.innerPhonograms.Items);
			ExternalPhonogram result = (ExternalPhonogram)items[0];
			
			return result;
		}
		
		/// <summary>
		/// Lazy: the item snapshot is taken when enumeration starts, not when this method is
		/// called, and non-external items are filtered out.
		/// </summary>
		public IEnumerable GetExternalPhomograms()
		{
			var items = Algorithms.ToArray<IPhonogramItem>(this.innerPhonograms.Items);
			
			foreach (IPhonogramItem item in items)
			{
				if(item is ExternalPhonogram) yield return (ExternalPhonogram)item;
			}
		}
		
		public ReferenceSet<IPhonogramItem> InnerPhonograms
		{
			get { return this.innerPhonograms; }
		}
		
		#region object overrides
		
		/// <summary>
		/// Two phonograms are equal when they share the MediaPlan and the plan number; Id and
		/// content are not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			var o = obj as Phonogram;
			if (object.Equals(o, null))
				return false;

			return (o.MediaPlan == this.MediaPlan) &&
				(this.PlanNumber == o.PlanNumber);
		}

		/// <summary>
		/// Combines the plan number shifted left by 6 (3 becomes 192), the plan's Id, the hash of
		/// Text and Id using XOR.
		/// </summary>
		public override int GetHashCode()
		{
			return (this.planNumber << 6) ^
				(this.mediaPlan == null ? 0 : this.mediaPlan.Id) ^
				(string.IsNullOrEmpty(this.Text) ? 0 : this.Text.GetHashCode()) ^ this.id;
		}
		
		#endregion


		/// <summary>
		/// Shallow: the copy shares the inner item set, attribute dictionaries, AttributeMap and
		/// SubstSpots list with the source.
		/// </summary>
		public Phonogram Clone()
		{
			return ((Phonogram)this.MemberwiseClone());
		}

		/// <summary>
		/// Copies inner item references into a new set and clones each replacement. It clones the
		/// covenantee, falling back to the plan's covenantee, which needs MediaPlan set in that
		/// case. The attribute dictionaries and the AttributeMap bound to the source are shared,
		/// and releaseDate, placement method, spotsCount, UsePlannedDuration, DaysCount and
		/// Broadcast keep their defaults.
		/// </summary>
		public Phonogram DeepClone()
		{
            Phonogram result = new Phonogram(this.component)
			{
				Id = this.Id,
				MediaPlan = this.MediaPlan,
				Covenantee = (this.covenantee != null) ? (Covenantee)this.covenantee.Clone() : (Covenantee)this.MediaPlan.Covenantee.Clone(),
				PlanNumber = this.PlanNumber,
				Type = this.Type,
				Text = this.spotNameText,
				CovenanteeID = this.covenanteeID,
				attributes = this.attributes,
				attributeValues = this.attributeValues,
				attributeMap = this.attributeMap
			};
			
			foreach (ReferenceSet<IPhonogramItem>.ReferenceItem item in this.InnerPhonograms)
			{
				// Numbers come from the new set, requested before each Add, so the copy has its
				// own numbering; item.Value itself is shared, not cloned.
				var newItem = new ReferenceSet<IPhonogramItem>.ReferenceItem(item.Value, item.BlockId, item.BlockTime, result.InnerPhonograms.GetNewNumber());
				result.InnerPhonograms.Add(newItem);
			}

			foreach (ReplacementSpot repSpot in this.substSpots)
			{
				result.SubstSpots.Add((ReplacementSpot)repSpot.Clone());
			}
			
			return result;
		}

		/// <summary>
		/// Both dictionaries are updated together so that Keys can resolve every id; a repeated
		/// attribute id keeps the last value.
		/// </summary>
		public void SetAttributes(IEnumerable<PhonogramAttributeValue> values)
		{
			foreach (var value in values)
			{
				attributeValues[value.Attribute.Id] = value;
				attributes[value.Attribute.Id] = value.Attribute;
			}
		}

		/// <summary>
		/// Uses the same branching as Text; for a local spot it returns the replacement spot's map,
		/// so edits would go to that spot's data.
		/// </summary>
		public AttributeMap Attributes
		{
			get
			{
				if (this.mediaPlan == null)
					return attributeMap;
				
				var isFederalSpot = this.IsFederalSpot;
				
				if (this.mediaPlan.PlanType == MediaPlanType.Federal
		        	|| (this.mediaPlan.PlanType == MediaPlanType.MultiLocal && isFederalSpot))
				{
					return attributeMap;
				}
				else if (this.mediaPlan.PlanType == MediaPlanType.MultiLocal && !isFederalSpot)
				{
					var repSpot = this.SubstSpots.Find(_repSpot => (this.mediaPlan.Schedule != null) && (_repSpot.ScheduleId > 0) && (_repSpot.ScheduleId == this.mediaPlan.Schedule.Id));
					if (repSpot == null)
						return attributeMap;
					
					return repSpot.Spot.Attributes;
				}
				
				return attributeMap;
			}
		}

		/// <summary>
		/// Dictionary-like view over the owner's attribute data, keyed by PhonogramAttribute but
		/// matched by its Id.
		/// </summary>
		public class AttributeMap
		{
			private readonly Phonogram phonogram;

			internal AttributeMap(Phonogram phonogram)
			{
				this.phonogram = phonogram;
			}

			public bool ContainsKey(PhonogramAttribute key)
			{
				return this.phonogram.attributeValues.ContainsKey(key.Id);
			}

			/// <summary>
			/// Searches the allowed Values of each attribute present, not the stored values, and
			/// matches by Id; so it is true when attr_val is an option of any attribute set on this
			/// phonogram.
			/// </summary>
			public bool ContainsValue(PhonogramAttributeValue attr_val)
			{
				foreach (PhonogramAttribute key in this.Keys)
				{
					foreach (PhonogramAttributeValue val in key.Values)
					{
						if (val.Id == attr_val.Id)
							return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Driven by the attributeValues keys and resolved through attributes, which relies on
			/// both dictionaries holding the same ids.
			/// </summary>
			public IEnumerable<PhonogramAttribute> Keys
			{
				get
				{
					foreach (int id in this.phonogram.attributeValues.Keys)
					{
						yield return this.phonogram.attributes[id];
					}
				}
			}

			public bool TryGetValue(PhonogramAttribute key, out PhonogramAttributeValue value)
			{
				return this.phonogram.attributeValues.TryGetValue(key.Id, out value);
			}

			public void Clear()
			{
				this.phonogram.attributes.Clear();
				this.phonogram.attributeValues.Clear();
			}

			public ICollection<PhonogramAttributeValue> Values
			{
				get { return this.phonogram.attributeValues.Values; }
			}

			public PhonogramAttributeValue this[PhonogramAttribute key]
			{
				get { return this.phonogram.attributeValues[key.Id]; }
			}

			public int Count
			{
				get { return this.phonogram.attributeValues.Count; }
			}
		}
		
		public string MultilocalPlaceName
		{
			get
			{
				return this.IsFederalSpot ? Resources.Str_FederalSpot : Resources.Str_LocalSpot;
			}
		}
		
		public List<ReplacementSpot> SubstSpots
		{
			get { return this.substSpots; }
			set { this.substSpots = value; }
		}
		
		public int SpotsCount
		{
			get { return spotsCount; }
			set { spotsCount = value; }
		}
		
		/// <summary>
		/// In MultiLocal plans it shows own and total counts, e.g. spotsCount 2 with total 6 gives
		/// "2 (6)".
		/// </summary>
		public string SpotsCountExt
		{
			get
			{
				if (this.mediaPlan != null && this.mediaPlan.PlanType == MediaPlanType.MultiLocal)
				{
					return string.Format("{0} ({1})", spotsCount, this.TotalSpotsCount);
				}
				
				return spotsCount.ToString();
			}
		}
		
		/// <summary>
		/// Example with spotsCount 2 and 4 schedule items (3 after the minus one): no replacements
		/// gives 6, and one LocalSpotUsed replacement gives 2 × (3 − 1) = 4. If the current
		/// schedule itself uses a local spot, the result is just 2.
		/// </summary>
		public int TotalSpotsCount
		{
			get
			{
				if (this.mediaPlan != null && this.mediaPlan.PlanType == MediaPlanType.MultiLocal)
				{
					if (this.substSpots.Exists(replSpot => (this.mediaPlan.Schedule != null && replSpot.ScheduleId == this.mediaPlan.Schedule.Id && replSpot.LocalSpotUsed))) 
					{
						return this.spotsCount;
					}
					else
					{
	                    var scheduleItemsCount = this.mediaPlan.ScheduleItems.Count - 1;
						if (substSpots.Count == 0)
						{
							return this.spotsCount * scheduleItemsCount;
						}
						else
						{
							var spots = this.substSpots.FindAll(replSpot => replSpot.LocalSpotUsed);
							return this.spotsCount * (scheduleItemsCount - spots.Count);
						}
					}
				}
				
				return this.spotsCount;
			}
		}
		
		/// <summary>
		/// Total airtime in seconds formatted as a TimeSpan, e.g. 3 spots of 20 s give "00:01:00".
		/// </summary>
		public string CommonDuration
		{
			get
			{
				return TimeSpan.FromSeconds(spotsCount * Duration).ToString();
			}
		}

        public int DaysCount { get; set; }

        public D23API.Broadcasts.Models.IBroadcast Broadcast { get; set; }

        /// <summary>
        /// Empty when no broadcast is attached.
        /// </summary>
        public string BroadcastName
        {
            get
            {
                if (Broadcast == null)
                    return string.Empty;
                else
                    return Broadcast.Name;
            }
        }
		
		#region ICloneable implementation

		/// <summary>
		/// The interface clone is the shallow Clone above.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		
		#endregion
	}
}
