/*
 * Plain data holder with virtual properties for id, name, vers, veri and an optional AddDate.
 */
using System;

namespace LoudnessComponent.Models
{
	public class components
	{
		public virtual int id { get; set; }
		public virtual string name { get; set; }
		public virtual string vers { get; set; }
		public virtual Nullable<int> veri { get; set; }
		public virtual Nullable<System.DateTime> AddDate { get; set; }
	}
}
