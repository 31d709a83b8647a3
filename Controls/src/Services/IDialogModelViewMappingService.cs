using System;
using Controls.DialogsNs.Common;

namespace Controls.Services
{
    /// <summary>
    /// Интерфейс сервиса сопоставления вида модели в контекстном представлении и модели представления
    /// </summary>
    public interface IDialogModelViewMappingService
    {
        /// <summary>
        /// Получить сопоставление для модели представления
        /// </summary>
        /// <typeparam name="T">Модель представления</typeparam>
        /// <param name="viewModel">Модель представления</param>
        /// <exception cref="InvalidOperationException">
        /// Могут произойти исключения в случае отсутствия или неверного сопоставления
        /// </exception>
        /// <returns>Контекстное представление</returns>
        Type GetMapping<T>(T viewModel) where T: IDialogViewModel;

        /// <summary>
        /// Зарегистрировать сопоставление данной модели представления контекстному представлению.
        ///  
        /// Этот метод регистрирует сопоставление типа <see cref="IDialogViewModel"/> экземпляра <typeparamref name="TViewModel"/> 
        /// в контекстное представление типа <typeparamref name="TDialogView"/>.
        ///  
        ///  
        /// Если экземпляр <typeparamref name="TViewModel"/> или <typeparamref name="TDialogView"/> не указан, 
        /// сопоставление не будет зарегистрирован.
        ///  
        ///  
        /// Если сопоставление для типа в настоящее время уже существует, то сопоставление перезаписывается.
        /// </summary>
        /// <typeparam name="TDialogView">Тип контекстного представления</typeparam>
        void RegisterMapping<TViewModel, TDialogView>() where TViewModel : IDialogViewModel where TDialogView : System.Windows.Window;
    }
}
