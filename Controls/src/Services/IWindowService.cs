using System;
using Controls.DialogsNs.Common;

namespace Controls.Services
{
    /// <summary>
    /// Интерфейс сервиса для отображения окон
    /// </summary>
    public interface IWindowService
    {
        /// <summary>
		/// Метод вызова диалога пользователя 
		/// </summary>
		/// <typeparam name="T">Модель окна</typeparam>
		/// <param name="viewModel">Вид окна</param>
		/// <returns>Возвращает результат диалога</returns>
		bool ShowDialog<T>(T viewModel) where T : IDialogViewModel;

		/// <summary>
		/// Метод вызова диалога пользователя  с получением результата
		/// </summary>
		/// <typeparam name="T">Модель окна</typeparam>
		/// <param name="viewModel">Вид окна</param>
		/// <returns>Возвращает результат диалога</returns>
		DialogButton ShowDialogRes<T>(T viewModel) where T: IDialogViewModel;

		/// <summary>
		/// Метод вызова окна ошибки
		/// </summary>
		/// <param name="error">Ошибка в виде текста</param>
		void ShowError(String error);

    }
}
