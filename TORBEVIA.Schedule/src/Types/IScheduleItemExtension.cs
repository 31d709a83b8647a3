using System;
using System.Linq;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// Расширения для типа <see cref="IScheduleItem"/>
	/// </summary>
	public static class IScheduleItemExtension
	{
		/// <summary>
		/// Получить время последнего выхода элемента в эфир
		/// </summary>
		/// <param name="this_item"><see cref="IScheduleItem"/></param>
		/// <returns>Время выхода в эфир или <see cref="DateTime.MinValue"/></returns>
		public static DateTime GetAirTime(this IScheduleItem this_item)
		{
			ITiming timing = this_item.Timing;
			if (timing == null)
				return DateTime.MinValue;

			// An empty air-time list means the item has not aired yet.
			if (!timing.AirTimeItems.Any())
				return DateTime.MinValue;

			// The last entry is taken as the most recent airing, so entries are expected in play
			// order.
			IAirTime last = timing.AirTimeItems.Last();
			return last.AirTime;
		}

		/// <summary>
		/// Является ли элемент первым в блоке
		/// </summary>
		/// <param name="this_item"><see cref="IScheduleItem"/></param>
		/// <returns></returns>
		public static bool IsFirstInBlock(this IScheduleItem this_item)
		{
			// Reference equality is used, so an equal but separate copy of the first item returns
			// false; a null Block throws.
			return ReferenceEquals(this_item.Block.ScheduleItems.FirstOrDefault(), this_item);
		}

		/// <summary>
		/// Получить смещение элемента от начала блока
		/// </summary>
		/// <param name="this_item"><see cref="IScheduleItem"/></param>
		/// <returns></returns>
		public static TimeSpan GetOffsetFromBlockStart(this IScheduleItem this_item)
		{
			if (this_item.Block == null)
				return TimeSpan.Zero;

			// The result is negative if the item is planned before the block start.
			return this_item.PlanStartTime - this_item.Block.StartTime;
		}
	}
}
