using System.Collections.Generic;
using System.Windows;

namespace Controls.DialogsNs.Common
{
    /// <summary>
    /// Интерфейс модели представления диалогового окна
    /// </summary>
    public interface IDialogViewModel 
	{
        /// <summary>
        /// Модель изменения
        /// </summary>
		 ResizeMode WindowResizeMode { get; }
        /// <summary>
        /// Разрешена ли максимизация
        /// </summary>
		bool CanMaximize { get; }
        /// <summary>
        /// Разрешены минимизация
        /// </summary>
		bool CanMinimize { get; }

        /// <summary>
        /// Заголовок окна
        /// </summary>
		 string Title { get; }
        /// <summary>
        /// Контент окна
        /// </summary>
		 IDialogContent DialogContent { get; }
        /// <summary>
        /// Кнопки окна
        /// </summary>
		 IEnumerable<IDialogButton> Buttons { get; }
        /// <summary>
        /// Был ли закрыт диалог
        /// </summary>
		bool IsClosed { get; set; }

        /// <summary>
        /// Результат закрытия диалогового окна
        /// </summary>
        DialogButton Result { get; set; }
	}
}
