using System;
using System.Collections.Generic;
using System.Drawing;


namespace ImagePrinter
{
    /// <summary>
    /// Prints a text on an image
    /// </summary>
    class ImagePrinter
    {
        
        private static Font defaultFont;

        private Font font;

        static ImagePrinter()
        {
            // Every new instance starts with this shared font; changing DefaultFont affects only
            // instances created afterwards.
            DefaultFont = new Font(FontFamily.GenericMonospace, 12);
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public ImagePrinter()
        {
            Font = DefaultFont;
        }
        
        /// <summary>
        /// Creates an image containing the specified text
        /// </summary>
        /// <param name="lines">Lines of text to be printed in the image</param>
        /// <returns>the image containing the text</returns>
        public Image Print(IEnumerable<string> lines)
        {
            // The tallest line height is used as the step for every line, so lines are spaced
            // evenly.
            float char_height = 0;
            float char_width = 0;            
            // The lines are enumerated twice, once to measure and once to draw, so the sequence
            // has to give the same lines both times.
            int line_count = 0;

            // Calculate the image's size
            using (Graphics graph = Graphics.FromHwnd(IntPtr.Zero))
            foreach (string line in lines)
            {
                SizeF size = graph.MeasureString(line, Font);
                char_height = Math.Max(char_height, size.Height);
                char_width = Math.Max(char_width, size.Width);
                line_count++;
            }

            // Create the image
            Image image = new Bitmap((int) Math.Ceiling(char_width) + 10, line_count * (int) Math.Ceiling(char_height) + 10);
            using (Graphics graph = Graphics.FromImage(image))
            {
                    graph.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, image.Width, image.Height));

                // The text starts 5 pixels down to match the margin added to the image size.
                float y = 5;
                    using (Brush brush = new SolidBrush(Color.Black))
                    {
                    // Write the text onto the image
                    foreach (string line in lines)
                    {
                        graph.DrawString(line, Font, brush, 5, y);
                        y += char_height;
                    }
                }
            }
            return image;
        }        

        /// <summary>
        /// The default font used in the images
        /// </summary>
        public static Font DefaultFont
        {
            get { return ImagePrinter.defaultFont; }
            set { ImagePrinter.defaultFont = value; }
        }

        /// <summary>
        /// The font used in the images
        /// </summary>
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }
    }
}
