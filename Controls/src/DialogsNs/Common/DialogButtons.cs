using System.Windows;

namespace Controls.DialogsNs.Common
{
    /// <summary>
    /// Логический тип кнопки окна сообщения
    /// </summary>
    public enum DialogButtons
    {
        /// <summary>
        /// Одна кнопка
        /// </summary>
        OK,
        /// <summary>
        /// Две кнопки
        /// </summary>
        OKCancel,
        /// <summary>
        /// Три кнопки
        /// </summary>
        AbortRetryIgnore,
        /// <summary>
        /// Три кнопки
        /// </summary>
        YesNoCancel,
        /// <summary>
        /// Две кнопки
        /// </summary>
        YesNo,
        /// <summary>
        /// Две кнопки
        /// </summary>
        RetryCancel
    }
}
