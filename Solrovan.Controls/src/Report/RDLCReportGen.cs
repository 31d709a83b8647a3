/*
 * Turns a ReportData page layout and a parameter table into an RDLC report definition. The result
 * has page metrics, report parameters, one data source and data set, a page header of positioned
 * labels, a body table and a page footer. GetRdlcString, GetRdlcStream and GenerateRdlcFile each
 * build an XmlTextWriter and pass it to ReportGen, which writes the whole document and then
 * flushes and closes that writer. Label positions and page sizes arrive in pixels and go through
 * PixToCM, which measures the DPI once into a static field shared by every instance. One running
 * counter numbers the textbox names and ZIndex values through header labels, detail cells, column
 * headers and footer labels.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text;
using System.Globalization;


namespace Solrovan.Report
{
	/// <summary>
	/// Each public entry point runs the same generation and differs only in where the XML ends up;
	/// the colour and alignment properties below are read while the table rows are written.
	/// </summary>
	public class RDLCReportGen 
	{
		/// <summary>
		/// Defaults for the table's column header row, a gray background with white text.
		/// </summary>
		private System.Drawing.Color		 _backgroundColorHeader					= System.Drawing.Color.Gray;
		private System.Drawing.Color		 _textColorHeader			      	    = System.Drawing.Color.White;
		private int							 _fontWeightHeader						= 100;
		private System.Drawing.FontStyle	 _fontStyleHeader						= FontStyle.Regular;
		private System.Drawing.FontFamily	 _fontFamilyHeader			     		= new FontFamily("Arial");
		private string						 _fontSizeHeader						= "8pt";
		private string						 _textAlignHeader						= "Left";

		/// <summary>
		/// Defaults for the detail cells, white background with black text.
		/// </summary>
		private System.Drawing.Color		 _backgroundColorBody					= System.Drawing.Color.FromArgb(255,255,255);
		private System.Drawing.Color		 _textColorBody			           	    = System.Drawing.Color.FromArgb(0,0,0);
		private int							_fontWeightBody							= 100;
		private System.Drawing.FontStyle	_fontStyleBody							= FontStyle.Regular;
		private System.Drawing.FontFamily	_fontFamilyBody			     			= new FontFamily("Arial");
		private string						_fontSizeBody							= "8pt";
		private string						_textAlignBody							= "Left";

		/// <summary>
		/// Written as the Name attribute of the single DataSet element.
		/// </summary>
		string								 _dataTableName;
		/// <summary>
		/// Only this table's column names and column types are read, and only when it also has at
		/// least one row.
		/// </summary>
		System.Data.DataTable				 _parms;
        ReportData                           _report_data;
		/// <summary>
		/// Becomes the table header's RepeatOnNewPage value, so by default the column headings
		/// print on every page.
		/// </summary>
		bool								 _RepeatHeader							= true;


        /// <summary>
        /// Stores the three inputs by reference; nothing is checked here, and ReportGen writes
        /// nothing when the report data is null.
        /// </summary>
        public RDLCReportGen(string table_name, System.Data.DataTable parms, ReportData report_data)
        {
            _dataTableName = table_name;
            _parms = parms;
			_report_data = report_data;
        }

		/// <summary>
		/// Zero means "not measured yet"; being static, the first measurement is reused by all
		/// later instances.
		/// </summary>
		static float _DPI = (float)0;
		/// <summary>
		/// Converts pixels to centimetres as 2.54 * pixels / DPI, for example 100 px at 100 DPI
		/// gives 2.54 cm.
		/// </summary>
		private float PixToCM(int pixval)
		{
			if (_DPI == (float)0.0)
			{
				Rectangle b = _report_data.PageBounds;
				Graphics g;
				// The DPI is read from a Graphics over a bitmap the size of the page bounds, so
				// _report_data must be set before the first conversion.
				g = Graphics.FromImage(new Bitmap(b.Width , _report_data.PageBounds.Height));
				// Only the horizontal resolution is kept and is used for vertical values as well.
				_DPI = g.DpiX;
				g.Dispose();
			}
 
			float _val = 2.54f * pixval / _DPI;
			return _val;
		}

		/// <summary>
		/// Formats with the invariant culture so the decimal separator is always a dot; 100 px at
		/// 100 DPI with dec 2 gives "2.54cm".
		/// </summary>
		private string PixToCMStr(int pixval, int dec)
		{
			return PixToCM(pixval).ToString("N" + dec ,CultureInfo.InvariantCulture) + "cm";
		}

		/// <summary>
		/// All integer type codes map to Integer, Single, Double and Decimal to Float, and every
		/// other code, Char and String included, falls to String.
		/// </summary>
		private static string RdlDataType(Type t)
		{
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
					return "Integer";
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return "Float";
				case TypeCode.Boolean:
					return "Boolean";
				case TypeCode.DateTime:
					return "DateTime";
				default:
					return "String";
			}
		}

		/// <summary>
		/// The bytes are UTF-8 to match the declaration ReportGen writes, and the new stream starts
		/// at position 0.
		/// </summary>
		public System.IO.MemoryStream GetRdlcStream()
		{
			Byte [] b = System.Text.Encoding.UTF8.GetBytes(GetRdlcString());
			return new System.IO.MemoryStream(b);
		}

		public void GenerateRdlcFile(string filename)
		{
			// ReportGen closes this writer, and with it the file, once the document is complete.
			System.Xml.XmlTextWriter _rdl = new XmlTextWriter(filename, null);
			ReportGen(_rdl);
		}

		/// <summary>
		/// The StringBuilder stays readable after ReportGen closes the StringWriter over it, so the
		/// text is taken afterwards.
		/// </summary>
		public string GetRdlcString()
		{
			StringBuilder	_normalbuffer = new StringBuilder();
			StringWriter	_normalioWriter = new StringWriter(_normalbuffer);
			XmlTextWriter	_rdl = new XmlTextWriter(_normalioWriter);
			ReportGen(_rdl);
			return _normalbuffer.ToString();
		}

		/// <summary>
		/// Writes the report elements in a fixed order: page metrics, parameters, data source, data
		/// set, page header, body table and page footer.
		/// </summary>
		private void ReportGen(System.Xml.XmlTextWriter _rdl)
		{
			int zInd = 0;
			if (this.ReportData == null)
			{
				return;
			}

			_rdl.Formatting = System.Xml.Formatting.Indented;
			_rdl.Indentation = 3;
			_rdl.Namespaces = true;

			// The declaration is written as a processing instruction, so it names utf-8 whatever
			// encoding the writer really uses.
			_rdl.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
 
			// Elements written later without a namespace inherit this default namespace.
			_rdl.WriteStartElement("Report", "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition");
			_rdl.WriteStartElement("BottomMargin"); _rdl.WriteString(PixToCMStr(_report_data.PageMargins.Bottom,1)); _rdl.WriteEndElement();
			_rdl.WriteStartElement("RightMargin"); _rdl.WriteString(PixToCMStr(_report_data.PageMargins.Right,1)); _rdl.WriteEndElement();
			// Usable width is page width minus left and right margins: an 850 px page with 100 px
			// margins at 100 DPI gives 650 px, written as "16.5cm".
			_rdl.WriteStartElement("InteractiveWidth"); _rdl.WriteString(PixToCMStr(_report_data.PageBounds.Width  - (_report_data.PageMargins.Left+_report_data.PageMargins.Right) ,1)); _rdl.WriteEndElement();
			_rdl.WriteStartElement("PageWidth"); _rdl.WriteString(PixToCMStr(_report_data.PageBounds.Width,1)); _rdl.WriteEndElement();
			_rdl.WriteStartElement("LeftMargin"); _rdl.WriteString(PixToCMStr(_report_data.PageMargins.Left,1)); _rdl.WriteEndElement();
			_rdl.WriteStartElement("Width"); _rdl.WriteString(PixToCMStr(_report_data.PageBounds.Width  - (_report_data.PageMargins.Left + _report_data.PageMargins.Right),1)); _rdl.WriteEndElement();
			_rdl.WriteStartElement("InteractiveHeight"); _rdl.WriteString(PixToCMStr(_report_data.PageBounds.Height - (_report_data.PageMargins.Top + _report_data.PageMargins.Bottom),1)); _rdl.WriteEndElement();
			// Taken from the current culture of the thread that runs generation, for example
			// "en-US".
			_rdl.WriteStartElement("Language"); _rdl.WriteString(System.Globalization.CultureInfo.CurrentCulture.Name); _rdl.WriteEndElement();
			_rdl.WriteStartElement("TopMargin"); _rdl.WriteString(PixToCMStr(_report_data.PageMargins.Top,1)); _rdl.WriteEndElement();

			// Parameters are declared only when the parameter table has both columns and at least
			// one row. Each column becomes one parameter, typed by the report type matching its data.
			if (_parms.Columns.Count > 0 && _parms.Rows.Count > 0)
			{
				_rdl.WriteStartElement("ReportParameters");
				foreach (DataColumn _col in _parms.Columns)
				{
					_rdl.WriteStartElement("ReportParameter");
					_rdl.WriteAttributeString("Name", _col.ColumnName);
					_rdl.WriteElementString("DataType", RdlDataType(_col.DataType));
					// Each parameter may be blank and is prompted with its own column name.
					_rdl.WriteElementString("AllowBlank", "true");
					_rdl.WriteElementString("Prompt", _col.ColumnName);
					_rdl.WriteEndElement();
				}
				_rdl.WriteEndElement();
			}


			// The connection properties are left empty and the query text is empty, so the
			// definition carries no connection or query of its own.
			string szDataSourceName = "Report_DataSource";
			
			_rdl.WriteStartElement("DataSources");
			_rdl.WriteStartElement("DataSource");
			_rdl.WriteAttributeString("Name", null, szDataSourceName);
			_rdl.WriteStartElement("ConnectionProperties");
			_rdl.WriteElementString("DataProvider", "");
			_rdl.WriteElementString("ConnectString", "");
			_rdl.WriteElementString("IntegratedSecurity", "true");
			_rdl.WriteEndElement();
			_rdl.WriteEndElement();
			_rdl.WriteEndElement();

			_rdl.WriteStartElement("DataSets");
			_rdl.WriteStartElement("DataSet");
			_rdl.WriteAttributeString("Name", null, _dataTableName);
			_rdl.WriteStartElement("Query");
			_rdl.WriteElementString("DataSourceName", szDataSourceName);
			_rdl.WriteElementString("CommandType", "Text");
			_rdl.WriteElementString("CommandText", "");
			_rdl.WriteElementString("Timeout", "30");
			_rdl.WriteEndElement();
			_rdl.WriteStartElement("Fields");

			// Fields, detail cells, column headers and TableColumns all loop over TableColumns
			// with the same ViewInReport filter, which keeps their counts and order aligned.
			foreach (ReportDataColumn _col  in ReportData.TableColumns)
			{
				if (_col.ViewInReport == true)
				{
					_rdl.WriteStartElement("Field");
					_rdl.WriteAttributeString("Name",null,  _col.Name);
					_rdl.WriteElementString("DataField", null,  _col.Name);
					_rdl.WriteEndElement();
				}
			}
			_rdl.WriteEndElement();
			_rdl.WriteEndElement();
			_rdl.WriteEndElement();

			_rdl.WriteStartElement("PageHeader");
			_rdl.WriteStartElement("PrintOnFirstPage"); _rdl.WriteString("true"); _rdl.WriteEndElement();
			_rdl.WriteStartElement("PrintOnLastPage"); _rdl.WriteString("true"); _rdl.WriteEndElement();
			_rdl.WriteStartElement("ReportItems");		
			// Header label numbering starts at 1.
			zInd++;
			{
			// Tracks the lowest label bottom (PosY plus height) in page pixels; the top margin is
			// subtracted only when the header height is written.
			int h = 0;
				foreach (LevelMapLabel _l in _report_data.Header.Labels)
				{
					// Header labels always get a white background, independent of the header and
					// body colour properties.
					string backgroundColor			= System.Drawing.ColorTranslator.ToHtml(Color.White);
					string textColor				= System.Drawing.ColorTranslator.ToHtml(_l.FontColor);
					string align					= _l.Alignment.ToString();
					string fontname					= _l.Font.Name.ToString();
					// Labels are placed in page coordinates, so the top margin is subtracted to
					// get a position inside the header, clamped to 0; PosY 120 with a 100 px top
					// margin gives 20 px.
					int itop						= _l.PosY  -(_report_data.PageMargins.Top);
					if (itop < 0)
					{
						itop = 0;
					}
					string top						= PixToCMStr(itop,2);
					int ileft						= _l.PosX - _report_data.PageMargins.Left;
					if (ileft < 0)
					{
						ileft = 0;
					}
					string left						= PixToCMStr(ileft,2);
					string height					= PixToCMStr(_l.Size.Height,2);
					string width					= PixToCMStr(_l.Size.Width,2);
					int ih							= (_l.PosY + _l.Size.Height);
					if (ih > h)
					{
						h = ih;
					}

					// No border string is passed, so header labels get no BorderStyle element.
					AddTextBox(	_rdl,
						"textbox" + zInd, //: a string
						backgroundColor,//: a string
						textColor,//: a string
						align,//a string
						_l.FontSize.ToString(CultureInfo.InvariantCulture) + "pt",//: a string
						fontname,//: Arial
						zInd, //: an integer creasing
						_l.Text, //: a string containing formula
						top,
						left,
						height, //: Height
						width,
						string.Empty
						);
					zInd++;
				}
				_rdl.WriteEndElement();//ReportItems
				// Header height is the lowest label bottom minus the top margin, and never less
				// than 0, which is the height with no labels.
				_rdl.WriteStartElement("Height"); _rdl.WriteString(PixToCMStr(Math.Max(0, h - _report_data.PageMargins.Top),2)	);
				_rdl.WriteEndElement();//Height
				_rdl.WriteEndElement();//PageHeader
			}
			_rdl.WriteStartElement("Body");
			_rdl.WriteStartElement("ReportItems");
			// Holds one header row and one detail row, each with one cell per visible column.
			_rdl.WriteStartElement("Table");
			_rdl.WriteAttributeString("Name", "table1");
				_rdl.WriteStartElement("Width");
				{
					// Column Width values are summed and written directly as centimetres, without
					// the pixel conversion used for labels; widths 3.5 and 4 give "7.50cm".
					float ftabwidth = (float)0.0;
					foreach (ReportDataColumn _col  in ReportData.TableColumns)
					{
						if (_col.ViewInReport == true)
						{
							ftabwidth = ftabwidth + _col.Width;
						}
					}
					_rdl.WriteString(ftabwidth.ToString("N2", CultureInfo.InvariantCulture) + "cm");
					_rdl.WriteEndElement();

					_rdl.WriteStartElement("Details");
					_rdl.WriteStartElement("TableRows");

					_rdl.WriteStartElement("TableRow");
					_rdl.WriteStartElement("TableCells");

					foreach (ReportDataColumn _col  in ReportData.TableColumns)
					{
						if (_col.ViewInReport == true)
						{
							// The counter is incremented before use: after two header labels
							// numbered 1 and 2 it stands at 3, so the first detail cell becomes
							// textbox4.
							zInd++;
							string name =  "textbox"+zInd;
							string value = string.Empty;
							// The column name is placed into the field expression exactly as
							// stored, for example "=Fields!Amount.Value".
							value = "=Fields!" + _col.Name+ ".Value";
							string backgroundColor		= System.Drawing.ColorTranslator.ToHtml(BackgroundColorBody);
							string textColor			= System.Drawing.ColorTranslator.ToHtml(TextColorBody);

							// Detail cells use a fixed 11pt size and the Arial font set in
							// AddCell, with the body colour and alignment properties.
							AddCell(_rdl,
								name,//: a string
								backgroundColor,//: a string
								textColor,//: a string
								TextAlignBody,//a string
								"11pt",//: a string
								zInd, //: an integer creasing
								value
								);
						}
					}

					_rdl.WriteEndElement();//tablecells
					_rdl.WriteStartElement("Height");	_rdl.WriteString("0.25in"); _rdl.WriteEndElement();

					_rdl.WriteEndElement();//tablerow
					_rdl.WriteEndElement();//tablerows

					{
						// Closes Details; the table's Style and Header are written after it.
						_rdl.WriteEndElement();
						_rdl.WriteStartElement("Style");
						_rdl.WriteStartElement("BorderStyle");
						_rdl.WriteStartElement("Default");	_rdl.WriteString("Solid"); _rdl.WriteEndElement();
						_rdl.WriteEndElement();
						_rdl.WriteEndElement();

						// zInd is passed by reference so the column header cells continue
						// numbering after the detail cells and the footer continues after them.
						AddHeader(ref zInd,_rdl, RepeatHeader, BackgroundColorHeader, TextColorHeader, TextAlignHeader);
					}

					_rdl.WriteStartElement("TableColumns");

					foreach (ReportDataColumn _col  in ReportData.TableColumns)
					{
						if (_col.ViewInReport == true)
						{
							_rdl.WriteStartElement("TableColumn");
							_rdl.WriteStartElement("Width");
							_rdl.WriteString(_col.Width.ToString("N2", CultureInfo.InvariantCulture) + "cm");
							_rdl.WriteEndElement();
							_rdl.WriteEndElement();
						}
					}
					
					_rdl.WriteEndElement();
					// The table and body heights are fixed values, not derived from the row or
					// column data.
					_rdl.WriteStartElement("Height"); _rdl.WriteString("0.75in"); _rdl.WriteEndElement();
					_rdl.WriteEndElement();//table
					_rdl.WriteEndElement();//ReportItems
				_rdl.WriteStartElement("Height");	_rdl.WriteString("0in"); _rdl.WriteEndElement();
				_rdl.WriteEndElement();//body

			_rdl.WriteStartElement("PageFooter");
			_rdl.WriteStartElement("PrintOnFirstPage"); _rdl.WriteString("true"); _rdl.WriteEndElement();
			_rdl.WriteStartElement("PrintOnLastPage"); _rdl.WriteString("true"); _rdl.WriteEndElement();
			_rdl.WriteStartElement("ReportItems");		
			zInd++;

			// Footer labels are in page coordinates; this is the pixel y of the bottom margin
			// line, the footer's lower edge.
			int intpagefooterpos = _report_data.PageBounds.Bottom - _report_data.PageMargins.Bottom;
			{
				// Footer height is the greatest distance from a label's top to that edge plus 2
				// px; labels below the edge give a negative distance and do not count.
				int mxrelpos = 0;
				foreach (LevelMapLabel _l in _report_data.Footer.Labels)
				{
					int rpos = intpagefooterpos - _l.PosY + 2;
					if (rpos > mxrelpos)
					{
						mxrelpos = rpos;
					}
				}

				// Footer top in page pixels: with the edge at 1000 and labels at 950 and 970, the
				// height is 52, this is 948 and the labels land at 2 and 22 px.
				int begIndexY = intpagefooterpos - mxrelpos;
				{
					foreach (LevelMapLabel _l in _report_data.Footer.Labels)
					{
						string backgroundColor	= System.Drawing.ColorTranslator.ToHtml(Color.White);
						string textColor		= System.Drawing.ColorTranslator.ToHtml(_l.FontColor);
						string align			= _l.Alignment.ToString();
						string fontname			= _l.Font.Name.ToString();
						int itop				= _l.PosY - begIndexY;
						if (itop < 0)
						{
							itop = 0;
						}
						string top				= PixToCMStr(itop,2);
						int ileft				= _l.PosX - _report_data.PageMargins.Left;
						if (ileft < 0)
						{
							ileft = 0;
						}
						string left				= PixToCMStr(ileft,2);
						string width			= PixToCMStr(_l.Size.Width,2);
						string height			= PixToCMStr(_l.Size.Height,2);


						AddTextBox(	_rdl,
							"textbox" + zInd, //: a string
							backgroundColor,//: a string
							textColor,//: a string
							align,//a string
							_l.FontSize.ToString(CultureInfo.InvariantCulture) + "pt",//: a string
							fontname,//: Arial
							zInd, //: an integer creasing
							_l.Text, //: a string containing formula
							top,
							left,
							height, //: Height
							width,
							string.Empty
							);
						zInd++;
					}
					_rdl.WriteEndElement();//ReportItems

					// With no label above the edge the height stays 0 and the Height element is
					// left out.
					if (mxrelpos != 0)
					{
						_rdl.WriteStartElement("Height"); 
						string sz = PixToCMStr(mxrelpos,2);
						_rdl.WriteString(sz);
						_rdl.WriteEndElement();
					}
					_rdl.WriteEndElement();//PageFooter
				}

			}

			// Closing the writer also closes the file or StringWriter underneath it.
			_rdl.WriteEndElement();//Report
			_rdl.Flush();
			_rdl.Close();
				}
		}

		/// <summary>
		/// Writes the table's Header row; each visible column's ReportColumnName is written as the
		/// cell's literal text, and zindex advances once per cell.
		/// </summary>
		private void AddHeader(ref int zindex, System.Xml.XmlTextWriter _write, bool RpeatAllPage, System.Drawing.Color background, System.Drawing.Color text, string TextAlign)
		{
			// print table headers
			_write.WriteStartElement("Header");
			_write.WriteStartElement("TableRows");

			_write.WriteStartElement("TableRow");
			_write.WriteStartElement("TableCells");

			foreach (ReportDataColumn _col  in ReportData.TableColumns)
			{
				if (_col.ViewInReport == true)
				{
					zindex++;
					string name =  "textbox"+zindex;
					string backgroundColor = System.Drawing.ColorTranslator.ToHtml(background);
					string textColor = System.Drawing.ColorTranslator.ToHtml(text);

					AddCell(_write,
						name,//: a string
						backgroundColor,//: a string
						textColor,//: a string
						TextAlign,//a string
						"11pt",//: a string
						zindex, //: an integer creasing
						_col.ReportColumnName
						);
				}

			}

			_write.WriteEndElement();//tablecells
			_write.WriteStartElement("Height");_write.WriteString("0.25in"); _write.WriteEndElement();
			_write.WriteEndElement();//tablerow
			_write.WriteEndElement();//tablerows

			// bool.ToString gives "True" or "False", lowered to the "true" or "false" form the XML
			// expects.
			_write.WriteStartElement("RepeatOnNewPage");_write.WriteString(RpeatAllPage.ToString().ToLower()); _write.WriteEndElement();
			_write.WriteEndElement();
		}


		/// <summary>
		/// Wraps one textbox in TableCell and ReportItems; the empty position strings leave out
		/// Top, Left, Width and Height so the table lays the cell out, and every cell gets a solid
		/// border.
		/// </summary>
		private void AddCell(	System.Xml.XmlTextWriter	_writer,
										string				name,//: a string
										string				backgroundColor,//: a string
										string				textColor,//: a string
										string				textAlign,//a string
										string				fontSize,//: a string
										int					ZIndex,//: an integer creasing
										string				value//: a string containing formula
										)
		{

			_writer.WriteStartElement("","TableCell", null );
			_writer.WriteStartElement("","ReportItems", null );

			AddTextBox(	_writer,
						name,//: a string
						backgroundColor,//: a string
						textColor,//: a string
						textAlign,//a string
						fontSize,//: a string
						"Arial",//: Arial
						ZIndex,//: an integer creasing
						value //: a string containing formula
						, string.Empty,string.Empty,string.Empty,string.Empty
						, "Solid"
						);

			_writer.WriteEndElement();//Reportitems
			_writer.WriteEndElement();//tablecell
		}

		/// <summary>
		/// Writes one Textbox; the Style group always carries font, alignment, colours and 2pt
		/// padding, and an empty border skips BorderStyle.
		/// </summary>
		private void AddTextBox(	XmlTextWriter	_writer,
									string			name,//: a string
									string			backgroundColor,//: a string
									string			textColor,//: a string
									string			textAlign,//a string
									string			fontSize,//: a string
									string			fontName,//: Arial
									int				ZIndex,//: an integer creasing
									string			value, //: a string containing formula
									string			top,
									string			left,
									string			height,
									string			width,
									string			border
								)
		{
			_writer.WriteStartElement("Textbox");
				_writer.WriteAttributeString("Name",name);
				
				_writer.WriteStartElement("ZIndex");_writer.WriteString(ZIndex.ToString(CultureInfo.InvariantCulture));_writer.WriteEndElement();
				_writer.WriteStartElement("Style");

				if (border != string.Empty)
				{
					_writer.WriteStartElement("BorderStyle");
					_writer.WriteStartElement("Default");_writer.WriteString(border);_writer.WriteEndElement();
					_writer.WriteEndElement();

				}
					_writer.WriteStartElement("FontSize");_writer.WriteString(fontSize);_writer.WriteEndElement();
					_writer.WriteStartElement("FontFamily"); _writer.WriteString(fontName); _writer.WriteEndElement();
					_writer.WriteStartElement("TextAlign");_writer.WriteString(textAlign);_writer.WriteEndElement();
					_writer.WriteStartElement("Color");_writer.WriteString(textColor);_writer.WriteEndElement();
					_writer.WriteStartElement("BackgroundColor");_writer.WriteString(backgroundColor);_writer.WriteEndElement();
					_writer.WriteStartElement("PaddingLeft");_writer.WriteString("2pt");_writer.WriteEndElement();
					_writer.WriteStartElement("PaddingBottom");_writer.WriteString("2pt");_writer.WriteEndElement();
					_writer.WriteStartElement("PaddingRight");_writer.WriteString("2pt");_writer.WriteEndElement();
					_writer.WriteStartElement("PaddingTop");_writer.WriteString("2pt");_writer.WriteEndElement();
				_writer.WriteEndElement();
				// Each position or size string is written only when non-empty, which lets table
				// cells omit them while header and footer labels supply all four.
				if (top!=string.Empty)
				{
					_writer.WriteStartElement("Top"); _writer.WriteString( top); _writer.WriteEndElement();
				}
				if (left!=string.Empty)
				{
					_writer.WriteStartElement("Left"); _writer.WriteString( left); _writer.WriteEndElement();
				}
				if (width!=string.Empty)
				{
					_writer.WriteStartElement("Width"); _writer.WriteString( width); _writer.WriteEndElement();
				}

				if (height!=string.Empty)
				{
					_writer.WriteStartElement("Height"); _writer.WriteString( height); _writer.WriteEndElement();
				}

				_writer.WriteStartElement("CanGrow");_writer.WriteString("true");_writer.WriteEndElement();
				// A value beginning with "=" is read by the report engine as an expression; any
				// other text is shown as written.
				_writer.WriteStartElement("Value");_writer.WriteString(value);_writer.WriteEndElement();
			_writer.WriteEndElement();//textbox
		}

		/// <summary>
		/// The setter rebuilds the colour from its ARGB value alone, which drops any named-colour
		/// identity: ToHtml gives "Gray" for the default but "#808080" after Gray is assigned.
		/// </summary>
		public Color BackgroundColorHeader
		{
			get
			{
				return _backgroundColorHeader;
			
			}
			set
			{
				System.Drawing.Color c = value;
				_backgroundColorHeader = System.Drawing.Color.FromArgb (c.ToArgb ());
			}
		}

		public Color TextColorHeader
		{
			get
			{
				return _textColorHeader;
			}
			set
			{
				System.Drawing.Color c = value;
				_textColorHeader = System.Drawing.Color.FromArgb (c.ToArgb ());
			}
		}

		public int FontWeightHeader
   		{
			get
			{
				return _fontWeightHeader;
			}
			set
			{
				_fontWeightHeader = value;
			}


   		}
   
		public System.Drawing.FontStyle FontStyleHeader
   		{
			get
			{
				return _fontStyleHeader;
			
			}
			set
			{
				_fontStyleHeader = value;
			}
   		}

		public FontFamily FontFamilyHeader
   		{
			get
			{
				return _fontFamilyHeader;
			}
			set
			{
				_fontFamilyHeader = value;
			}

   		}

		public string FontSizeHeader
   		{
			get
			{
				return _fontSizeHeader;
			}
			set
			{
				_fontSizeHeader = value;
			}
   		}

		public string TextAlignHeader
   		{
			get
			{
				return _textAlignHeader;
			}
			set
			{
				_textAlignHeader = value;
			}
   		}

		public Color BackgroundColorBody
		{
			get
			{
				return _backgroundColorBody;
			
			}
			set
			{
				System.Drawing.Color c = value;
				_backgroundColorBody = System.Drawing.Color.FromArgb (c.ToArgb ());
			}
		}

		public Color TextColorBody
		{
			get
			{
				return _textColorBody;
			}
			set
			{
				System.Drawing.Color c = value;
				_textColorBody = System.Drawing.Color.FromArgb (c.ToArgb ());
			}
		} 

		public int FontWeightBody
   		{
			get
			{
				return _fontWeightBody;
			}
			set
			{
				_fontWeightBody = value;
			}
   		}
   
		public System.Drawing.FontStyle FontStyleBody
   		{
			get
			{
				return _fontStyleBody;			
			}
			set
			{
				_fontStyleBody = value;
			}
   		}

		public FontFamily FontFamilyBody
   		{
			get
			{
				return _fontFamilyBody;
			}
			set
			{
				_fontFamilyBody = value;
			}
   		}

		public string FontSizeBody
   		{
			get
			{
				return _fontSizeBody;
			}
			set
			{
				_fontSizeBody = value;
			}
   		}

		public string TextAlignBody
   		{
			get
			{
				return _textAlignBody;
			}
			set
			{
				_textAlignBody = value;
			}
   		}

		public string DataTableName
		{
			get
			{
				return _dataTableName;
			}
			set
			{
				_dataTableName = value;
			}
		}

		/// <summary>
		/// Assigning the same reference again changes nothing.
		/// </summary>
		public ReportData ReportData 
		{
			get
			{
				return _report_data;
			}
			set
			{
				if (_report_data == value) return;
				_report_data = value;
			}
		}

		bool RepeatHeader
		{
			get
			{
				return _RepeatHeader;
			}
			set
			{
				_RepeatHeader = value;
			}
		}
	}
}
