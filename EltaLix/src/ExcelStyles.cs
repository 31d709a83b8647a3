/*
 * Loads a fixed set of cell style IDs from a SpreadsheetML template into one shared static
 * dictionary and exposes each one as a read-only property. Fill must run first. It checks for a
 * Workbook root, then resolves two styles by cell position and the rest through the workbook's
 * named ranges, using the XDocumentExtension lookups. Every property is a plain dictionary read,
 * so its value changes whenever Fill runs again. StyleManager picks among the Block and Calendar
 * IDs, and NextCell writes no StyleID attribute when it is given a null or empty ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace EltaLix
{
    /// <summary>
    /// Holds style IDs read from an Excel XML template. Every property throws KeyNotFoundException
    /// until Fill has run, and a missing template cell yields a null ID rather than an error.
    /// </summary>
    public static class ExcelStyles
    {
        /// <summary>
        /// Keys here are internal names; several differ from the template's named ranges, so add
        /// both sides when introducing a style.
        /// </summary>
        private static Dictionary<string, string> _stylesDictionary;

        /// <summary>
        /// Both blue styles come from fixed cell positions rather than named ranges, so they follow
        /// the template layout. Until Fill has assigned the field it is null, and this read, like
        /// every other property, fails.
        /// </summary>
        public static string Blue_text_lg => _stylesDictionary["blue_text_lg"];
        public static string Blue_text_sm => _stylesDictionary["blue_text_sm"];

        /// <summary>
        /// TextBold reads the medium bold entry, loaded from range Text_bold_md. TextBold_lg below
        /// is the large one.
        /// </summary>
        public static string TextBold => _stylesDictionary["text_bold_md"];

        public static string TextBold_lg => _stylesDictionary["text_bold_lg"];

        public static string TextItalic => _stylesDictionary["text_italic"];

        /// <summary>
        /// The property name, key and template range differ here: TableHeader_Default reads key
        /// table_header, which Fill loads from range Table_header_default.
        /// </summary>
        public static string TableHeader_Default => _stylesDictionary["table_header"];

        public static string TableHeader_Font_8 => _stylesDictionary["table_header_font_8"];

        public static string BorderThin => _stylesDictionary["border_thin"];

        public static string BorderThin_TextBold => _stylesDictionary["border_thin_text_bold"];

        public static string BorderThin_TextLeft => _stylesDictionary["border_thin_text_left"];

        public static string BorderThin_TextLeft_Bold => _stylesDictionary["border_thin_text_left_bold"];

        public static string BorderThin_TextRight_Bold => _stylesDictionary["border_thin_text_right_bold"];

        public static string BorderThin_TextBold_Yellow => _stylesDictionary["border_thin_text_bold_yellow"];

        /// <summary>
        /// The word order differs from the property name: this reads
        /// border_thin_text_left_yellow_bold, matching the template range, while its right-hand
        /// sibling ends in bold_yellow.
        /// </summary>
        public static string BorderThin_TextLeft_Bold_Yellow => _stylesDictionary["border_thin_text_left_yellow_bold"];

        public static string BorderThin_TextRight_Bold_Yellow => _stylesDictionary["border_thin_text_right_bold_yellow"];

        public static string YellowColumn => _stylesDictionary["column_yellow"];

        public static string YellowColumn_TextLeft => _stylesDictionary["column_text_left_yellow"];

        /// <summary>
        /// Both LeftColumn properties read the table_row_light entries, while YellowColumn above
        /// reads column_yellow.
        /// </summary>
        public static string LeftColumn_Default => _stylesDictionary["table_row_light"];

        public static string LeftColumn_Text_Left => _stylesDictionary["table_row_light_text_left"];

        /// <summary>
        /// StyleManager.GetWeekdayStyle returns Block_Yellow for bonus cells and otherwise
        /// Block_Default or Block_Weekend by day of week. Block_Dayoff is never chosen there.
        /// </summary>
        public static string Block_Default => _stylesDictionary["block_default"];

        public static string Block_Weekend => _stylesDictionary["block_weekend"];

        public static string Block_Dayoff => _stylesDictionary["block_dayoff"];

        public static string Block_Yellow => _stylesDictionary["block_yellow"];

        public static string RightColumn_Default => _stylesDictionary["right_column_default"];

        /// <summary>
        /// StyleManager's header methods choose between the Default and Weekend calendar pairs by
        /// day of week. The Dayoff pair is not chosen by them.
        /// </summary>
        public static string CalendarDefault_Top => _stylesDictionary["calendar_top_default"];

        public static string CalendarDefault_Bottom => _stylesDictionary["calendar_bottom_default"];

        public static string CalendarWeekend_Top => _stylesDictionary["calendar_weekend_top"];

        public static string CalendarWeekend_Bottom => _stylesDictionary["calendar_weekend_bottom"];

        public static string CalendarDayoff_Top => _stylesDictionary["calendar_dayoff_top"];

        /// <summary>
        /// The key spelling "calendar_dayoof_bottom" must match the key added in Fill; renaming one
        /// without the other breaks the lookup.
        /// </summary>
        public static string CalendarDayoff_Bottom => _stylesDictionary["calendar_dayoof_bottom"];

        /// <summary>
        /// Keys are compared case-sensitively, so this entry exists only as type_Percent with a
        /// capital P.
        /// </summary>
        public static string PercentValue => _stylesDictionary["type_Percent"];

        /// <summary>
        /// NumberValue reads key number2, loaded from range Number2. FooterSumm below reads
        /// footer_type_number.
        /// </summary>
        public static string NumberValue => _stylesDictionary["number2"];

        public static string FooterSumm => _stylesDictionary["footer_type_number"];

        public static string TotalPercentValue => _stylesDictionary["total_percent"];

        public static string TotalNumberValue => _stylesDictionary["total_number"];

        /// <summary>
        /// Rebuilds the whole dictionary on every call, so a second template replaces all styles.
        /// Expects the SpreadsheetML Workbook root; any other element is rejected before anything
        /// is replaced.
        /// </summary>
        public static void Fill(XElement xelement)
        {
            // Only the local name is checked, so a Workbook element in any namespace passes. A
            // null argument throws NullReferenceException here.
            if (xelement.Name.LocalName != "Workbook")
                throw new ArgumentException($"Элемент {xelement.Name.LocalName} не соответствует типу Workbook");

            // The field is replaced before any lookup runs. If a later lookup throws, for example
            // on a missing Worksheet or Table or a RefersTo that is not a single cell, the field
            // keeps this partly filled dictionary.
            _stylesDictionary = new Dictionary<string, string>();

            // These two styles are taken by position, row 11 and row 13 of column 2 (1-based,
            // honouring Index and MergeAcross), so moving cells in the template changes them.
            string blue_text_lg = xelement.FindCellStyleByIndex(11, 2);
            // Dictionary.Add throws on a duplicate key, so every key added in this method must be
            // unique. Null values are allowed and stored as they are.
            _stylesDictionary.Add("blue_text_lg", blue_text_lg);

            string blue_text_sm = xelement.FindCellStyleByIndex(13, 2);
            _stylesDictionary.Add("blue_text_sm", blue_text_sm);

            // The remaining styles come from named ranges; a missing name gives a null style.
            string text_bold_lg = xelement.FindCellStyleByNamedRange("Text_bold_lg");
            // Range names are matched by exact, case-sensitive equality. A range whose RefersTo is
            // "=Sheet1!R11C2" resolves to row 11, column 2, and then goes through the same
            // positional walk as the two blue styles.
            _stylesDictionary.Add("text_bold_lg", text_bold_lg);

            string text_bold_md = xelement.FindCellStyleByNamedRange("Text_bold_md");
            _stylesDictionary.Add("text_bold_md", text_bold_md);

            string text_italic = xelement.FindCellStyleByNamedRange("Text_italic");
            _stylesDictionary.Add("text_italic", text_italic);

            string table_header_default = xelement.FindCellStyleByNamedRange("Table_header_default");
            // This is stored under table_header, the key that TableHeader_Default reads.
            _stylesDictionary.Add("table_header", table_header_default);

            string table_header_font_8 = xelement.FindCellStyleByNamedRange("Table_Header_font_8");
            _stylesDictionary.Add("table_header_font_8", table_header_font_8);

            string border_thin = xelement.FindCellStyleByNamedRange("Border_thin");
            _stylesDictionary.Add("border_thin", border_thin);

            string border_thin_text_bold = xelement.FindCellStyleByNamedRange("Border_thin_text_bold");
            _stylesDictionary.Add("border_thin_text_bold", border_thin_text_bold);

            string border_thin_text_left = xelement.FindCellStyleByNamedRange("Border_thin_text_left");
            _stylesDictionary.Add("border_thin_text_left", border_thin_text_left);

            string border_thin_text_left_bold = xelement.FindCellStyleByNamedRange("Border_thin_text_left_bold");
            _stylesDictionary.Add("border_thin_text_left_bold", border_thin_text_left_bold);

            string border_thin_text_right_bold = xelement.FindCellStyleByNamedRange("Border_thin_text_right_bold");
            _stylesDictionary.Add("border_thin_text_right_bold", border_thin_text_right_bold);

            string border_thin_text_bold_yellow =
                xelement.FindCellStyleByNamedRange("Border_thin_text_bold_yellow");
            _stylesDictionary.Add("border_thin_text_bold_yellow", border_thin_text_bold_yellow);

            string border_thin_text_left_bold_yellow =
                xelement.FindCellStyleByNamedRange("Border_thin_text_left_yellow_bold");
            // The local variable name follows the property, but the key and the range both use
            // left_yellow_bold, and the property reads that same key.
            _stylesDictionary.Add("border_thin_text_left_yellow_bold", border_thin_text_left_bold_yellow);

            string border_thin_text_right_bold_yellow =
                xelement.FindCellStyleByNamedRange("Border_thin_text_right_bold_yellow");
            _stylesDictionary.Add("border_thin_text_right_bold_yellow", border_thin_text_right_bold_yellow);

            string table_row_light = xelement.FindCellStyleByNamedRange("Table_row_light");
            _stylesDictionary.Add("table_row_light", table_row_light);

            string table_row_light_text_left = xelement.FindCellStyleByNamedRange("Table_row_light_text_left");
            _stylesDictionary.Add("table_row_light_text_left", table_row_light_text_left);

            string column_yellow = xelement.FindCellStyleByNamedRange("Column_yellow");
            _stylesDictionary.Add("column_yellow", column_yellow);

            string column_text_left_yellow = xelement.FindCellStyleByNamedRange("Column_text_left_yellow");
            _stylesDictionary.Add("column_text_left_yellow", column_text_left_yellow);

            string block_default = xelement.FindCellStyleByNamedRange("Block_default");
            _stylesDictionary.Add("block_default", block_default);

            string block_weekend = xelement.FindCellStyleByNamedRange("Block_weekend");
            _stylesDictionary.Add("block_weekend", block_weekend);

            string block_dayoff = xelement.FindCellStyleByNamedRange("Block_dayoff");
            _stylesDictionary.Add("block_dayoff", block_dayoff);

            string block_yellow = xelement.FindCellStyleByNamedRange("Block_yellow");
            _stylesDictionary.Add("block_yellow", block_yellow);

            string right_column_default = xelement.FindCellStyleByNamedRange("Right_column_default");
            _stylesDictionary.Add("right_column_default", right_column_default);

            string calendar_top_default = xelement.FindCellStyleByNamedRange("Calendar_top_default");
            _stylesDictionary.Add("calendar_top_default", calendar_top_default);

            string calendar_bottom_default = xelement.FindCellStyleByNamedRange("Calendar_bottom_default");
            _stylesDictionary.Add("calendar_bottom_default", calendar_bottom_default);

            string calendar_weekend_top = xelement.FindCellStyleByNamedRange("Calendar_weekend_top");
            _stylesDictionary.Add("calendar_weekend_top", calendar_weekend_top);

            string calendar_weekend_bottom = xelement.FindCellStyleByNamedRange("Calendar_weekend_bottom");
            _stylesDictionary.Add("calendar_weekend_bottom", calendar_weekend_bottom);

            // The template names for this pair differ in form ("CalendarDayoff_top",
            // "Calendar_dayoof_bottom"); they must be kept exactly as the template spells them.
            string calendar_dayoff_top = xelement.FindCellStyleByNamedRange("CalendarDayoff_top");
            // The key uses the underscored form calendar_dayoff_top, which CalendarDayoff_Top
            // reads, not the template's CamelCase spelling.
            _stylesDictionary.Add("calendar_dayoff_top", calendar_dayoff_top);

            string calendar_dayoff_bottom = xelement.FindCellStyleByNamedRange("Calendar_dayoof_bottom");
            _stylesDictionary.Add("calendar_dayoof_bottom", calendar_dayoff_bottom);

            string type_Percent = xelement.FindCellStyleByNamedRange("Type_Percent");
            _stylesDictionary.Add("type_Percent", type_Percent);

            // Key number2 feeds NumberValue. The footer and total entries below feed FooterSumm,
            // TotalPercentValue and TotalNumberValue.
            string number2 = xelement.FindCellStyleByNamedRange("Number2");
            _stylesDictionary.Add("number2", number2);

            string footer_type_number = xelement.FindCellStyleByNamedRange("Footer_type_number");
            _stylesDictionary.Add("footer_type_number", footer_type_number);

            string total_percent = xelement.FindCellStyleByNamedRange("Total_percent");
            _stylesDictionary.Add("total_percent", total_percent);

            string total_number = xelement.FindCellStyleByNamedRange("Total_number");
            // This is the last Add. After it, all 35 keys the properties read are present, though
            // any of them may hold null.
            _stylesDictionary.Add("total_number", total_number);
        }
        
    }
}
