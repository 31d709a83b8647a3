namespace TORBEVIA.Core 
{
	/// <summary>
	/// Интерфейс для реализации логики редактирования виджетов.
	/// Сохранение в микшере, и в конфигурации после закрытия.
	/// </summary>
	public interface ICRUDExt { 

		/// <summary>
		/// Same Edit contract as ICRUD; only Delete takes a second id.
		/// </summary>
		string Edit (IDebugLogStream stream, string oper, string uid);

		/// <summary>
		/// Удаляем UID + SecondId<br/>
		/// UPDATE Where uid = UID;
		/// </summary>
		bool Delete (IDebugLogStream stream, string uid, string sec_id);
	}

}
