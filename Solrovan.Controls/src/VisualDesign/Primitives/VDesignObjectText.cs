/*
 * Design primitive that draws text inside its rectangle with a settable font name, size, color,
 * weight and alignment. At draw time the font size is multiplied by the drawing surface's scale
 * percentage, so the text grows and shrinks with the rest of the design. A single alignment value
 * is used for both the horizontal and vertical directions within the rectangle.
 */
using System;
using System.Drawing;
using Solrovan.VisualDesign.ControlModel;

namespace Solrovan.VisualDesign.Primitives
{
  [Serializable]
  public class VDesignObjectText : AVDesignControlObject
  {
    #region Поля класса 
    private String _Text;

    private Boolean _fontBold = false;
    private Single _fontSize = 10;
    private Color _fontColor = Color.Black;
    private String _fontName = "Alial";
    /// <summary>
    /// Far alignment puts the text at the right and bottom of the rectangle by default, because the
    /// same value sets both horizontal and vertical alignment.
    /// </summary>
    private StringAlignment _textAlign = StringAlignment.Far;
    #endregion Поля класса 

    #region Конструкторы класса
    public VDesignObjectText()
    {

    }

    public VDesignObjectText(IVDesignProperties Parent, String Key)
      : base(Parent, Key)
    {

    }
    #endregion Конструкторы класса 

    #region Методы класса 
    #region Смена класса объекта 
    public override void DrawToGraphics(Graphics Source, Rectangle Rect)
    {
      FontStyle str = FontStyle.Regular;

      if (_fontBold)
      {
        str = FontStyle.Bold;
      }

      // Mashtab is a percentage, so dividing by 100 turns it back into a factor: size 10 at
      // Mashtab 150 gives a 15-point font.
      Font tFont = new Font(_fontName, _fontSize * DesignDraw.Mashtab/100, str);

      SolidBrush toBrush = new SolidBrush(_fontColor);
      StringFormat tFormat = new StringFormat();
      tFormat.LineAlignment = TextAlignment;
      tFormat.Alignment = TextAlignment;
      
      // DrawString lays the text out within Rect, using the format for its position in both
      // directions.
      Source.DrawString(_Text, tFont, toBrush,Rect,tFormat);
     
    }
    #endregion Смена класса объекта 
    #endregion Методы класса 

    #region Свойства класса 
    public String Text
    {
      get { return _Text; }
      set { _Text = value; }
    }

    public Single FontSize 
    {
      get { return _fontSize; }
      set
      {
        if (_fontSize == value)
          return;

        _fontSize = value;
      }
    }
    public Color FontColor
    {
      get { return _fontColor; }
      set
      {
        if (_fontColor == value)
          return;

        _fontColor = value;
      }
    }

    public Boolean FontBold
    {
      get { return _fontBold; }
      set
      {
        if (_fontBold == value)
          return;

        _fontBold = value;
      }
    }

    public String FontName
    {
      get { return _fontName; }
      set
      {
        if (_fontName == value)
          return;

        _fontName = value;
      }
    }

    public StringAlignment TextAlignment
    {
      get { return _textAlign; }
      set
      {
        if (_textAlign == value)
          return;

        _textAlign = value;
      }
    }
    #endregion Свойства класса 
  }
}
