/*
 * Renders SVG markup into frozen WPF BitmapImage objects and can recolour it first. Each public
 * method opens an SvgDocument from XML or from a file path, then walks its element tree through
 * the private ChangeSvgFill overloads to replace solid fill and stroke colours. It then draws the
 * document to a System.Drawing bitmap of the requested size and encodes that bitmap as PNG into a
 * memory stream, which WPF decodes. The two-colour variants swap only paints that match a source
 * colour, while the one-colour variant repaints every solid paint.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using Svg;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Drawing;

namespace BriraVik.NewDesign.Utils.ImageUtils.Converters
{
    public static class SvgConverter
    {
        #region SVG + BitmapImage

        public static BitmapImage ToBitmapImage(this XmlDocument xml_document, int width, int height,
            System.Drawing.Color source_color, System.Drawing.Color replace_color)
        {
            var document = Svg.SvgDocument.Open(xml_document);
            // When both colours are equal the tree walk is skipped, since replacing a colour with
            // itself changes nothing.
            if (source_color != replace_color)
            {
                ChangeSvgFill(document, source_color, replace_color);
            }
            using (var bitmap = document.Draw(width, height))
            using (var bitmapStream = new MemoryStream())
            {
                bitmap.Save(bitmapStream, System.Drawing.Imaging.ImageFormat.Png);
                // Save leaves the stream at its end, so rewinding lets the BitmapImage decode from
                // the first byte.
                bitmapStream.Position = 0;

                var memoryImage = new BitmapImage();
                memoryImage.BeginInit();
                memoryImage.StreamSource = bitmapStream;
                // OnLoad makes EndInit read the whole stream at once, so the image stays valid
                // after the using block disposes the stream.
                memoryImage.CacheOption = BitmapCacheOption.OnLoad;
                memoryImage.EndInit();
                // Freezing makes the image read-only and usable from threads other than the one
                // that created it.
                memoryImage.Freeze();
                bitmapStream.Close();
                return memoryImage;
            }
        }

        public static BitmapImage ToBitmapImage(this XmlDocument xml_document, int width, int height,
            System.Drawing.Color replace_color)
        {
            var document = Svg.SvgDocument.Open(xml_document);
            // Unlike the other overload, this one sets the document's own size before drawing and
            // recolours every solid paint whatever its current colour.
            document.Height = height;
            document.Width = width;
            ChangeSvgFill(document, replace_color);
            using (var bitmap = document.Draw(width, height))
            using (var bitmapStream = new MemoryStream())
            {
                bitmap.Save(bitmapStream, System.Drawing.Imaging.ImageFormat.Png);
                bitmapStream.Position = 0;

                var memoryImage = new BitmapImage();
                memoryImage.BeginInit();
                memoryImage.StreamSource = bitmapStream;
                memoryImage.CacheOption = BitmapCacheOption.OnLoad;
                memoryImage.EndInit();
                memoryImage.Freeze();
                bitmapStream.Close();
                return memoryImage;
            }
        }

        public static BitmapImage LoadImage(string path, int width, int height, System.Drawing.Color source_color,
            System.Drawing.Color replace_color)
        {
            // This follows the same pipeline as the XmlDocument overload, but reads the SVG from a
            // file path.
            var document = Svg.SvgDocument.Open(path);
            if (source_color != replace_color)
            {
                ChangeSvgFill(document, source_color, replace_color);
            }
            using (var bitmap = document.Draw(width, height))
            using (var bitmapStream = new MemoryStream())
            {
                bitmap.Save(bitmapStream, System.Drawing.Imaging.ImageFormat.Png);
                bitmapStream.Position = 0;

                var memoryImage = new BitmapImage();
                memoryImage.BeginInit();
                memoryImage.StreamSource = bitmapStream;
                memoryImage.CacheOption = BitmapCacheOption.OnLoad;
                memoryImage.EndInit();
                memoryImage.Freeze();
                bitmapStream.Close();
                return memoryImage;
            }
        }

        #endregion SVG + BitmapImage

        #region PRIVATE SVG AUXILIARY METHODS

        private static void ChangeSvgFill(SvgDocument document, System.Drawing.Color source_color,
            System.Drawing.Color replace_color)
        {
            // Only the document's direct children are visited here, and each call below recurses
            // into deeper elements.
            foreach (var element in document.Children)
            {
                ChangeSvgFill(element, source_color, replace_color);
            }
        }

        private static void ChangeSvgFill(SvgDocument document, System.Drawing.Color replace_color)
        {
            foreach (var element in document.Children)
            {
                ChangeSvgFill(element, replace_color);
            }
        }

        /// <summary>
        /// Changes the fill color of the fills of the elements of an SVG document
        /// </summary>
        /// <param name="element">Targeted SVG element</param>
        /// <param name="source_color">Source color [Color.Black, Color.White, etc]</param>
        /// <param name="replace_color">Replace color [Color.Black, Color.White, etc]</param>
        private static void ChangeSvgFill(SvgElement element, System.Drawing.Color source_color,
            System.Drawing.Color replace_color)
        {
            // Elements that are not SvgVisualElement get no paint change, but their children are
            // still walked below.
            var visual_element = element as SvgVisualElement;

            if (visual_element != null)
            {
                // Only flat SvgColourServer paints are compared. Gradients and other paint servers
                // fail the cast and stay unchanged, and SvgPaintServer.None is skipped.
                var fill = visual_element.Fill as SvgColourServer;
                if (visual_element.Fill != SvgPaintServer.None && fill != null)
                {
                    var fill_color = fill.Colour;
                    // ToArgb compares the numeric colour, so a named Color.Black matches a colour
                    // built from ARGB 255,0,0,0.
                    if (fill_color.ToArgb() == source_color.ToArgb())
                    {
                        visual_element.Fill = new SvgColourServer(replace_color);
                    }
                }

                // Strokes are matched and replaced by the same rule as fills, independently of
                // them.
                var stroke = visual_element.Stroke as SvgColourServer;
                if (visual_element.Stroke != SvgPaintServer.None && stroke != null)
                {
                    var fill_color = stroke.Colour;
                    if (fill_color.ToArgb() == source_color.ToArgb())
                    {
                        visual_element.Stroke = new SvgColourServer(replace_color);
                    }
                }
            }

            // Leaf elements end the recursion; otherwise every descendant is visited depth first.
            if (element.Children.Count <= 0) return;
            foreach (var child in element.Children)
            {
                ChangeSvgFill(child, source_color, replace_color);
            }
        }

        /// <summary>
        /// Changes the fill color of the fills of the elements of an SVG document
        /// </summary>
        /// <param name="element">Targeted SVG element</param>
        /// <param name="replace_color">Replace color [Color.Black, Color.White, etc]</param>
        private static void ChangeSvgFill(SvgElement element, System.Drawing.Color replace_color)
        {
            var visual_element = element as SvgVisualElement;
            if (visual_element != null)
            {
                // Any solid fill or stroke is replaced whatever its colour, while None and
                // non-solid paint servers are kept, so transparent areas stay transparent.
                var fill = visual_element.Fill as SvgColourServer;
                if (visual_element.Fill != SvgPaintServer.None && fill != null)
                {
                    visual_element.Fill = new SvgColourServer(replace_color);
                }

                var stroke = visual_element.Stroke as SvgColourServer;
                if (visual_element.Stroke != SvgPaintServer.None && stroke != null)
                {
                    visual_element.Stroke = new SvgColourServer(replace_color);
                }
            }

            if (element.Children.Count <= 0) return;
            foreach (var child in element.Children)
            {
                ChangeSvgFill(child, replace_color);
            }
        }

        #endregion PRIVATE SVG AUXILIARY METHODS
    }
}
