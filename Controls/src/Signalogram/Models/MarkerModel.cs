/*
 * Timeline marker with only a start and end time.
 */
namespace Controls.Signalogram.Models
{
    using System.Windows;

    public class MarkerModel : BaseItemModel
    {

    }
}
