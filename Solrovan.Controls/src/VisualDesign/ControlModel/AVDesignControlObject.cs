/*
 * Adds resize handles to a design object. AddResizeMark registers each handle's side or corner,
 * its shape and its enabled state. For a selected object that is in view, DrawMarks places each
 * handle on the object's bounding box and draws it through the VDesignDrawing surface. The
 * rectangle returned by that drawing is stored back on each handle, so its on-screen area is
 * available to later code.
 */
using System;
using System.Drawing;

namespace Solrovan.VisualDesign.ControlModel 
{
  public abstract class AVDesignControlObject : AVDesignObject, IVDesignControlObject
  {
    #region Поля класса 
    /// <summary>
    /// Only the constructor taking a parent and key creates this list; after parameterless
    /// construction it is null until ResizePoints is assigned, and AddResizeMark and DrawMarks
    /// depend on it.
    /// </summary>
    private NORLERA.Serialization.Collections.Generic.SerList<ResizePoints> _ResizePoints;
    #endregion Поля класса 

    #region Конструкторы класса 
    public AVDesignControlObject() { }

    public AVDesignControlObject(IVDesignProperties Parent, String Key) : base(Parent, Key) 
    {
      _ResizePoints = new NORLERA.Serialization.Collections.Generic.SerList<ResizePoints>(); 
    }
    #endregion Конструкторы класса 

    #region Методы класса 
    public void DrawMarks()
    {
      if (!InView)
        return;

      // The cast requires the design surface to be a VDesignDrawing; a surface of any other type
      // makes it throw.
      VDesignDrawing Drawing = (VDesignDrawing)DesignDraw;

      if (IsSelected) 
      {
        int MarkX = 0;
        int MarkY = 0;

        // Mark positions are in design units; DrawResizePoint applies the view offset and scale.
        // Example: Location (10, 20) and Size 40x30 put dirRight at (50, 35) and dirBottomLeft at
        // (10, 50).
        foreach (ResizePoints RP in _ResizePoints)
        {
          // Reset for each handle, so a direction that none of the tests below match falls back to
          // (0, 0) instead of the previous handle's position.
          MarkX = 0;
          MarkY = 0;

          if (RP.Direction == EResizePointDirections.dirLeft)
          {
            MarkX = Location.X;
            MarkY = Location.Y + (Size.Height / 2);
          }

          if (RP.Direction == EResizePointDirections.dirTopLeft)
          {
            MarkX = Location.X;
            MarkY = Location.Y;
          }

          if (RP.Direction == EResizePointDirections.dirTop)
          {
            MarkX = Location.X + (Size.Width / 2);
            MarkY = Location.Y;
          }

          if (RP.Direction == EResizePointDirections.dirTopRight)
          {
            MarkX = Location.X + Size.Width;
            MarkY = Location.Y;
          }

          if (RP.Direction == EResizePointDirections.dirRight)
          {
            MarkX = Location.X + Size.Width;
            MarkY = Location.Y + (Size.Height / 2);
          }

          if (RP.Direction == EResizePointDirections.dirBottomRight)
          {
            MarkX = Location.X + Size.Width;
            MarkY = Location.Y + Size.Height;
          }

          if (RP.Direction == EResizePointDirections.dirBottom)
          {
            MarkX = Location.X + (Size.Width / 2);
            MarkY = Location.Y + Size.Height;
          }

          if (RP.Direction == EResizePointDirections.dirBottomLeft)
          {
            MarkX = Location.X;
            MarkY = Location.Y + Size.Height;
          }

          Nullable<Rectangle> Rect = Drawing.DrawResizePoint(MarkX, MarkY, RP.Type, RP.Enabled);

          // A null result means the handle lies outside the view, so its stored area is replaced
          // with an empty rectangle rather than keeping the last drawn position.
          if (Rect != null)
            RP.Rect = Rect.Value;
          else
            RP.Rect = new Rectangle();
        }
      }
    }

    public void AddResizeMark(EResizePointDirections Direction, EResizePointType Type, Boolean Enabled)
    {
      _ResizePoints.Add(new ResizePoints(Direction, Type, Enabled));
    }
    #endregion Методы класса 

    #region Свойства класса 
    public NORLERA.Serialization.Collections.Generic.SerList<ResizePoints> ResizePoints
    {
      get { return _ResizePoints; }
      set
      {
        if (_ResizePoints == value)
          return;

        _ResizePoints = value;
      }
    }
    #endregion Свойства класса 
  }
}
