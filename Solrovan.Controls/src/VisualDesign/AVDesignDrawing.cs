/*
 * Holds the shared view state for a design surface (the target image and Graphics, a scale factor
 * and a scroll offset) and maps design coordinates and sizes into view pixels. BeginRedraw sets
 * the Graphics quality modes and clears the surface. For view types other than design it then
 * hands off to the subclass's PageDraw. The normalizing methods subtract the view offset and
 * multiply by the scale. GraphicEd must be assigned before BeginRedraw is called, and Image before
 * ViewWidth or ViewHeight are read, because both read the stored references directly.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;

namespace Solrovan.VisualDesign
{
  public abstract class AVDesignDrawing : IVDesignDrawing
  {
    #region Поля класса 
    private Image _Image;
    private Graphics _GraphicEd;
    /// <summary>
    /// Scale as a plain factor, where 1.0 means one design unit per pixel; the public Mashtab
    /// property exposes it as a percentage instead.
    /// </summary>
    protected float _Mashtab;
    protected int _ViewX;
    protected int _ViewY;
    private long _RealHeight;
    private long _RealWidth;
    private EViewType _ViewType;

    private ArrowRenderer ArrowDrawing;
    #endregion Поля класса 

    #region Конструкторы класса 
    public AVDesignDrawing() 
    {
      _Mashtab = 1.0f;

      ArrowDrawing = new ArrowRenderer(10, 0.3926991f, true);
      ArrowDrawing.SetThetaInDegrees(45.0f);
    }
    #endregion Конструкторы класса 

    #region Методы класса 
    protected abstract void PageDraw();

    public virtual void BeginRedraw() 
    {
      GraphicEd.PixelOffsetMode = PixelOffsetMode.HighSpeed;
      GraphicEd.PageUnit = GraphicsUnit.Pixel;
      GraphicEd.CompositingMode = CompositingMode.SourceOver;
      GraphicEd.CompositingQuality = CompositingQuality.HighSpeed;
      GraphicEd.InterpolationMode = InterpolationMode.Low;
      GraphicEd.TextRenderingHint = TextRenderingHint.AntiAlias;
      GraphicEd.SmoothingMode = SmoothingMode.AntiAlias;

      // Design view gets only a white background and returns early, so PageDraw runs only for
      // other view types, which are first cleared to dark gray.
      if (ViewType == EViewType.vtDesign)
      {
        GraphicEd.Clear(Color.White);
        return; 
      }
      else
        GraphicEd.Clear(Color.DarkGray);

      PageDraw();
    }

    public virtual void EndRedraw()
    {
    }

    /// <summary>
    /// Example: InX 120 with ViewX 20 and _Mashtab 1.5 gives (120 - 20) * 1.5 = 150; the int cast
    /// truncates toward zero, so fractional pixels are dropped.
    /// </summary>
    public void XYNormalizing(int InX, int InY, out int OutX, out int OutY)
    {
      OutX = (int)((InX - ViewX) * _Mashtab);
      OutY = (int)((InY - ViewY) * _Mashtab);
    }

    public Point XYNormalizing(Point Source)
    {
      Point Result = new Point();

      Result.X = (int)((Source.X - ViewX) * _Mashtab);
      Result.Y = (int)((Source.Y - ViewY) * _Mashtab);
      
      return Result;
    }

    /// <summary>
    /// Sizes are only scaled, not offset, because a width or height does not depend on where the
    /// view is scrolled.
    /// </summary>
    public void HWNormalizing(int InH, int InW, out int OutH, out int OutW)
    {
      OutH = (int)(InH * _Mashtab);
      OutW = (int)(InW * _Mashtab);
    }

    public Size HWNormalizing(Size Source)
    {
      Size Result = new Size();

      Result.Height = (int)(Source.Height * _Mashtab);
      Result.Width  = (int)(Source.Width  * _Mashtab);

      return Result;
    }
    #endregion Методы класса 

    #region Свойства класса 
    public Graphics GraphicEd
    {
      get { return _GraphicEd; }
      set { _GraphicEd = value; }
    }

    public Image Image
    {
      get { return _Image; }
      set { _Image = value; }
    }

    /// <summary>
    /// Percent view of the scale: setting 150 stores 1.5, and reading multiplies back to 150,
    /// subject to float rounding.
    /// </summary>
    public float Mashtab
    {
      get { return _Mashtab * 100; }
      set { _Mashtab = value / 100; }
    }

    public int ViewX
    {
      get { return _ViewX; }
      set { _ViewX = value; }
    }

    public int ViewY
    {
      get { return _ViewY; }
      set { _ViewY = value; }
    }

    public int ViewHeight
    {
      get { return _Image.Height; }
    }

    public int ViewWidth
    {
      get { return _Image.Width; }
    }

    public long RealHeight
    {
      get { return _RealHeight; }
      set { _RealHeight = value; }
    }

    public EViewType ViewType 
    {
      get { return _ViewType; }
      set { _ViewType = value; }
    }

    public long RealWidth
    {
      get { return _RealWidth; }
      set { _RealWidth = value; }
    }
    #endregion Свойства класса 
  }
}
