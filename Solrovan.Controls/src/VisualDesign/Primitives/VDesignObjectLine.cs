/*
 * Design primitive that draws a straight line along the diagonal of its rectangle, using a color
 * and pen width it stores itself (black and 1 by default).
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Solrovan.VisualDesign.ControlModel;

namespace Solrovan.VisualDesign.Primitives
{
  [Serializable]
  public class VDesignObjectLine : AVDesignControlObject
  {
    #region Поля класса 
    private Color _color = Color.Black;
    private Single _width = 1;
    #endregion Поля класса

    #region Конструкторы класса 
    public VDesignObjectLine()
    {
      
    }
      
    public VDesignObjectLine(IVDesignProperties Parent, String Key)
      : base(Parent, Key)
    { }
    #endregion Конструкторы класса

    #region Методы класса 
    #region Смена класса объекта 
    /// <summary>
    /// Example: Rect 5,5 20x10 draws from (5, 5) to (25, 15); a negative width or height makes the
    /// line run left or up instead.
    /// </summary>
    public override void DrawToGraphics(Graphics Source, Rectangle Rect)
    {
      Pen LinePen = new Pen(_color, _width);

      Source.DrawLine(LinePen, Rect.X, Rect.Y, Rect.X + Rect.Width, Rect.Y + Rect.Height);
    }
    #endregion Смена класса объекта 
    #endregion Методы класса 

    #region Свойства класса 
    public Color Color
    {
      get { return _color; }
      set
      {
        if (_color == value)
          return;
        
        _color = value;
      }
    }
    
    public Single Width
    {
      get { return _width; }
      set 
      {
        if (_width == value)
          return;
        
        _width = value;
      }
    }
    #endregion Свойства класса 
  }
}
