/*
 * Converts colors between System.Drawing and WPF by copying the A, R, G and B bytes unchanged, and
 * converts between those colors and WPF solid brushes.
 */
using WPFColor = System.Windows.Media.Color;
using WinformsColor = System.Drawing.Color;
using System.Windows.Media;
using System.Windows.Controls;


namespace ControlSettings.Helpers
{
   public class ColorHelper
   {
      public static WPFColor FromWinForms(WinformsColor color)
      {
         return WPFColor.FromArgb(color.A, color.R, color.G, color.B);
      }

      public static WinformsColor FromWPF(WPFColor color)
      {
         return WinformsColor.FromArgb(color.A, color.R, color.G, color.B);
      }

      /// <summary>
      /// Freezing makes the brush read-only, so it can be shared and used on other threads.
      /// </summary>
      public static SolidColorBrush GetBrush(WinformsColor color)
      {
         var wpfcolor = FromWinForms(color);
         var brush = new SolidColorBrush(wpfcolor);
         brush.Freeze();
         return brush;
      }

      /// <summary>
      /// Only solid brushes carry a single color. Null or any other brush type gives Black, so a
      /// gradient does not survive a round trip.
      /// </summary>
      public static WinformsColor GetColorFromBrush(Brush brush)
      {
         SolidColorBrush clrbrush = brush as SolidColorBrush;
         if (clrbrush == null)
            return System.Drawing.Color.Black;

         return FromWPF(clrbrush.Color);
      }
   }
}
