using System;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// Расширения для типа <see cref="IAirTime"/>
	/// </summary>
	public static class IAirTimeItemExtension
	{
		/// <summary>
		/// Получить состояние элемента по времени выхода в эфир
		/// </summary>
		/// <param name="airTime"><see cref="IAirTime"/></param>
		/// <returns><see cref="EPlayerItemStatus"/></returns>
		public static EPlayerItemStatus GetAirTimeStatus(this IAirTime airTime)
		{
			// DateTime.MinValue is the "never aired" marker, so the item is still Ready to play.
			if (airTime.AirTime == DateTime.MinValue)
				return EPlayerItemStatus.Ready;

			// Any real air time means the item has already been played.
			return EPlayerItemStatus.Done;
		}
	}
}
