using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace D3API.Common.Forms
{
    /// <summary>
    /// Помощник работы с рабочим столом
    /// </summary>
    public static class DesktopHelper
    {
        /// <summary>
        /// Скорректировать положение и размеры. Если алгоритм корректирует размеры или положение, то вернет true: в этом случае пользовательские настройки не будут некорректно восстановлены на другом разрешении
        /// </summary>
        /// <param name="src_left"></param>
        /// <param name="src_top"></param>
        /// <param name="src_width"></param>
        /// <param name="src_height"></param>
        /// <param name="min_overlap">Минимальное перекрытие области с экраном</param>
        /// <returns></returns>
        public static bool Bound(ref int src_left, ref int src_top, ref int src_width, ref int src_height, int min_overlap=16)
        {
            // Leaves everything untouched and returns false when some screen's working area
            // overlaps the rectangle by at least min_overlap pixels in both width and height.
            Rectangle res = new Rectangle(src_left, src_top, src_width, src_height);
            foreach(Screen s in Screen.AllScreens)
            {
                Rectangle inter = Rectangle.Intersect(s.WorkingArea, res);
                if((inter.Width>=min_overlap) && (inter.Height>=min_overlap))
                {
                    return false;
                }
            }
            // Otherwise the window is centred on the primary working area, keeping its size.
            // Example: area 0,0 1920x1040 and window 800x600 give left 560, top 220.
            Rectangle main = Screen.PrimaryScreen.WorkingArea;
            int xc = main.Left+main.Width/2;
            int yc = main.Top+main.Height/2;
            Rectangle dest = new Rectangle(xc-res.Width/2, yc - res.Height/2, res.Width, res.Height);
            // Only left and top are clamped, so a window larger than the area still keeps its
            // top-left corner on screen. Width and height are never changed.
            if (dest.X < main.Left) dest.X = main.Left;
            if (dest.Y < main.Top) dest.Y = main.Top;
            src_left = dest.Left;
            src_top = dest.Top;
            return true;
        }
        /// <summary>
        /// Скорректировать положение и размеры. Если алгоритм корректирует размеры или положение, то вернет true: в этом случае пользовательские настройки не будут некорректно восстановлены на другом разрешении
        /// </summary>
        /// <param name="src_left"></param>
        /// <param name="src_top"></param>
        /// <param name="src_width"></param>
        /// <param name="src_height"></param>
        /// <param name="min_overlap">Минимальное перекрытие области с экраном</param>
        /// <returns></returns>
        public static bool Bound(ref double src_left, ref double src_top, ref double src_width, ref double src_height, int min_overlap = 16)
        {
            // The casts truncate fractions toward zero.
            int left = (int)src_left;
            int top = (int)src_top;
            int width = (int)src_width;
            int height = (int)src_height;
            bool res=Bound(ref left, ref top, ref width, ref height, min_overlap);
            // On false the double values stay exactly as passed, fractions included.
            if (!res) return false;
            src_left = left;
            src_top = top;
            src_width = width;
            src_height = height;
            return true;
        }
    }
}
