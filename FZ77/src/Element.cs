/*
 * Base for media items listed in the report, holding a name, type, creator and a set of air times.
 * Subclasses supply Duration. The copy constructor lets one kind of element be rebuilt as another.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FZ77
{
	public abstract class Element
	{
		public abstract TimeSpan Duration { get; set; }

		public string Name { get; set; }

		public Solrovan.MediaType Type { get; set; }

		public string Creator { get; set; }

		/// <summary>
		/// The SortedSet drops duplicate times and keeps the rest ascending, so AirTime is the
		/// earliest and AirTimes returns them in order as a new list.
		/// </summary>
		private SortedSet<DateTime> airTimes = new SortedSet<DateTime>();
		public List<DateTime> AirTimes { get { return new List<DateTime>(airTimes); } }

		public DateTime? AirTime
		{
			get { return airTimes.Count == 0 ? default(DateTime?) : airTimes.First(); }
			// Setting AirTime replaces every stored air time, and null leaves none.
			set 
			{
				airTimes.Clear();
				if (value != null)
					airTimes.Add(value.Value);
			}
		}

		public DateTime? StopTime 
		{ 
			get 
			{
				var at = AirTime;
				if (at == null)
					return default(DateTime?);
				else
					return at.Value + Duration;
			}
		}

		protected Element(Solrovan.IMediaElem mediaElem)
		{
			Name = mediaElem.Name;
			Type = mediaElem.Type;
		}

		protected Element(Element src)
		{
			Name = src.Name;
			Type = src.Type;
			Creator = src.Creator;
			Duration = src.Duration;
			airTimes = new SortedSet<DateTime>(src.airTimes);
		}

		public void AddAirTime(DateTime time)
		{
			airTimes.Add(time);
		}

		public int AirCount
		{
			get { return airTimes.Count; }
		}
	}
}
