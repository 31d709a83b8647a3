/*
 * Concrete design surface that draws the page backdrop, an optional grid and the marker shapes
 * used for selection, joins, resize handles and used points. It also wraps the WinForms print,
 * preview and page setup dialogs around a single PrintDocument. Page bounds and margins are copied
 * from the document's default page settings at construction and again after a confirmed page
 * setup, and PageDraw scales them into view pixels. BeginRedraw runs the base clearing step and
 * then draws the grid when GridView is on. The marker methods convert design coordinates through
 * the base normalizing methods and return the on-screen rectangle they cover, or null when the
 * point falls outside the view.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Solrovan.VisualDesign.ControlModel
{
  public class VDesignDrawing : AVDesignDrawing, IVDesignGridDrawing, IVDesignPrint, IVDesignControlDrawing
  {
    #region Поля класса 
    /// <summary>
    /// Grid spacing starts at 0 by 0, which DrawGrid treats as no grid; GridParam needs nonzero
    /// sizes before any lines appear.
    /// </summary>
    private GridCell oGridParam;
    private Boolean  bGridView;

    private PrintDocument _PrintDocument;
    private Rectangle _PageBounds;
    private System.Drawing.Printing.Margins _PageMargins;
    #endregion Поля класса 

    #region Конструкторы класса 
    public VDesignDrawing()
    {
      oGridParam     = new GridCell(0, 0, 1, Color.LightGray);

      _PrintDocument = new PrintDocument();
      // PageDraw reads these cached values rather than querying the document; they are refreshed
      // only by their setters or by PageSetup after an OK result.
      _PageBounds    = _PrintDocument.DefaultPageSettings.Bounds;
      _PageMargins   = _PrintDocument.DefaultPageSettings.Margins;
    }
    #endregion Конструкторы класса

    #region Методы класса 
    /// <summary>
    /// Draws the sheet in three layers: a gray shadow offset 20 design units right and down, the
    /// white page with a black border over it, and a dashed gray rectangle inset by the margins.
    /// Example: bounds 0,0 850x1100 with all margins 100 give a margin box at 100,100 sized
    /// 650x900, before scaling.
    /// </summary>
    protected override void PageDraw()
    {
      Pen PrintPen1 = new Pen(Color.Black, 1);
      Pen PrintPen2 = new Pen(Color.Gray, 1);
      float[] ArPattern = { 3, 3 };
      PrintPen2.DashPattern = ArPattern;
      SolidBrush PrintBrush1 = new SolidBrush(Color.White);
      SolidBrush PrintBrush2 = new SolidBrush(Color.Gray);

      Point pTempP = _PageBounds.Location;
      Point TempP = new Point(pTempP.X + 20, _PageBounds.Location.Y + 20);
      TempP = XYNormalizing(TempP);
      Size TempS = HWNormalizing(_PageBounds.Size);
      Rectangle TempR = new Rectangle(TempP, TempS);
      // The shadow is filled before the page, so the page covers all of it except the 20-unit
      // strips on the right and bottom.
      GraphicEd.FillRectangle(PrintBrush2, TempR);

      Point _TempP = XYNormalizing(_PageBounds.Location);
      Size _TempS = HWNormalizing(_PageBounds.Size);
      Rectangle _TempR = new Rectangle(_TempP, _TempS);
      GraphicEd.FillRectangle(PrintBrush1, _TempR);

      GraphicEd.DrawRectangle(PrintPen1, _TempR);

      // Without margins, only the sheet and its shadow are drawn.
      if (_PageMargins == null)
        return;

      int ML = PageMargins.Left;
      int MR = PageMargins.Right;
      int MT = PageMargins.Top;
      int MB = PageMargins.Bottom;

      Point p_TempP = _PageBounds.Location;
      Rectangle t_TempR = new Rectangle(p_TempP.X + ML, _PageBounds.Location.Y + MT,
                                        _PageBounds.Size.Width - (ML + MR), _PageBounds.Size.Height - (MT + MB));

      Point __TempP = XYNormalizing(t_TempR.Location);
      Size __TempS = HWNormalizing(t_TempR.Size);
      Rectangle __TempR = new Rectangle(__TempP, __TempS);

      GraphicEd.DrawRectangle(PrintPen2, __TempR);
    }

    /// <summary>
    /// Errors from the dialog are shown in a message box instead of being passed to the caller.
    /// </summary>
    public void PrintPreview()
    {
      using (PrintPreviewDialog PrintDlg = new PrintPreviewDialog())
      {
        PrintDlg.Document = _PrintDocument;

        try { PrintDlg.ShowDialog(); }
        catch (Exception E)
        {
          MessageBox.Show(E.Message);
        }
      }
    }

    /// <summary>
    /// Returns the dialog's result; printer choices made in it go to the shared PrintDocument, but
    /// nothing is printed here.
    /// </summary>
    public DialogResult PrintDialog(Boolean UseEXDialog)
    {
      using (System.Windows.Forms.PrintDialog PrintDlg = new System.Windows.Forms.PrintDialog())
      {
        PrintDlg.UseEXDialog = UseEXDialog;
        PrintDlg.Document = _PrintDocument;
        
        return PrintDlg.ShowDialog();
      }
    }

    public DialogResult PageSetup()
    {
      using (PageSetupDialog PageSetup = new PageSetupDialog())
      {
        PageSetup.EnableMetric = true;
        PageSetup.Document = _PrintDocument;
        // The cached margins are passed in so the dialog opens showing the current values.
        PageSetup.PageSettings.Margins = _PageMargins;

        DialogResult Result = PageSetup.ShowDialog();

        // Only a confirmed dialog refreshes the cached bounds and margins that PageDraw uses.
        if (Result == DialogResult.OK)
        {
          _PageBounds  = _PrintDocument.DefaultPageSettings.Bounds;
          _PageMargins = _PrintDocument.DefaultPageSettings.Margins;
        }

        return Result;
      }
    }

    /// <summary>
    /// Printing failures are reported in a message box rather than thrown.
    /// </summary>
    public void Print()
    {
      try { _PrintDocument.Print(); }
      catch (Exception E)
      {
        MessageBox.Show(E.Message);
      }
    }

    /// <summary>
    /// Draws grid lines with default smoothing, then restores the caller's interpolation and
    /// smoothing modes. Lines start at the scaled negative view offset, so the grid scrolls with
    /// the design, and are spaced by the cell size times the scale. Below half scale, or when
    /// either cell dimension is zero, nothing is drawn. Example: ViewX 15, cell width 10 and scale
    /// 1.0 give vertical lines at x = -15, -5, 5, 15 and so on.
    /// </summary>
    private void DrawGrid()
    {
      InterpolationMode StoredInterpolationMode = GraphicEd.InterpolationMode;
      SmoothingMode StoredSmoothingMode = GraphicEd.SmoothingMode;

      GraphicEd.InterpolationMode = InterpolationMode.Default;
      GraphicEd.SmoothingMode = SmoothingMode.Default;

      if (_Mashtab >= 0.5) 
      {
        float x, y;
        float Width  = ViewWidth;
        float Height = ViewHeight;

        float Xp = oGridParam.Width  * _Mashtab;
        float Yq = oGridParam.Height * _Mashtab;

        if ((oGridParam.Height != 0) && (oGridParam.Width != 0))
        {
          Pen GridPen = new Pen(oGridParam.Color, oGridParam.PenWidth);
          
          x = (-_ViewX * _Mashtab);
          // The inner loop draws a vertical line at x and a horizontal line at each y, so the
          // horizontal lines are drawn again for every column; both loops stop at the image edges.
          while (x < Width) 
          {
            y = (-_ViewY * _Mashtab);
            while (y < Height) 
            {
              GraphicEd.DrawLine(GridPen, x, 0, x, Height);
              GraphicEd.DrawLine(GridPen, 0, y, Width, y);
              y = y + Yq;
            } 

            x = x + Xp;
          }
        }
      }

      GraphicEd.InterpolationMode = StoredInterpolationMode;
      GraphicEd.SmoothingMode = StoredSmoothingMode;
    }

    /// <summary>
    /// Draws a selection outline whose pen depends on Type and returns the scaled rectangle; a type
    /// with no case below keeps the thin gray pen.
    /// </summary>
    public Nullable<Rectangle> DrawSelectionRectangle(Point Location, Size Size, ESelectionRectangleType Type)
    {
      Pen myPen = new Pen(Color.Gray, 1);

      int X, Y;
      XYNormalizing(Location.X, Location.Y, out X, out Y);

      int W, H;
      // Height is passed first to match the parameter order of HWNormalizing.
      HWNormalizing(Size.Height, Size.Width, out H, out W);

      switch (Type)
      {
        case ESelectionRectangleType.srObject: myPen = new Pen(Color.LightGreen, 1);
                                               float[] PenSettings1 = { 3f, 3f };
                                               myPen.DashPattern = PenSettings1; break;

        case ESelectionRectangleType.srFirstObjectInGroup: myPen = new Pen(Color.Orchid, 3); break;

        case ESelectionRectangleType.srObjectInGroup: float[] PenSettings2 = { 3f, 3f };
                                                      myPen = new Pen(Color.Orchid, 1);
                                                      myPen.DashPattern = PenSettings2; break;

        // A region dragged up or left has a negative size; these checks flip it so the rectangle
        // starts at the smaller corner with a positive size. Example: X 100 and W -40 give Right
        // 60, so X becomes 60 and W becomes 40.
        case ESelectionRectangleType.srRegion: int Right  = W + X;
                                               int Bottom = H + Y;

                                               if (X > Right)
                                               {
                                                 W = X - Right;
                                                 X = Right;
                                               }

                                               if (Y > Bottom)
                                               {
                                                 H = Y - Bottom;
                                                 Y = Bottom;
                                               }

                                               myPen = new Pen(Color.LightGray, 1);
                                               float[] PenSettings3 = { 2f, 3f };
                                               myPen.DashPattern = PenSettings3;
                                               // A solid dark gray outline is drawn first, and the
                                               // dashed light gray pen below then draws over the
                                               // same rectangle.
                                               GraphicEd.DrawRectangle(new Pen(Color.DarkGray, 1), X, Y, W, H);
                                               break;
      }
      
      Rectangle TempR = new Rectangle(X, Y, W, H);
      GraphicEd.DrawRectangle(myPen, TempR);

      return TempR;
    }

    /// <summary>
    /// Join marker: a red 6x6 square with a small black cross at its center, plus a 14-pixel orchid
    /// and red ring when Active. Returns null when the scaled point has a negative coordinate or
    /// lies past the image size; a point exactly on the right or bottom edge still counts as
    /// inside.
    /// </summary>
    public Nullable<Rectangle> DrawJoinPoint(int X, int Y, Boolean Active)
    {
      Pen BorderPen = new Pen(Color.Black, 1);
      SolidBrush FillBrush = new SolidBrush(Color.Red);

      int _X, _Y;
      XYNormalizing(X, Y, out _X, out _Y);

      if ((_X < 0) || (_Y < 0) || (ViewWidth < _X) || (ViewHeight < _Y))
        return null;

      if (Active)
      {
        Pen BorderPen2 = new Pen(Color.Orchid, 3);
        Pen BorderPen3 = new Pen(Color.Red, 1);

        // High-quality modes are switched on only for the ring, then set to Default rather than
        // restored to their earlier values.
        GraphicEd.InterpolationMode = InterpolationMode.HighQualityBicubic;
        GraphicEd.SmoothingMode = SmoothingMode.HighQuality;

        GraphicEd.DrawArc(BorderPen2, _X - 7, _Y - 7, 14, 14, 0, 360);
        GraphicEd.DrawArc(BorderPen3, _X - 7, _Y - 7, 14, 14, 0, 360);

        GraphicEd.InterpolationMode = InterpolationMode.Default;
        GraphicEd.SmoothingMode = SmoothingMode.Default;
      }
      
      // The returned rectangle covers only the square, even when the larger ring is drawn.
      Rectangle TempR = new Rectangle(_X - 3, _Y - 3, 6, 6);
      
      GraphicEd.FillRectangle(FillBrush, TempR);
      GraphicEd.DrawRectangle(BorderPen, TempR);

      GraphicEd.DrawLine(BorderPen, _X, _Y - 1, _X, _Y + 1);
      GraphicEd.DrawLine(BorderPen, _X - 1, _Y, _X + 1, _Y);

      return TempR;
    }

    /// <summary>
    /// Resize handle with a green fill when enabled and a dark gray fill when not. rpRectangle
    /// draws a square and rpSmallRomb draws a diamond inside the same 6x6 area, which is returned
    /// either way. Any other Type draws nothing but still returns that area.
    /// </summary>
    public Nullable<Rectangle> DrawResizePoint(int X, int Y, EResizePointType Type, Boolean Enabled)
    {
      Pen BorderPen = new Pen(Color.Black, 1);
      SolidBrush FillBrush;

      if (Enabled)
        FillBrush = new SolidBrush(Color.MediumSpringGreen);
      else
        FillBrush = new SolidBrush(Color.DarkGray);

      int _X, _Y;
      XYNormalizing(X, Y, out _X, out _Y);

      if ((_X < 0) || (_Y < 0) || (ViewWidth < _X) || (ViewHeight < _Y))
        return null;

      Rectangle TempR = new Rectangle(_X - 3, _Y - 3, 6, 6);

      switch (Type)
      {
        case EResizePointType.rpRectangle: GraphicEd.FillRectangle(FillBrush, TempR);
                                           GraphicEd.DrawRectangle(BorderPen, TempR);
                                           break;

        case EResizePointType.rpSmallRomb: Point TopP    = new Point(_X, _Y - 3);
                                           Point RightP  = new Point(_X + 3, _Y);
                                           Point BottomP = new Point(_X, _Y + 3);
                                           Point LeftP   = new Point(_X - 3, _Y);

                                           // TopP is repeated at the end so that DrawLines closes
                                           // the outline.
                                           Point[] pts = { TopP, RightP, BottomP, LeftP, TopP };
                                           GraphicEd.FillPolygon(FillBrush, pts);
                                           GraphicEd.DrawLines(BorderPen, pts);
                                           break;
      }

      return TempR;
    }

    /// <summary>
    /// Used-point marker: a blue X drawn over a thick green X when Active, or over a thin white X
    /// otherwise, with a small white square at the center.
    /// </summary>
    public Nullable<Rectangle> DrawUsedPoint(int X, int Y, Boolean Active)
    {
      Pen PurplePen = new Pen(Color.MediumSpringGreen, 3);
      Pen BluePen = new Pen(Color.Blue, 1);
      Pen WhitePen = new Pen(Color.White, 1);

      int _X, _Y;
      XYNormalizing(X, Y, out _X, out _Y);

      if ((_X < 0) || (_Y < 0) || (ViewWidth < _X) || (ViewHeight < _Y))
        return null;

      if (Active)
      {
        GraphicEd.DrawLine(PurplePen, _X - 3, _Y - 3, _X + 3, _Y + 3);
        GraphicEd.DrawLine(PurplePen, _X - 3, _Y + 3, _X + 3, _Y - 3);
      }
      else
      {
        GraphicEd.DrawLine(WhitePen, _X - 3, _Y - 3, _X + 3, _Y + 3);
        GraphicEd.DrawLine(WhitePen, _X - 3, _Y + 3, _X + 3, _Y - 3);
      }

      GraphicEd.DrawLine(BluePen, _X - 3, _Y - 3, _X + 3, _Y + 3);
      GraphicEd.DrawLine(BluePen, _X - 3, _Y + 3, _X + 3, _Y - 3);
      GraphicEd.DrawRectangle(WhitePen, _X - 1, _Y - 1, 2, 2);

      return new Rectangle(_X - 3, _Y - 3, 6, 6);
    }

    /// <summary>
    /// The grid is drawn after the base clears the surface and, for non-design views, draws the
    /// page, so grid lines lie on top of the page. In design view the base returns early, but the
    /// grid is still drawn here.
    /// </summary>
    public override void BeginRedraw()
    {
      base.BeginRedraw();

      if (bGridView)
       DrawGrid();
    }
    #endregion Методы класса 

    #region Свойства класса 
    public Rectangle PageBounds
    {
      get { return _PageBounds; }
      set { _PageBounds = value; }
    }

    public System.Drawing.Printing.Margins PageMargins
    {
      get { return _PageMargins; }
      set { _PageMargins = value; }
    }

    /// <summary>
    /// Replacing the document does not refresh PageBounds or PageMargins; those change only through
    /// their own setters or through PageSetup.
    /// </summary>
    public System.Drawing.Printing.PrintDocument PrintDocument
    {
      get { return _PrintDocument; }
      set
      {
        if (_PrintDocument == value)
          return;

        _PrintDocument = value;
      }
    }

    public Boolean GridView
    {
      get { return bGridView; }
      set { bGridView = value; }
    }

    /// <summary>
    /// DrawGrid reads this object on every redraw, so changes to its fields show up on the next
    /// BeginRedraw.
    /// </summary>
    public GridCell GridParam
    {
      get { return oGridParam; }
      set { oGridParam = value; }
    }
    #endregion Свойства класса
  }
}
