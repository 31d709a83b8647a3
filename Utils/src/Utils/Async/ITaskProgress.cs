using System;

namespace Utils.Async
{
	/// <summary>
	/// Описышает состояния задачи.
	/// </summary>
	public enum TaskProgressState
	{
		/// <summary>
		/// На данный момент задача не запущена.
		/// </summary>
		NotStarted,
		
		/// <summary>
		/// Задача выполняется.
		/// </summary>
		Working,
		
		/// <summary>
		/// Задача выполнена.
		/// </summary>
		Completed,
		
		/// <summary>
		/// Задача отменена.
		/// </summary>
		Canceled,
		
		/// <summary>
		/// Задача отменена из-за ошибки.
		/// </summary>
		Failed
	}
	
	/// <summary>
	/// Интерфейс прогресса объекта.
	/// </summary>
	public interface ITaskProgress
	{
		/// <summary>
		/// Состояние задачи.
		/// Проверующий: если объект сообщает "WORKING", то прогресс должен быть в
		/// [0, 100]%, иначе -- неопределнен.
		/// </summary>
		TaskProgressState State { get; set; }

		/// <summary>
		/// Текущий прогресс задачи в процентах.
		/// Если его значение неопределено -- будет возвращено -1.
		/// </summary>
		int Progress { get; set; }
	}
}
