namespace TORBEVIA.Schedule.Types
{
    using System;
    using CommonAttributes.PropertyEditor;
    using TORBEVIA.Media.Properties;

    /// <summary>
    /// Текст фонограммы
    /// </summary>
    [Tab("MediaText", typeof(Resources), Order = 5)]
    [GroupForTab("GroupProp", typeof(Resources), "MediaText")]
    public interface IMediaText : ICloneable
    {
        #region Properties
        /// <summary>
        /// Текст фонограммы
        /// </summary>
        string Text { get; set; }

        #endregion
    }
}
