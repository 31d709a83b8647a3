/*
 * Plain settings holder for the design grid: cell height and width in design units, the pen width
 * and the line color, all public fields set by the constructor.
 */
using System;
using System.Drawing;

namespace Solrovan.VisualDesign
{
  public class GridCell 
  {
    #region Поля класса 
    public Single Height; 
    public Single Width; 
    public Int32 PenWidth;
    public Color Color; 
    #endregion Поля класса 

    #region Конструкторы класса 
    public GridCell(Single H, Single W, Int32 PW, Color C)
    {
      Height   = H;
      Width    = W;
      PenWidth = PW;
      Color    = C;
    }
    #endregion Конструкторы класса 
  }
}
