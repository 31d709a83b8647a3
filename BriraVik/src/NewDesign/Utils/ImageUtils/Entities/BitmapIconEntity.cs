/*
 * Rendered icon holding a BitmapImage, a colour stored as uint and a remote flag.
 */
using System.Windows.Media.Imaging;

namespace BriraVik.NewDesign.Utils.ImageUtils.Entities
{
    public class BitmapIconEntity : BaseIconEntity
    {
        public uint Color { get; set; }

        public BitmapImage Image { get; set; }

        public bool IsRemoteIcon { get; set; }
    }
}
