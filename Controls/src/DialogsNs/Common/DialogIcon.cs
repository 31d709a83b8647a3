namespace Controls.DialogsNs.Common
{
    /// <summary>
    /// Иконка для кнопок и для окна
    /// </summary>
    public enum DialogIcon
    {
        /// <summary>
        /// Вперед
        /// </summary>
        Next,
        /// <summary>
        /// Назад
        /// </summary>
        Previous,
        /// <summary>
        /// Восклицание
        /// </summary>
        Exclamation,
        /// <summary>
        /// Вопрос
        /// </summary>
        Question,
        /// <summary>
        /// Информация
        /// </summary>
        Information
    }
}
