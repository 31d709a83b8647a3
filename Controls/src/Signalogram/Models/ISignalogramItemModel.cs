using System.Threading.Tasks;
using TORBEVIA.Media;

namespace Controls.Signalogram.Models
{
    /// <summary>
    /// Модель элемента для отображения осцилограммы
    /// </summary>
    public interface ISignalogramItemModel : IBaseItemModel
    {
        /// <summary>
        /// Описание записи осциллограммы
        /// </summary>
        SignalogramInfo SignalogramInfo { get; set; }

        /// <summary>
        /// Путь к данным
        /// </summary>
        string Url { get; set; }

        /// <summary>
        /// Запрос
        /// </summary>
        SignalogramRequest Request { get; set; }

        /// <summary>
        /// Данные осциллограммы
        /// </summary>
        ISignalogramData SignalogramData { get; set; }

        /// <summary>
        /// Таск, который загружает данные
        /// </summary>
        Task Task { get; set; }
    }
}
