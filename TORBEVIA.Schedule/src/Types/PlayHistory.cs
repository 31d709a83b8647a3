using System;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// Класс описывающий Историю воспроизведения объекта
	/// </summary>
    public class PlayHistory
    {
		/// <summary>
		/// Идентификатор брони, в рамках которой, производилось воспроизведение объекта с идентификатором <see cref="Guid"/>
		/// </summary>
		public string BookingId { get; set; }

		/// <summary>
		/// Уникальный идентификатор объекта
		/// </summary>
		public string Guid { get; set; }

		/// <summary>
		/// Имя объекта
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Дата/время воспроизведения объекта
		/// </summary>
		public DateTime PlayTime { get; set; }

		/// <summary>
		/// Время старта блока, в рамках которого воспроизводился объект
		/// </summary>
		public DateTime? BlockTime {get;set;}

		/// <summary>
		/// Позиция блока в астрономическом сутками 
		/// </summary> 
		public int? BlockPos {get;set;}

		/// <summary>
		/// Позиция объекта в блоке, в рамках которого воспроизводился объект
		/// </summary>
		public int? ElemInBlockPos { get; set; }
    }
}
