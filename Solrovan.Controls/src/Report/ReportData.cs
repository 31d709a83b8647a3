/*
 * Holds a report layout as an object graph that XmlSerializer reads from and writes to a file.
 * ReportData owns optional header and footer DesignData sections of positioned text labels, a list
 * of table columns and a list of parameters, plus page bounds and margins. Load returns null and
 * Save returns false when reading or writing fails. TextFieldEditor is a designer drop-down that
 * fills a label's Text from the parameter list. That list must be loaded through
 * SetParametersDataList before editing, and a chosen parameter becomes its expression string.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Printing;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Drawing.Design;


namespace Solrovan.Report
{
  /// <summary>
  /// Keeps its list box and editor service in static fields, so every instance and every edited
  /// label share one list. The list exists only after SetParametersDataList has run.
  /// </summary>
  public class TextFieldEditor : UITypeEditor
  {
    private static ListBox listParams;
    private static IWindowsFormsEditorService _editorService;
    /// <summary>
    /// The Escape handler sets this while the drop-down is open, and EditValue reads it once the
    /// drop-down closes. EditValue clears it before each opening.
    /// </summary>
    private static bool _escKeyPressed;

    public TextFieldEditor()
      : base()
    {

    }

    /// <summary>
    /// Replaces the shared list with a new borderless ListBox holding the given parameters. The
    /// list box shows each item's ToString, so a parameter named Total appears as
    /// =Parameters!Total.Value. Calling this again drops the earlier list.
    /// </summary>
    public static void SetParametersDataList(List<ReportDataParam> parms)
    {
      listParams = new ListBox();
      listParams.BorderStyle = BorderStyle.None;
      listParams.Click += new EventHandler(ListParams_Click);
      listParams.PreviewKeyDown += new PreviewKeyDownEventHandler(ListParams_PreviewKeyDown);

      foreach (ReportDataParam param in parms)
        listParams.Items.Add(param);
    }

    /// <summary>
    /// A click both selects an item and closes the drop-down, which makes DropDownControl in
    /// EditValue return.
    /// </summary>
    private static void ListParams_Click(object sender, EventArgs e)
    {
      if (_editorService != null)
        _editorService.CloseDropDown();
    }

    /// <summary>
    /// PreviewKeyDown sees Escape before the list box handles it. The flag tells EditValue to keep
    /// the old value.
    /// </summary>
    private static void ListParams_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      if (e.KeyCode == System.Windows.Forms.Keys.Escape)
        _escKeyPressed = true;
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    /// <summary>
    /// DropDownControl blocks until the drop-down closes, so the selection is read afterwards. The
    /// incoming value comes back unchanged when the context, provider, editor service or list is
    /// missing, when Escape was pressed, or when nothing is selected. Otherwise the whole text
    /// becomes the parameter's expression, e.g. =Parameters!Total.Value.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context,
       IServiceProvider provider, object value)
    {
      if (context != null && provider != null && listParams != null)
      {
        _editorService = provider.GetService(typeof(IWindowsFormsEditorService))
              as IWindowsFormsEditorService;

        if (_editorService != null)
        {
          _escKeyPressed = false;
          _editorService.DropDownControl(listParams);
          if (!_escKeyPressed)
          {
            // The cast expects a ReportDataParam, which is what SetParametersDataList puts into
            // the list.
            ReportDataParam data = (ReportDataParam)GetDataObjectSelected(context);
            if (data != null)
              return data.ToString();
          }
        }
      }
      return value;
    }

    /// <summary>
    /// The context argument is not consulted; the result is just the shared list's current
    /// selection.
    /// </summary>
    private object GetDataObjectSelected(ITypeDescriptorContext context)
    {
      return listParams.SelectedItem;
    }
  }

  /// <summary>
  /// A text label placed in a header or footer section. Font and FontColor are what the property
  /// grid shows, while XML stores the font as FontName, FontSize and FontBold attributes and the
  /// color through XMLFontColor.
  /// </summary>
  [Serializable]
  [XmlRoot("MapLabel")]
  public class LevelMapLabel : IDocElement, IDocElementLocation, IDocElementSize
  {
    private int _PosX;
    private int _PosY;
    private string _Text;
    private string _FontName;
    private float _FontSize;
    private Boolean _FontBold;
    private XmlColor _FontColor;
    private Size _Size;
    private Solrovan.VisualDesign.ControlModel.ETextAlignment _Alignment;

    /// <summary>
    /// Position starts at -1,-1. The font goes through the Font setter so that its three stored
    /// parts are filled. Size keeps its default here, unlike in the other constructor.
    /// </summary>
    public LevelMapLabel()
      : base()
    {
      _PosX = -1;
      _PosY = -1;
      _Text = String.Empty;
      this.Font = new Font("Arial", 16);
      _FontColor = Color.Black;
    }

    public LevelMapLabel(int X, int Y, string text, Font font, Color forecolor)
    {
      _PosX = X;
      _PosY = Y;
      _Text = text;
      this.Font = font;
      _FontColor = forecolor;
      _Size = new Size(150, 26);
    }

    [XmlAttribute("X")]
    [System.ComponentModel.Browsable(false)]
    public int PosX
    {
      get { return _PosX; }
      set
      {
        // The equality checks in these setters only skip a redundant store; assignment has no
        // other effect.
        if (_PosX == value)
          return;

        _PosX = value;
      }
    }

    [XmlAttribute("Y")]
    [System.ComponentModel.Browsable(false)]
    public int PosY
    {
      get { return _PosY; }
      set
      {
        if (_PosY == value)
          return;

        _PosY = value;
      }
    }

    [XmlAttribute("FontName")]
    [System.ComponentModel.Browsable(false)]
    public string FontName
    {
      get { return _FontName; }
      set
      {
        if (_FontName == value)
          return;

        _FontName = value;
      }
    }

    [System.ComponentModel.Browsable(false)]
    [XmlAttribute("FontSize")]
    public float FontSize
    {
      get { return _FontSize; }
      set
      {
        if (_FontSize == value)
          return;

        _FontSize = value;
      }
    }

    [System.ComponentModel.Browsable(false)]
    [XmlAttribute("FontBold")]
    public Boolean FontBold
    {
      get { return _FontBold; }
      set
      {
        if (_FontBold == value)
          return;

        _FontBold = value;
      }
    }

    /// <summary>
    /// XmlColor's own ReadXml and WriteXml serialize this as an HTML color string. The getter
    /// returns a copy of the struct, so changing Color on the result does not change the label.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [XmlElement("XMLFontColor")]
    public XmlColor XMLFontColor
    {
      get { return _FontColor; }
      set
      {
        if (_FontColor == value)
          return;

        _FontColor = value;
      }
    }

    [XmlElement("Size")]
    [System.ComponentModel.Browsable(false)]
    public Size Size
    {
      get { return _Size; }
      set
      {
        if (_Size == value)
          return;

        _Size = value;
      }
    }

    [Category("TextBox")]
    [Browsable(true)]
    [DisplayName("Alignment")]
    [XmlElement("Alignment")]
    public Solrovan.VisualDesign.ControlModel.ETextAlignment Alignment
    {
      get { return _Alignment; }
      set { _Alignment = value; }
    }

    /// <summary>
    /// The designer edits this through TextFieldEditor's parameter drop-down.
    /// </summary>
    [Category("TextBox")]
    [Browsable(true)]
    [XmlElement("Text")]
    [DisplayName("Text")]
    [Editor(typeof(TextFieldEditor), typeof(UITypeEditor))]
    public String Text
    {
      get { return _Text; }
      set
      {
        if (_Text == value)
          return;

        _Text = value;
      }
    }

    [Browsable(true)]
    [DisplayName("FontColor")]
    [XmlIgnore]
    [Category("TextBox")]
    public Color FontColor
    {
      get { return _FontColor.Color; }
      set
      {
        if (_FontColor.Color == value)
          return;

        // _FontColor is a field, so setting its Color property changes the stored struct in place
        // rather than a copy.
        _FontColor.Color = value;
      }
    }

    /// <summary>
    /// Not serialized itself; it is rebuilt from FontName, FontSize and FontBold.
    /// </summary>
    [Category("TextBox")]
    [Browsable(true)]
    [DisplayName("Font")]
    [XmlIgnore]
    public Font Font
    {
      get
      {
        // Every read creates a new Font object. Italic, underline and strikeout are not kept, so
        // setting a bold italic 12 pt Verdana reads back as a bold 12 pt Verdana.
        return new Font(FontName, FontSize, FontBold ? FontStyle.Bold : FontStyle.Regular);
      }
      set
      {
        // A null value throws here, since its members are read directly.
        FontName = value.Name;
        FontSize = value.Size;
        FontBold = value.Bold;
      }
    }
  }

  /// <summary>
  /// Name and type-name pair shared by columns and parameters, both written as XML attributes.
  /// ToString gives the name unless a subclass overrides it.
  /// </summary>
  [Serializable]
  [XmlRoot("ReportData")]
  public class ReportDataBase
  {
    protected String _Name;
    protected String _TypeName;

    public ReportDataBase()
      : this(string.Empty, String.Empty)
    {
    }

    public ReportDataBase(String name, String typename)
    {
      // Name is set through the virtual property, so an override such as ReportDataColumn's runs
      // here, before the subclass constructor body.
      this.Name = name;
      _TypeName = typename;
    }

    [XmlAttribute]
    public virtual string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    [XmlAttribute]
    public String TypeName
    {
      get { return _TypeName; }
      set { _TypeName = value; }
    }

    public override string ToString()
    {
      return this.Name;
    }
  }

  [Serializable]
  [XmlRoot("ReportDataParam")]
  public class ReportDataParam : ReportDataBase
  {
    public ReportDataParam()
      : base(string.Empty, String.Empty)
    {
    }

    public ReportDataParam(String name, String typename)
      : base(name, typename)
    {
    }

    /// <summary>
    /// This string is what the parameter list shows and what TextFieldEditor writes into a label; a
    /// parameter named StartDate gives =Parameters!StartDate.Value.
    /// </summary>
    public override string ToString()
    {
      return string.Format("=Parameters!{0}.Value", this.Name);
    }
  }

  /// <summary>
  /// One table column: the data name from the base, a separate heading in ReportColumnName, a width
  /// and a visibility flag.
  /// </summary>
  [Serializable]
  [XmlRoot("ReportDataColumn")]
  public class ReportDataColumn : ReportDataBase
  {
    private String _ReportColumnName;
    private float _Width;
    private Boolean _ViewInReport;

    public ReportDataColumn()
      : this(string.Empty, String.Empty)
    {
    }

    /// <summary>
    /// When this body runs, the base constructor has already set Name while _ReportColumnName was
    /// still null, so no copy happened; the heading is then set to empty. A column built as
    /// ("Total", "Decimal") therefore has an empty ReportColumnName until Name is assigned again.
    /// </summary>
    public ReportDataColumn(String name, String typename)
      : base(name, typename)
    {
      _ReportColumnName = string.Empty;
      _ViewInReport = true;
      _Width = 2.5F;
    }

    [XmlAttribute]
    public override string Name
    {
      get
      {
        return base.Name;
      }
      set
      {
        base.Name = value;
        // The heading follows Name only while it is empty. A column with no heading that is
        // renamed to Total gets the heading Total, and later renames leave it alone.
        if (_ReportColumnName == String.Empty)
          _ReportColumnName = base.Name;
      }
    }

    [XmlElement]
    public string ReportColumnName
    {
      get { return _ReportColumnName; }
      set { _ReportColumnName = value; }
    }

    [XmlAttribute]
    public float Width
    {
      get { return _Width; }
      set { _Width = value; }
    }

    [XmlAttribute]
    public Boolean ViewInReport
    {
      get { return _ViewInReport; }
      set { _ViewInReport = value; }
    }
  }

  /// <summary>
  /// A header or footer section holding labels and a back reference to the owning report.
  /// </summary>
  [Serializable]
  [XmlRoot("DesignData")]
  public class DesignData
  {
    /// <summary>
    /// Kept out of XML; ReportData's Header and Footer setters restore it. A section built with the
    /// parameterless constructor has no parent until one of those setters or the Parent property
    /// assigns it.
    /// </summary>
    private ReportData _Parent;
    private List<LevelMapLabel> _Labels;

    public DesignData()
    {
      _Parent = null;
      _Labels = new List<LevelMapLabel>();
    }

    public DesignData(ReportData parent)
      : this()
    {
      _Parent = parent;
    }


    /// <summary>
    /// XmlElement on a list writes each label as its own Labels element directly inside the
    /// section, with no wrapping element.
    /// </summary>
    [XmlElement("Labels")]
    public List<LevelMapLabel> Labels
    {
      get { return _Labels; }
      set
      {
        if (_Labels == value)
          return;
        _Labels = value;
      }
    }

    [XmlIgnore]
    public ReportData Parent
    {
      get { return _Parent; }
      set { _Parent = value; }
    }
  }

  /// <summary>
  /// Root of the saved document. Header and Footer start null, so a report may have neither
  /// section, and both lists start empty.
  /// </summary>
  [Serializable]
  public class ReportData
  {
    private DesignData header;
    private DesignData footer;
    private List<ReportDataColumn> tableColumns;
    private List<ReportDataParam> tableParams;
    private Margins pageMargins;
    private Rectangle pageBounds;

    public ReportData()
    {
      header = null;
      footer = null;
      tableColumns = new List<ReportDataColumn>();
      tableParams = new List<ReportDataParam>();
    }

    /// <summary>
    /// Returns null on any failure: a missing file, malformed XML, a root element other than
    /// ReportData, or a document with a DTD, which the reader settings reject. No external
    /// resources are resolved while reading.
    /// </summary>
    public static ReportData Load(String fullname)
    {
      ReportData reportdata = null;
      try
      {
        XmlSerializer serializer = new XmlSerializer(typeof(ReportData));
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;
        using (FileStream sr = new FileStream(fullname, FileMode.Open, FileAccess.Read))
        using (XmlReader xr = XmlReader.Create(sr, settings))
        {
          reportdata = (ReportData)serializer.Deserialize(xr);
        }
      }
      catch
      {
        reportdata = null;
      }
      return reportdata;
    }

    /// <summary>
    /// If the file exists, it is deleted first when ovl is true. Otherwise an Exception is thrown
    /// before anything is written, and this method does not catch it. Errors while creating the
    /// file or serializing return false instead.
    /// </summary>
    public Boolean Save(String fullname, Boolean ovl)
    {
      Boolean exists = File.Exists(fullname);
      if (exists)
        if (ovl)
          File.Delete(fullname);
        else
          throw new Exception("File with that name already exists");
      try
      {
        XmlSerializer serializer = new XmlSerializer(typeof(ReportData));
        // CreateNew fails if the file reappeared after the delete, which leads to a false result.
        using (FileStream sw = new FileStream(fullname, FileMode.CreateNew))
        {
          serializer.Serialize(sw, this);
        }
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Builds an empty DataTable named Params with one column per parameter, in list order.
    /// </summary>
    public DataTable GetParamsEmptyTable()
    {
      DataTable tbl = new DataTable("Params");
      foreach (ReportDataParam param in TableParams)
      {
        // Type names without System. get the prefix, so Int32 becomes System.Int32, while
        // System.String or any name containing System. is used as given. Two parameters with the
        // same name make Columns.Add throw.
        tbl.Columns.Add(param.Name, Type.GetType(param.TypeName.Contains("System.") ? param.TypeName : "System." + param.TypeName));
      }
      return tbl;
    }

    [XmlElement("Header")]
    public DesignData Header
    {
      get { return header; }
      set
      {
        // Assigning a section also points its Parent at this report, which is how the ignored
        // Parent link comes back after deserialization. The section being replaced keeps its old
        // Parent.
        if (header == value)
          return;
        header = value;
        if (header != null)
          header.Parent = this;
      }
    }
    [XmlElement("Footer")]
    public DesignData Footer
    {
      get { return footer; }
      set
      {
        if (footer == value)
          return;
        footer = value;
        if (footer != null)
          footer.Parent = this;
      }
    }

    /// <summary>
    /// Each column, and each parameter below, is written as its own TableColumns or Params element
    /// with no wrapper, as with DesignData.Labels.
    /// </summary>
    [XmlElement("TableColumns")]
    public List<ReportDataColumn> TableColumns
    {
      get { return tableColumns; }
      set
      {
        if (tableColumns == value)
          return;
        tableColumns = value;
      }
    }

    [XmlElement("Params")]
    public List<ReportDataParam> TableParams
    {
      get { return tableParams; }
      set
      {
        if (tableParams == value)
          return;
        tableParams = value;
      }
    }

    [XmlElement("PageBounds")]
    public Rectangle PageBounds
    {
      get { return pageBounds; }
      set { pageBounds = value; }
    }

    /// <summary>
    /// Margins is a reference type and starts null, so no PageMargins element is written until
    /// margins are set.
    /// </summary>
    [XmlElement("PageMargins")]
    public Margins PageMargins
    {
      get { return pageMargins; }
      set { pageMargins = value; }
    }
  }
}
