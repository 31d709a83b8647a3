/*
 * Design primitive that draws an arrow along the diagonal of its rectangle, from top-left to
 * bottom-right, or the other way when Reverse is set. Line color and width come from its own
 * settable fields. A new ArrowRenderer is built on each draw with the same settings the base
 * drawing class uses.
 */
using System;
using System.Drawing;
using Solrovan.VisualDesign.ControlModel;

namespace Solrovan.VisualDesign.Primitives
{
  [Serializable]
  public class VDesignObjectArrowLine : AVDesignControlObject
  {
    #region Поля класса 
    private Boolean _isReverse = false;
    private Color _color = Color.Black;
    private Single _width = 1;
    #endregion Поля класса 

     #region Конструкторы класса 
    public VDesignObjectArrowLine()
    {
      
    }
      
    public VDesignObjectArrowLine(IVDesignProperties Parent, String Key)
      : base(Parent, Key)
    { }
    #endregion Конструкторы класса 
    #region Методы класса 
    #region Смена класса объекта 
    /// <summary>
    /// Example: Rect 10,10 30x20 draws between (10, 10) and (40, 30); Reverse passes the same two
    /// points in the opposite order.
    /// </summary>
    public override void DrawToGraphics(Graphics Source, Rectangle Rect)
    {
      ArrowRenderer ArrowDrawing = new ArrowRenderer(10, 0.3926991f, true);
      ArrowDrawing.SetThetaInDegrees(45.0f);

      Pen LinePen = new Pen(_color, _width);
      SolidBrush LineBrush = new SolidBrush(_color);

      if (!_isReverse)
        ArrowDrawing.DrawArrow(Source, LinePen, LineBrush, Rect.X, Rect.Y, Rect.X + Rect.Width, Rect.Y + Rect.Height);
      else
        ArrowDrawing.DrawArrow(Source, LinePen, LineBrush, Rect.X + Rect.Width, Rect.Y + Rect.Height, Rect.X, Rect.Y);
    }
    #endregion Смена класса объекта 
    #endregion Методы класса 

    #region Свойства класса 
    public Boolean Reverse
    {
      get { return _isReverse; }
      set
      {
        if (_isReverse == value)
          return;

        _isReverse = value;
      }
    }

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
