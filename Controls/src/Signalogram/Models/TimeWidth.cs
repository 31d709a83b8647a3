/*
 * Holds a visible time range from T0 to Tk and compares ranges by both ends.
 */
using System;

namespace Controls.Signalogram.Models
{

	/// <summary>
	/// Время по горизонтали
	/// </summary>
	public struct TimeWidth
	{
		/// <summary>
		/// Default runs from zero to one second; Zero has both ends at zero.
		/// </summary>
		public static TimeWidth Default = new TimeWidth{ Tk = TimeSpan.FromSeconds(1)};
		public static TimeWidth Zero = default(TimeWidth);

		public TimeSpan T0 { get; set; }
		public TimeSpan Tk { get; set; }

		public static bool operator ==(TimeWidth item1, TimeWidth item2)
		{
			return item1.Equals(item2);
		}

		public static bool operator !=(TimeWidth item1, TimeWidth item2)
		{
			return !item1.Equals(item2);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (!(obj is TimeWidth))
				return false;

			TimeWidth item = (TimeWidth)obj;

			return (this.T0 == item.T0) && (this.Tk == item.Tk);
		}

		/// <summary>
		/// Equal ranges always give equal hashes, as Equals requires.
		/// </summary>
		public override int GetHashCode()
		{
			return T0.GetHashCode() ^ Tk.GetHashCode();
		}


	}
}
