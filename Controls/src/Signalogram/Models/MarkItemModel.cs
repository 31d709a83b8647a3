/*
 * Timeline mark item with a label text.
 */
namespace Controls.Signalogram.Models
{
    using System.Windows;

    public class MarkItemModel : BaseItemModel
    {
        public string Text
        {
            get; set;
        }
    }
}
