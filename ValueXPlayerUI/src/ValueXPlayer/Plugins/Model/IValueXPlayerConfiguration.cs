namespace ValueXPlayer.Plugins.Model
{
    /// <summary>
    /// Settings for one monitored player. The dialog grid shows each property as a column; the
    /// state is read-only here and is filled from the remote factory.
    /// </summary>
    interface IValueXPlayerConfiguration
    {
        /// <summary>
        /// Идентификатор отправителя события (Отправитель события, обычно имя расписания, с которым работает плеер)
        /// </summary>
        string EventSender { get; set; }

        /// <summary>
        /// Хост отправителя события (Компьютер на шине, отпарвляющий событие)
        /// </summary>
        string EventSenderHost { get; set; }

        /// <summary>
        /// Shown in the grid's schedule column; no separate rule for it appears here.
        /// </summary>
        string ScheduleName { get; set; }

        /// <summary>
        /// Идентификатор получателя (Модуль-приёмник событий)
        /// </summary>
        string RecieverModule { get; set; }

        /// <summary>
        /// Хост получателя события (Компьютер на шине, который должен быть получателем события)
        /// </summary>
        string RecieverHost { get; set; }

        /// <summary>
        /// Идентификатор переменнной получателя для записи изменений даннных получателя (Поле модуля-приёмника событий, которое будет читать ReceiverHost)
        /// </summary>
        string RecieverVariable { get; set; }

        /// <summary>
        /// Обязательное кол-во элементов плей-листа
        /// </summary>
        int RequireElementCount { get; set; }

        /// <summary>
        /// Значения режима плеера
        /// </summary>
        ValueXPlayerState ValueXPlayerState { get; }
    }
}
