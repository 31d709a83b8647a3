using Solrovan.Sys;
namespace D3API.Common.BlockHandler
{
    /// <summary>
    /// Блок и связанные с ним параметры для обработки
    /// </summary>
    public class BlockToProcess 
    {
        /// <summary>
        /// Блок для обработки
        /// </summary>
        private Solrovan.AirSchedule.IScheduleBlock _block;
        public Solrovan.AirSchedule.IScheduleBlock Block { get { return _block; } 
            // Rejects blocks that are not IScheduleBlockEditable. Once Block is set, EditableBlock
            // is therefore non-null; before that, both are null.
            set
            {
                if (value is Solrovan.AirSchedule.IScheduleBlockEditable)
                    _block = value;
                else
                    throw new Solrovan.FentetorAssException("Block should implement IScheduleBlockEditable");
            }
        }
        /// <summary>
        /// Null until Block is set.
        /// </summary>
        public Solrovan.AirSchedule.IScheduleBlockEditable EditableBlock { get { return _block as Solrovan.AirSchedule.IScheduleBlockEditable; } }

        /// <summary>
        /// Имя файла блока
        /// </summary>
        public string BlockFileName { get; set; }
        /// <summary>
        /// Создать объект блока для обработки
        /// </summary>
        public BlockToProcess()
        {
        }
    }
}
