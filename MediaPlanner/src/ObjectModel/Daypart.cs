using System;
using System.ComponentModel;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Time range with weekday and block-type filters. By default every weekday and every listed
    /// block type is enabled.
    /// </summary>
    public class Daypart : BusinessEntity, ICloneable
    {
        #region Properties

        /// <summary>
        /// Идентификатор тарифной сетки, к которой принадлежит диапазон.
        /// </summary>
        public int TariffScaleId { get; set; }

        /// <summary>
        /// Наименование.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Начало.
        /// </summary>
        public TimeSpan? TimeStart { get; set; }
        
        /// <summary>
        /// Конец.
        /// </summary>
        public TimeSpan? TimeEnd { get; set; }

        /// <summary>
        /// Типы блоков.
        /// </summary>
        [Browsable(false)]
        public GridBlockType BlockTypes { get; set; }
        
        /// <summary>
        /// Дни недели.
        /// </summary>
        [Browsable(false)]
        public int WeekDays { get; set; }

        /// <summary>
        /// Скрывать пустые строки.
        /// </summary>
        public bool HideEmptyRows
        {
            get;
            set;
        }

        /// <summary>
        /// Скрывать пустые столбцы.
        /// </summary>
        public bool HideEmptyColumns
        {
            get;
            set;
        }
        #endregion

        #region Constructors
        
        /// <summary>
        /// Конструктор.
        /// </summary>
        public Daypart()
        {
            Initialize();
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        public Daypart(int id) : base(id)
        {
            Initialize();
        }

        #endregion

        #region Private methods

        private void Initialize()
        {
            // 127 is seven bits, one per day from Monday (bit 0) to Sunday (bit 6), so all days
            // are enabled.
            WeekDays = 127;
            BlockTypes = GridBlockType.Advertisement |
                         GridBlockType.News |
                         GridBlockType.Show |
                         GridBlockType.Music |
                         GridBlockType.Undefined;
        }

        /// <summary>
        /// Позиция бита дня недели (понедельник - 0).
        /// </summary>
        /// <param name="day_of_week">День недели.</param>
        /// <returns>Позиция бита.</returns>
        private int DayOfWeekToPosition(DayOfWeek day_of_week)
        {
            switch (day_of_week)
            {
                case DayOfWeek.Monday:
                    return 0;
                case DayOfWeek.Tuesday:
                    return 1;
                case DayOfWeek.Wednesday:
                    return 2;
                case DayOfWeek.Thursday:
                    return 3;
                case DayOfWeek.Friday:
                    return 4;
                case DayOfWeek.Saturday:
                    return 5;
                case DayOfWeek.Sunday:
                    return 6;
                default:
                    // Never reached for a valid DayOfWeek. An out-of-range value falls back to the
                    // Monday bit.
                    return 0;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Установка состояния флага дня недели.
        /// </summary>
        /// <param name="day_of_week">День недели.</param>
        /// <param name="enabled">Состояние.</param>
        public void SetWeekDay(DayOfWeek day_of_week, bool enabled)
        {
            int position = DayOfWeekToPosition(day_of_week);
            // Example: turning Wednesday off in 127 clears bit 2, which gives 123.
            WeekDays = enabled ?
                       WeekDays | (1 << position) :
                       WeekDays & ~(1 << position);
        }

        /// <summary>
        /// Определяет установлен ли флаг дня недели.
        /// </summary>
        /// <param name="day_of_week">День недели.</param>
        /// <returns>Состояние.</returns>
        public bool CheckWeekDay(DayOfWeek day_of_week)
        {
            return (WeekDays & (1 << DayOfWeekToPosition(day_of_week))) != 0;
        }

        /// <summary>
        /// Установка состояния флагов типов блоков.
        /// </summary>
        /// <param name="grid_block_type">Тип блока.</param>
        /// <param name="enabled">Состояние.</param>
        public void SetBlockType(GridBlockType grid_block_type, bool enabled)
        {
            BlockTypes = enabled ?
                       BlockTypes | grid_block_type :
                       BlockTypes & ~grid_block_type;
        }

        /// <summary>
        /// Определяет установлен ли указанный флаг типа блока.
        /// </summary>
        /// <param name="grid_block_type">Тип блока.</param>
        /// <returns>Состояние.</returns>
        public bool CheckBlockType(GridBlockType grid_block_type)
        {
            // When the argument combines several flags, HasFlag is true only if all of them are
            // set.
            return BlockTypes.HasFlag(grid_block_type);
        }

        /// <summary>
        /// Проверяет время на попадание в диапазон.
        /// </summary>
        public bool CheckTime(TimeSpan time)
        {
            // Both bounds are inclusive. A null bound leaves that side open, so with both null
            // every time passes.
            return (TimeStart != null && time < TimeStart) ||
                    (TimeEnd != null && time > TimeEnd) ? false : true;
        }
                
        #endregion

        /// <summary>
        /// Копировать.
        /// </summary>
        /// <returns>Копия диапазона.</returns>
        public object Clone()
        {
            // The copy leaves out TariffScaleId, HideEmptyRows and HideEmptyColumns. TariffScaleId
            // gets 0 and both flags get false. New properties must be added here by hand.
            return new Daypart
            {
                Id = Id,
                Name = Name,
                TimeStart = TimeStart,
                TimeEnd = TimeEnd,
                BlockTypes = BlockTypes,
                WeekDays = WeekDays
            };
        }
    }
}
