namespace Contracts.Settings
{
	/// <summary>
	/// Определяет интерфейс объекта, который формируется для отображения его пользователю в 
	/// <see cref="PropertyTab"/>
	/// </summary>
	public interface ITabPanelMenuItem
	{
		/// <summary>
		/// Свойство, которое хранит заголовок, который будет отображен пользователю
		/// </summary>
		string Title
		{
			// Text shown to the user on the tab's menu item.
			get;
		}

		/// <summary>
		/// Свойство, которое хранит значение - доступен ли компонент в режиме просмотра
		/// </summary>
		/// <remarks><example>Добавление лицензии в режиме View недоступно пользователю</example></remarks>
		bool ItemIsViewMode
		{
			// False means the item is hidden or disabled when the panel is in view-only mode.
			get;
		}

        /// <summary>
        /// Объект, привязанный к свойству <see cref="PropertyLayout"/>
        /// </summary>
		object Tag
		{
			// Read-only here, unlike ITreeItem.Tag.
			get;
		}
	}
}
