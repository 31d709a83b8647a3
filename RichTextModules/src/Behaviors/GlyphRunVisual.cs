/*
 * Pairs a glyph run with the visual that draws it and its bounds, so character positions can be
 * located on screen.
 */
using System.Windows;
using System.Windows.Media;

namespace RichTextModules.Behaviors
{
    public class GlyphRunVisual
    {
        public GlyphRunVisual(GlyphRun gr, Visual v, Rect b)
        {
            GlyphRun = gr;
            Visual = v;
            Bounds = b;
        }

        public GlyphRun GlyphRun { get; set; }

        public Visual Visual { get; set; }

        public Rect Bounds { get; set; }
    }
}
