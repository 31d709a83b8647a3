using System;
using Solrovan;
using Solrovan.Events;

namespace D3API.Common.Helper
{
	public static class EventHelper
	{
        /// <summary>
        /// Используется для создания извещения события и его дальнейшей обработки.
        /// </summary>
        /// <param name="type">
        /// Тип события.
        /// </param>
        /// <param name="receiver">
        /// Объект для посылки извещения.
        /// </param>
        /// <param name="sender">
        /// Объект-источник события.
        /// </param>
        /// <param name="args">
        /// Класс-контейнер, содержащий все необходимые propertyParams-параметры.
        /// </param>
		public static void FireEvent(string type, string receiver, string sender, object args)
		{
			var evnt = EventManager.CreateFentetorEvent();
			evnt.Type = type;
			evnt.Receiver = receiver;
			evnt.Sender = sender;

			if (args != null)
			{
				// Each public property of args becomes a named event value, so an anonymous object
				// such as new { Id = 5 } sets "Id" to 5.
				foreach (var property in args.GetType().GetProperties())
				{
					((IValueContainer) evnt).SetValue(property.Name, property.GetValue(args, null));
				}
			}

			EventManager.FireEvent(evnt);
			// The event is disposed right after firing, so handlers must not keep it beyond the
			// call.
			if (evnt is IDisposable)
			{
				((IDisposable)evnt).Dispose();
			}
		}
	}
}
