/*
 * Design primitive that extends the rectangle primitive to show a bitmap at the rectangle's
 * top-left corner, with an optional outline in the inherited border color and width.
 */
using System;
using System.Drawing;

namespace Solrovan.VisualDesign.Primitives
{
  [Serializable]
  public class VDesignObjectPicture : VDesignObjectRectangle
  {
    #region Поля класса
    private Bitmap _image = null;
    private Boolean _isBorder = false;
    #endregion Поля класса

    #region Конструкторы класса
    public VDesignObjectPicture()
    {

    }

    public VDesignObjectPicture(IVDesignProperties Parent, String Key)
      : base(Parent, Key)
    {

    }
    #endregion Конструкторы класса

    #region Свойства класса
    public Bitmap Image
    {
      get { return _image; }
      set
      {
        if (_image == value)
          return;

        _image = value;
      } 
    }
    public Boolean IsBorder
    {
      get { return _isBorder; }
      set
      {
        if (_isBorder == value)
          return;

        _isBorder = value;
      }
    }
    #endregion Свойства класса

    /// <summary>
    /// The image is drawn at its own size from the top-left of Rect, not stretched to fit; the base
    /// rectangle's azure fill is not used, so with no image and no border nothing is drawn.
    /// </summary>
    public override void DrawToGraphics(Graphics Source, Rectangle Rect)
    {
      if (_image != null) { 
       Source.DrawImage(_image, Rect.Location.X, Rect.Location.Y);
      }

      if (_isBorder)
      {
        Pen BorderPen = new Pen(_BorderColor, _BorderWidth);
        Source.DrawRectangle(BorderPen, Rect);
      }
    }

  }
}
