using System;
using System.Drawing;

namespace storm.controls.planningGrid
{
  /// <summary>
  /// Describes the styles to be applied to a trailer's title.
  /// </summary>
  [Serializable()]
  public class PlanningGridTrailerStyle
  {
    /// <summary>
    /// The text color of the trailer.
    /// </summary>
    public readonly Color Color;
    /// <summary>
    /// The boldness of the trailer's text.
    /// </summary>
    public readonly bool? Bold;
    /// <summary>
    /// The italics of the trailer's text.
    /// </summary>
    public readonly bool? Italic;
    /// <summary>
    /// Whether the trailer's text is underlined.
    /// </summary>
    public readonly bool? Underline;

    /// <summary>
    /// Every field is readonly, so a style cannot change after it is built.
    /// </summary>
    public PlanningGridTrailerStyle(Color color, bool? bold = null, bool? italic = null, bool? underline = null)
    {
      Color = color;
      Bold = bold;
      Italic = italic;
      Underline = underline;
    }

    /// <summary>
    /// Returns a VirtualFont that describes this style.
    /// </summary>
    public VirtualFont GetFont() { return new VirtualFont(null, null, Bold, Italic, Underline); }

    /// <summary>
    /// Returns a real font that describes this style. The base font is the default, but overridden by the attributes in this instance.
    /// </summary>
    public Font GetRealFont()
    {
      // Family and size come from the system default because MakeRealFont needs a size. Only the
      // set style flags override it.
      VirtualFont t = new VirtualFont(SystemFonts.DefaultFont.FontFamily.Name, VirtualFont.DefaultFontSize, Bold, Italic, Underline);
      return t.MakeRealFont();
    }
  }
}
