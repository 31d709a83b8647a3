namespace CommonUtils.UndoRedo
{
	/// <summary>
	/// Kinds of change recorded for undo and redo.
	/// </summary>
	public enum ChangeType
	{
		Internal,   // внутреннее изменение содержимого
		Add,        // добавление нового пункта
		Remove,     // удаление существующего
		Ordering    // изменение порядка
	}
}
