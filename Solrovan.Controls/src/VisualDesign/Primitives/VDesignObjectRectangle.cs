/*
 * Design primitive that draws a filled azure rectangle with a border whose color and width can be
 * set; the border fields are protected so the picture primitive can reuse them.
 */
using System;
using System.Drawing;
using Solrovan.VisualDesign.ControlModel;

namespace Solrovan.VisualDesign.Primitives
{
  [Serializable]
  public class VDesignObjectRectangle : AVDesignControlObject
  {
    #region Поля класса 
    protected Color _BorderColor = Color.Black;
    protected Single _BorderWidth = 1;
    #endregion Поля класса 

    #region Конструкторы класса
    public VDesignObjectRectangle()
    {
      
    }

    public VDesignObjectRectangle(IVDesignProperties Parent, String Key)
      : base(Parent, Key)
    {
      
    }
    #endregion Конструкторы класса 
    
    #region Методы класса 
    #region Смена класса объекта 
    public override void DrawToGraphics(Graphics Source, Rectangle Rect)
    {
      Pen BorderPen = new Pen(_BorderColor, _BorderWidth);
      SolidBrush FillBrush = new SolidBrush(Color.Azure);

      // The fill goes first so the border is drawn over its edge rather than being covered by it.
      Source.FillRectangle(FillBrush, Rect);
      Source.DrawRectangle(BorderPen, Rect);
    }
    #endregion Смена класса объекта 
    #endregion Методы класса 

    #region Свойства класса 
    public Color BorderColor
    {
      get { return _BorderColor; }
      set
      {
        // Color equality compares the stored color state, including whether the color was created
        // from a name, so colors that look the same may still be reassigned.
        if (_BorderColor == value)
          return;

        _BorderColor = value;
      }
    }
    
    public Single BorderWidth
    {
      get { return _BorderWidth; }
      set
      {
        if (_BorderWidth == value)
          return;

        _BorderWidth = value;
      }
    }
    #endregion Свойства класса 
  }
}
