using System.Windows.Input;

namespace Controls.DialogsNs.Common
{
    /// <summary>
    /// Кнопка окна сообщения
    /// </summary>
    public interface IDialogButton
    {
        /// <summary>
        /// Левая иконка на кнопке
        /// </summary>
        DialogIcon? LeftIcon { get; set; }
        /// <summary>
        /// Правая иконка на кнопке
        /// </summary>
        DialogIcon? RightIcon { get; set; }
        /// <summary>
        /// Заголовок кнопки
        /// </summary>
		string Title { get;  }
        /// <summary>
        /// Комманда кнопки
        /// </summary>
		ICommand  ButtonCommand { get; set; }
        /// <summary>
        /// true, если после нажатия окно сообщения закроется
        /// </summary>
		bool IsCancel { get;  }
        /// <summary>
        /// Ключевая кнопка, сработает при любом нажатии Enter
        /// </summary>
		bool IsDefault { get;  }
        /// <summary>
        /// Связь с родителем
        /// </summary>
		IDialogViewModel Parent { get; set; }
        /// <summary>
        /// Кнопка в связи с окном сообщения
        /// </summary>
        DialogButton Button { get; set; }
    }
}
