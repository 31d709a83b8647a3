using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Xml.Serialization;
using TORBEVIA.Core;
using TORBEVIA.Media;
using NetHelpers;
using CommonAttributes.PropertyEditor;

namespace TORBEVIA.Schedule.Types
{
	// Элемент расписания
	public interface IScheduleItem : IUnique, ICloneable
	{
		// Данные по проигрываемому материалу
		[ExtractProperties(UsageContextEnum.AllContexts, ScanSameType = ScanSameTypeBehaviors.CreateNew)]
		IMediaItem MediaItem { get; }

		// Блок, к которому относится это расписание
		IMediaBlock Block { get; set; }

		// Id элемента, уникальный внутри блока
		[PropertyItem("InBlockId", typeof(Properties.Resources), UsageContext = UsageContextEnum.PropertyLayoutDisplayPage)]
		uint InBlockId { get; set; }

		// Плановое время захода в эфир (без учета отклонений вызванных предыдущими элементами)
		[PropertyItem("PlanStartTime", typeof(Properties.Resources), UsageContext = UsageContextEnum.PropertyLayoutEditPage | UsageContextEnum.PropertyLayoutDisplayPage)]
		DateTime PlanStartTime { get; }

		// Расчётное время захода в эфир (с учётом отклонений вызванных предыдущими элементами)
		[PropertyItem("EstimatedStartTime", typeof(Properties.Resources), UsageContext = UsageContextEnum.PropertyLayoutEditPage | UsageContextEnum.PropertyLayoutDisplayPage)]
		DateTime EstimateStartTime { get; }

		/// <summary>
		/// The link can be replaced, since it has a setter.
		/// </summary>
		[ExtractProperties(UsageContextEnum.AllContexts)]
		// Запись связанная с данным элементом в df_DataBase
		IDataBaseItem DataBaseItem { get; set; }

		/// <summary>
		/// Only local-source items use this flag to hide themselves.
		/// </summary>
		[PropertyItem("Skip", typeof(Properties.Resources), UsageContext = UsageContextEnum.PropertyLayoutDisplayPage)]
		// Не показывать этот элемент в окне "расписание локального блока"
		// т.е. показываем все элементы с Source == SourceEnum.Local кроме элементов для которых Skip истина
		bool Skip { get; set; }

		/// <summary>
		/// Shown only on the display page, not on the edit page.
		/// </summary>
		[ExtractProperties(UsageContextEnum.PropertyLayoutDisplayPage)]
		ITiming Timing { get; }
	}

	public interface ITiming : System.ICloneable
	{
		/// <summary>
		/// AirTimeItems keeps every air time in the order they were added; LastAirTimeItem is shown
		/// as "Last".
		/// </summary>
		IEnumerable<AirTimeItem> AirTimeItems { get; }

		[ExtractProperties(UsageContextEnum.PropertyLayoutDisplayPage, "Last", "")]
		AirTimeItem LastAirTimeItem { get; }

		void AddAirTime(AirTimeItem airTime);
		/// <summary>
		/// Takes the concrete Timing type, not the interface.
		/// </summary>
		void Update(Timing timing);
	}
}
