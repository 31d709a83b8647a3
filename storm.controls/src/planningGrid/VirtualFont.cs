using System.Drawing;
using System.Collections.Generic;

namespace storm.controls.planningGrid
{
  /// <summary>
  /// Allows defining a font virtually (that is, a font not in graphics). Properties that are null are undefined.
  /// </summary>
  public sealed class VirtualFont
  {
    /// <summary>
    /// The font family this font is in. Null means undefined, or use the default font default font family.
    /// </summary>
    public readonly string Family;
    /// <summary>
    /// The size of the font. Null means undefined, or use the default font size.
    /// </summary>
    public readonly float? Size;
    /// <summary>
    /// Whether the trailer's text is bold. Null means undefined, or use the default font boldness.
    /// </summary>
    public readonly bool? Bold;
    /// <summary>
    /// Whether the trailer's text is italic. Null means undefined, or use the default font italic.
    /// </summary>
    public readonly bool? Italic;
    /// <summary>
    /// Whether the trailer's text is underlined. Null means undefined, or use the default font underline.
    /// </summary>
    public readonly bool? Underline;

    public VirtualFont(string family, float? size, bool? bold, bool? italic, bool? underline)
    {
      Family = family;
      Size = size;
      Bold = bold;
      Italic = italic;
      Underline = underline;
    }

    /// <summary>
    /// A default virtual font. All properties are null.
    /// </summary>
    public static readonly VirtualFont Default = new VirtualFont(null, null, null, null, null);

    /// <summary>
    /// Joins this font with another one, so any null options on this font are replaced with corresponding values of the other font..
    /// </summary>
    public VirtualFont Join(VirtualFont otherFont)
    {
      // Where the other font has a value, it wins. Where it is null, this font's value is kept.
      // Example: this Bold=true joined with other Bold=false gives false, and null with null stays
      // null.
      string family = otherFont.Family == null ? Family : otherFont.Family;
      float? size = otherFont.Size != null ? otherFont.Size : Size;
      bool? bold = otherFont.Bold != null ? otherFont.Bold : Bold;
      bool? italic = otherFont.Italic != null ? otherFont.Italic : Italic;
      bool? underline = otherFont.Underline != null ? otherFont.Underline : Underline;

      return new VirtualFont(family, size, bold, italic, underline);
    }

    /// <summary>
    /// Makes a real font described by this virtual font.
    /// </summary>
    public Font MakeRealFont()
    {
      // Null flags count as off, so an undefined Bold gives regular weight.
      FontStyle style = FontStyle.Regular;
      if (Bold == true) { style |= FontStyle.Bold; }
      if (Italic == true) { style |= FontStyle.Italic; }
      if (Underline == true) { style |= FontStyle.Underline; }
      // Size must be set. Casting a null float? throws InvalidOperationException.
      return new Font(Family, (float)Size, style);
    }

    /// <summary>
    /// Read once when the type is first used. Later changes to the system font are not seen, though
    /// callers can reassign this field.
    /// </summary>
    public static float DefaultFontSize = SystemFonts.DefaultFont.Size;
    public static Font DefaultFont() { return new Font(SystemFonts.DefaultFont.FontFamily, DefaultFontSize); }

    public static VirtualFont GetDefaultFont()
    {
      Font t = DefaultFont();
      // Every property is filled in here, so joining another font onto this one always yields a
      // fully defined font.
      return new VirtualFont(t.FontFamily.Name, t.Size, t.Bold, t.Italic, t.Underline);
    }

    public static bool operator ==(VirtualFont a, VirtualFont b)
    {
      if (ReferenceEquals(a, b)) { return true; }
      if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) { return false; }
      if (a.Family != b.Family) { return false; }
      if (a.Size != b.Size) { return false; }
      if (a.Bold != b.Bold) { return false; }
      if (a.Italic != b.Italic) { return false; }
      if (a.Underline != b.Underline) { return false; }
      return true;
    }
    public static bool operator !=(VirtualFont a, VirtualFont b) { return !(a == b); }

    public override bool Equals(object obj) { return (obj is VirtualFont) && ((VirtualFont)obj == this); }

    /// <summary>
    /// Mixes the five per-field hashes in a fixed order. Null fields use fixed constants, so equal
    /// fonts always hash the same.
    /// </summary>
    public override int GetHashCode()
    {
      List<int> hashes = new List<int>();

      hashes.Add(Family == null ? 9834574 : Family.GetHashCode());
      hashes.Add(Size == null ? 872983 : Size.GetHashCode());
      hashes.Add(Bold == null ? 5298742 : Bold.GetHashCode());
      hashes.Add(Italic == null ? 923421 : Italic.GetHashCode());
      hashes.Add(Underline == null ? 395872 : Underline.GetHashCode());

      int hash = 8572351;

      foreach (int h in hashes)
      {
        hash = (hash >> 2) ^ (hash << 30);
        hash ^= h;
      }

      return hash;
    }
  }
}
