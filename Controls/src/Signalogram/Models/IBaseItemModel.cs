using System;
using System.ComponentModel;

namespace Controls.Signalogram.Models
{
    /// <summary>
    /// Элемент модели осциллограммы
    /// </summary>
    public interface IBaseItemModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Время левой границы данных в осциллограмме
        /// </summary>
        TimeSpan T0 { get; set; }

        /// <summary>
        /// Время окончания данных в осциллограмме
        /// </summary>
        TimeSpan Tk { get; set; }

        /// <summary>
        /// Изменение границ данных
        /// </summary>
        /// <param name="t0">Время левой границы данных в осциллограмме</param>
        /// <param name="tk">Время правой границы данных в осциллограмме</param>
        void ChangeTime(TimeSpan t0, TimeSpan tk);

        /// <summary>
        /// Изменение границ данных с помощью смещения
        /// </summary>
        /// <param name="dt">Смещение</param>
        void AddTime(TimeSpan dt);
    }
}
