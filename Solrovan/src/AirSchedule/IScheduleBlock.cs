using System;
using System.Collections;

namespace Solrovan.AirSchedule
{
    /// <summary>
    /// A schedule block. It is also a value container and is enumerable, serializable and
    /// cloneable. Edits go through IScheduleBlockEditable.
    /// </summary>
    public interface IScheduleBlock : IValueContainer, IEnumerable, IVCSerializable, ICloneable
    {
        /// <summary>
        /// Can be none, playout or retranslation block type
        /// </summary>
        EBlockBehaviour BlockBehaviour { get; set; }

        /// <summary>
        /// Get block type
        /// </summary>
        int Type { get; set; }

        /// <summary>
        /// Get block flags
        /// </summary>
        uint Flags { get; set; }

        /// <summary>
        /// Get block retranslation event flags
        /// </summary>
        uint RetrFlags { get; set; }

        /// <summary>
        /// Content version
        /// </summary>
        int ContentVersion { get; }

        /// <summary>
        /// Время в секундах со 100 дней начало блока
        /// </summary>
        int Time { get; set; }

        /// <summary>
        /// Get/set min time delta for retranslation block.
        /// </summary>
        int DeltaTimeMin { get; set; }

        /// <summary>
        /// Get/set max time delta for retranslation block.
        /// </summary>
        int DeltaTimeMax { get; set; }

        /// <summary>
        /// Размер рекламной части
        /// </summary>
        int Size { get; set; }

        /// <summary>
        /// Размер рекламной части, но уже по факту (если блок частично ручной)
        /// </summary>
        int RealSize { get; set; }

        /// <summary>
        /// Имя блока
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Дополнительный комментарий
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// A free-text description, separate from Name and Comment.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Имя блока
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Глобальный идентификатор блока
        /// </summary>
        uint GlobalId { get; set; }

        /// <summary>
        /// The media elements of the block. The block itself is also IEnumerable.
        /// </summary>
        IEnumerable Elements { get; }

        /// <summary>
        /// Информация о том, что блок является клоном другого объекта
        /// По какой то причине если блок - груз то этот объект будет NULL
        /// </summary>
        IBlockCloneInfo CloneInfo { get; set; }
    }

    /// <summary>
    /// Edit session for a block. BeginEdit must succeed before elements are inserted or removed,
    /// and each session ends with either EndEdit or CancelEdit.
    /// </summary>
    public interface IScheduleBlockEditable
    {
        /// <summary>
        /// Returns false when editing cannot start. The edit info records who made the change and
        /// why.
        /// </summary>
        bool BeginEdit(FileEditInfo edit_info);
        void CancelEdit();
        void EndEdit();
        bool IsEdit();

        /// <summary>
        /// Inserts before the element with the given id. in_block_id is 0 by default.
        /// </summary>
        void InsertElement(IMediaElem elem, uint before_elem_id, uint in_block_id = 0);
        void RemoveElement(uint media_elem_id);
    }
}
