namespace Controls.DialogsNs.Common
{
    /// <summary>
    /// Интерфейс для контента
    /// </summary>
    public interface IDialogContent
    {
        /// <summary>
        /// Иконка для контента (Опционально)
        /// </summary>
        DialogIcon? ContentIcon { get; set; }
        /// <summary>
        /// Контент для окна
        /// </summary>
		object Content { get; }
    }
}
