/*
 * Design primitive that draws an ellipse filling its rectangle, with a light green fill and a
 * one-pixel black outline.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Solrovan.VisualDesign.ControlModel;

namespace Solrovan.VisualDesign.Primitives
{
  [Serializable]
  public class VDesignObjectCircle : AVDesignControlObject
  {
    #region Конструкторы класса 
    public VDesignObjectCircle()
    {
      
    }

    public VDesignObjectCircle(IVDesignProperties Parent, String Key)
      : base(Parent, Key)
    {
      
    }
    #endregion Конструкторы класса 

    #region Методы класса 
    #region Смена класса объекта 
    public override void DrawToGraphics(Graphics Source, Rectangle Rect)
    {
      Pen BorderPen = new Pen(Color.Black, 1);
      SolidBrush FillBrush = new SolidBrush(Color.LightGreen);
      GraphicsPath RoundRectPath = new GraphicsPath();
      // A full 360-degree arc inside Rect forms a closed ellipse path, so a square Rect gives a
      // circle; the outline is drawn after the fill so that it stays visible.
      RoundRectPath.AddArc(Rect, 0, 360);
      Source.FillPath(FillBrush, RoundRectPath);
      Source.DrawArc(BorderPen, Rect, 0, 360);
    }
    #endregion Смена класса объекта 
    #endregion Методы класса 
  }
}
