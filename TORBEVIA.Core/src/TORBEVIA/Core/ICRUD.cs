namespace TORBEVIA.Core {
	/// <summary>
	/// Интерфейс для реализации логики редактирования виджетов.
	/// Сохранение в микшере, и в конфигурации после закрытия.
	/// </summary>
	public interface ICRUD {

		/// <summary>
		/// Вгружает экземпляр UID и записывает в микшер
		/// </summary>
		/// <param name="stream">Поток*</param>
		/// <param name="oper">Что Делать?</param>
		/// <param name="uid">Позиция в списке</param>
		/// <returns>Данные экземпляра</returns>
		string Edit (IDebugLogStream stream, string oper, string uid);

		/// <summary>
		/// Удаляем UID<br/>
		/// UPDATE Where uid = UID;
		/// </summary>
		bool Delete (IDebugLogStream stream, string uid);
	}


}
