/*
 * Timeline block item carrying a text and a BlockTypes kind, neither of which raises change
 * notification.
 */
namespace Controls.Signalogram.Models
{
    using TORBEVIA.Schedule.Types;
    using System;
    using System.Windows;

    public class BlockItemModel : BaseItemModel
    {
        public string Text
        {
            get; set;
        }

        public BlockTypes Type
        {
            get; set;
        }
    }
}
