using System.Collections.Generic;

using TORBEVIA.Core;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// Структура для описания параметров подключения к базе данных 
	/// </summary>
	public struct DBInfo
	{
		/// <summary>
		/// Перечень <see cref="DbProcessEnum"/>
		/// </summary>
		public List<KeyValuePair<string, int>> Components { get; set; }

		/// <summary>
		/// строка подключения к БД
		/// </summary>
		public string ConnectionString { get; set; }
	}
}
