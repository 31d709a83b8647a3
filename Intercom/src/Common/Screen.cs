/*
 * Wraps a 32-bit RGB bitmap as an off-screen display and converts rectangular regions to and from
 * two packed formats: one byte per pixel, and TR812, where each byte holds a column of eight
 * stacked pixels. A pixel counts as lit when any of its RGB bits is set, and writes make lit
 * pixels opaque white and the rest opaque black. Text is drawn through a lazily created Graphics,
 * one glyph per code page 1251 byte, cut from a static font sheet shared by every instance.
 * WriteTextCentered wraps text with SplitText and then calls WriteText line by line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using Intercom.Common.Properties;
using NetHelpers.Localized;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;

namespace Intercom.Common
{
    public class Screen : IDisposable
    {
        /// <summary>
        /// Static because the font sheets are static, so glyph clones made by different Screen
        /// instances on different threads run one at a time.
        /// </summary>
        static private object _locker = new object();

        private Bitmap _bmp = null;
        private Graphics _gr = null;

        private Rectangle _screenRect;

        /// <summary>
        /// Code page 1251 maps each character to exactly one byte, and that byte is the glyph index
        /// in the font sheet.
        /// </summary>
        static readonly Encoding _encoding1251;
        /// <summary>
        /// Per-alphabet metrics: glyph width and height, plus CellWidth, the horizontal step
        /// between glyphs in the sheet (Normal is 6x8 in 8-pixel cells, Big is 12x16 in 16-pixel
        /// cells).
        /// </summary>
        static readonly Dictionary<AlphabetType, AlphabetInfo> _dicFontsInfo;

        static Screen()
        {
            _encoding1251 = System.Text.Encoding.GetEncoding(1251);

            #region Alphabet descriptions

            var dic = new Dictionary<AlphabetType, AlphabetInfo>();
            dic.Add(AlphabetType.Normal, new AlphabetInfo
            {
                FontWidth = 6,
                FontHeight = 8,
                CellWidth = 8,
                Type = AlphabetType.Normal,
                SourceBmp = new Bitmap(Properties.Resources.intercom_alphabet)
            });

            dic.Add(AlphabetType.Big, new AlphabetInfo
            {
                FontWidth = 12,
                FontHeight = 16,
                CellWidth = 16,
                Type = AlphabetType.Big,
                SourceBmp = new Bitmap(Properties.Resources.intercom_alphabet_big)
            });

            _dicFontsInfo = dic;

            #endregion
        }

        /// <summary>
        /// An AlphabetType value missing from the dictionary throws KeyNotFoundException.
        /// </summary>
        public static int GetFontHeight(AlphabetType alphabet_type)
        {
            return _dicFontsInfo[alphabet_type].FontHeight;
        }

        /// <summary>
        /// Created on first use and then reused. HighSpeed smoothing and single-bit grid-fit text
        /// keep edges free of antialiasing, so pixels stay fully lit or fully dark for the
        /// monochrome readers. Returns null after Dispose.
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                if (_isDisposed)
                    return null;
                if (_gr == null)
                {
                    _gr = Graphics.FromImage(_bmp);
                    _gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    _gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                }

                return _gr;
            }
        }

        public Size Size { get { return _bmp.Size; } }
        public Bitmap Bmp { get { return _bmp; } }
        public Rectangle Rect { get { return _screenRect; } }

        /// <summary>
        /// Rect spans the whole bitmap and is the bound every region method checks against.
        /// </summary>
        public Screen(int width, int height)
        {
            _bmp = new Bitmap(width, height, PixelFormat.Format32bppRgb);
            _screenRect = new Rectangle(0, 0, _bmp.Width, _bmp.Height);
        }

        /// <summary>
        /// Returns the region row by row with one byte per pixel, 0xFF when lit and 0 when dark; a
        /// 4x2 region gives 8 bytes.
        /// </summary>
        public unsafe byte[] ReadMonochrome(Rectangle rect)
        {
            if (!_screenRect.Contains(rect))
            {
                throw new Exception("Invalid arguments");
            }

            // With 32 bits per pixel a row is exactly Width pixels, so the pointer moves to the
            // region start by Top rows plus Left pixels and steps down by _bmp.Width.
            BitmapData bitmap_data = _bmp.LockBits(_screenRect, ImageLockMode.ReadOnly, _bmp.PixelFormat);
            IntPtr scan0_ptr = bitmap_data.Scan0;
            byte[] bounds_bitmap = new byte[rect.Width * rect.Height];
            uint* pixels_ptr = (uint*)(scan0_ptr.ToPointer());
            pixels_ptr += rect.Top * _bmp.Width + rect.Left;

            int k = 0;
            for (int i = 0; i < rect.Height; i++)
            {
                for (int j = 0; j < rect.Width; j++)
                {
                    // The mask drops the unused top byte so only the RGB bits decide whether a
                    // pixel is lit.
                    if ((pixels_ptr[j] & 0xFFFFFF) != 0)
                    {
                        bounds_bitmap[k] = 0xFF;
                    }
                    k++;
                }
                pixels_ptr += _bmp.Width;
            }

            _bmp.UnlockBits(bitmap_data);

            return bounds_bitmap;
        }

        /// <summary>
        /// data is read row by row, one byte per pixel, and must hold at least Width*Height bytes;
        /// any nonzero byte means lit.
        /// </summary>
        public unsafe void WriteMonochrome(Rectangle rect, byte[] data)
        {
            if (!_screenRect.Contains(rect))
            {
                throw new Exception("Invalid arguments");
            }

            BitmapData bitmap_data = _bmp.LockBits(_screenRect, ImageLockMode.ReadWrite, _bmp.PixelFormat);
            IntPtr scan0_ptr = bitmap_data.Scan0;
            uint* pixels_ptr = (uint*)(scan0_ptr.ToPointer());
            pixels_ptr += rect.Top * _bmp.Width + rect.Left;

            int data_index = 0;
            for (int i = 0; i < rect.Height; i++)
            {
                for (int j = 0; j < rect.Width; j++)
                {
                    if (data[data_index++] != 0)
                    {
                        // White with the top byte set; the else branch writes black with the same
                        // top byte.
                        pixels_ptr[j] = 0xFFFFFFFF;
                    }
                    else
                    {
                        pixels_ptr[j] = 0xFF000000;
                    }
                }
                pixels_ptr += _bmp.Width;
            }

            _bmp.UnlockBits(bitmap_data);
        }

        /// <summary>
        /// Packs the region into bands of 8 rows: each band takes Width bytes, and bit i%8 of a
        /// byte is row i within that band, with bit 0 at the top. For width 128, row 10 and column
        /// 5 land in byte 1*128+5=133, bit 2.
        /// </summary>
        public unsafe byte[] ReadTR812(Rectangle rect)
        {
            if (!_screenRect.Contains(rect))
            {
                throw new Exception("Invalid arguments");
            }

            // Masking with 0x07 tests that Top and Bottom are multiples of 8, so the height splits
            // into whole 8-row bands.
            if ((rect.Top & 0x07) != 0 || (rect.Bottom & 0x07) != 0)
            {
                throw new Exception("Invalid arguments");
            }

            BitmapData bitmap_data = _bmp.LockBits(_screenRect, ImageLockMode.ReadOnly, _bmp.PixelFormat);
            IntPtr scan0_ptr = bitmap_data.Scan0;
            // The new array starts zeroed, so the loop only ORs in the lit bits.
            byte[] tr812_bitmap = new byte[rect.Width * rect.Height / 8];
            uint* pixels_ptr = (uint*)(scan0_ptr.ToPointer());
            pixels_ptr += rect.Top * _bmp.Width + rect.Left;

            for (int i = 0; i < rect.Height; i++)
            {
                for (int j = 0; j < rect.Width; j++)
                {
                    if ((pixels_ptr[j] & 0xFFFFFF) != 0)
                    {
                        int data_index = i / 8 * rect.Width + j;
                        int bit_index = i % 8;
                        tr812_bitmap[data_index] = (byte)(tr812_bitmap[data_index] | (0x01 << bit_index));
                    }
                }
                pixels_ptr += _bmp.Width;
            }

            _bmp.UnlockBits(bitmap_data);

            return tr812_bitmap;
        }

        /// <summary>
        /// Inverse of ReadTR812 with the same band layout; data must hold Width*Height/8 bytes.
        /// </summary>
        public unsafe void WriteTR812(Rectangle rect, byte[] data)
        {
            if (!_screenRect.Contains(rect))
            {
                throw new Exception("Invalid arguments");
            }

            if ((rect.Top & 0x07) != 0 || (rect.Bottom & 0x07) != 0)
            {
                throw new Exception("Invalid arguments");
            }

            BitmapData bitmap_data = _bmp.LockBits(_screenRect, ImageLockMode.ReadWrite, _bmp.PixelFormat);
            IntPtr scan0_ptr = bitmap_data.Scan0;
            uint* pixels_ptr = (uint*)(scan0_ptr.ToPointer());
            pixels_ptr += rect.Top * _bmp.Width + rect.Left;

            for (int i = 0; i < rect.Height; i++)
            {
                for (int j = 0; j < rect.Width; j++)
                {
                    int data_index = i / 8 * rect.Width + j;
                    int bit_index = i % 8;
                    if ((data[data_index] & (0x01 << bit_index)) != 0)
                    {
                        pixels_ptr[j] = 0xFFFFFFFF;
                    }
                    else
                    {
                        pixels_ptr[j] = 0xFF000000;
                    }
                }
                pixels_ptr += _bmp.Width;
            }

            _bmp.UnlockBits(bitmap_data);
        }

        /// <summary>
        /// Draws each glyph left to right starting at (x, y). The underline sits right under the
        /// glyphs and spans one font width per character.
        /// </summary>
        public void WriteText(string text, int x, int y, AlphabetType alphabet_type, bool underline = false)
        {
            int font_width = _dicFontsInfo[alphabet_type].FontWidth;
            int font_height = _dicFontsInfo[alphabet_type].FontHeight;
            int cell_width = _dicFontsInfo[alphabet_type].CellWidth;
            var alphabet_bitmap = _dicFontsInfo[alphabet_type].SourceBmp;

            if (underline)
                Graphics.DrawLine(Pens.White, x, y + font_height, x + font_width * text.Length, y + font_height);

            byte[] ocodes = _encoding1251.GetBytes(text);
            foreach (byte ocode in ocodes)
            {
                // The glyph for byte b starts at column b*CellWidth of the sheet; with Normal, 'A'
                // (65) is the 6x8 block at x=520.
                Rectangle rcFontMask = new Rectangle(ocode * cell_width, 0, font_width, font_height);
                Bitmap bitmapXor;
                lock (_locker)
                {
                    bitmapXor = alphabet_bitmap.Clone(rcFontMask, PixelFormat.Format1bppIndexed);
                }
                Graphics.DrawImage(bitmapXor, new Point(x, y));
                x += font_width;
                // Each clone is disposed once it is drawn, so no glyph bitmaps build up over long
                // strings.
                bitmapXor.Dispose();
            }
        }

        /// <summary>
        /// Splits text into lines of at most max_chars_in_line characters, skipping leading spaces
        /// and ending a line early at any '\n' in the window. Without compact mode a full window
        /// breaks at its last space, and compact mode cuts exactly at the limit. With max 5, "ab cd
        /// ef" gives "ab", "cd" and "ef". Empty or all-space text yields no lines.
        /// </summary>
        private static List<string> SplitText(string text, int max_chars_in_line, bool compact_mode)
        {
            List<string> lines = new List<string>();

            int current_start_pos = 0;

            while (current_start_pos < text.Length)
            {
                /* Убираем лидирующие пробелы */
                while (text[current_start_pos] == ' ')
                {
                    current_start_pos++;
                    if (current_start_pos == text.Length)
                        return lines;
                }

                // The window is the remaining text, capped at the line limit.
                int current_lenght = Math.Min(max_chars_in_line, text.Length - current_start_pos);
                int break_pos = text.IndexOf('\n', current_start_pos, current_lenght);
                if (break_pos == -1)
                {
                    /* Если не вставляем перенос слов, то нужная длина текста оказалась равной или менее вместительной строки - дальше работать не будем. */
                    if (current_lenght < max_chars_in_line || compact_mode)
                    {
                        break_pos = current_start_pos + current_lenght;
                    }
                    else
                    {
                        /* Нужно вставлять перенос слов, и байт не конец строки. Ищем пробел - словоразделитель */
                        break_pos = text.LastIndexOf(' ', current_start_pos + current_lenght - 1, current_lenght);
                        // A full window with no space is cut at the limit, mid-word.
                        if (break_pos == -1)
                        {
                            break_pos = current_start_pos + current_lenght;
                        }
                    }
                }

                lines.Add(text.Substring(current_start_pos, break_pos - current_start_pos));

                /* Пропускаем перенос строки, если он есть */
                if (break_pos < text.Length && text[break_pos] == '\n')
                    break_pos++;

                // A space left at break_pos is consumed by the leading-space loop on the next
                // pass.
                current_start_pos = break_pos;
            }

            return lines;
        }

        /// <summary>
        /// Shifts centered text down one pixel.
        /// </summary>
        private const int _clientTextVerticalMargin = 1;
        /// <summary>
        /// Extra pixels between lines, added to the glyph height to give the line pitch.
        /// </summary>
        private const int _verticalLineSpace = 2;

        /// <summary>
        /// Line capacity is width/glyph width and line count is height/(glyph height+2); a Normal
        /// 60x30 rect fits 10 chars on 3 lines. If word wrapping needs more lines than fit, it
        /// re-splits in compact mode, and lines past the limit are dropped.
        /// </summary>
        public void WriteTextCentered(string text, Rectangle rect, AlphabetType alphabet_type = AlphabetType.Normal, bool underline = false)
        {
            int font_width = _dicFontsInfo[alphabet_type].FontWidth;
            int font_height = _dicFontsInfo[alphabet_type].FontHeight + _verticalLineSpace;

            int max_chars_in_line = rect.Width / font_width;
            int max_lines = rect.Height / font_height;

            // A rect too small for one character or one line draws nothing.
            if (max_chars_in_line == 0 || max_lines == 0)
                return;

            List<string> lines = SplitText(text, max_chars_in_line, false);
            if (lines.Count > max_lines)
                lines = SplitText(text, max_chars_in_line, true);

            int lines_to_show = Math.Min(max_lines, lines.Count);
            int text_height = lines_to_show * font_height;

            // Centers the block vertically: for Top 0, height 30 and 2 lines, y = 1+0+15-10 = 6.
            int y = _clientTextVerticalMargin + rect.Top + rect.Height / 2 - text_height / 2;
            for (int i = 0; i < lines_to_show; i++)
            {
                var line = lines[i];
                // Centers each line on its own: 4 Normal chars in width 60 start at 30-12 = 18.
                int x = rect.Left + rect.Width / 2 - line.Length * font_width / 2;
                WriteText(line, x, y, alphabet_type, underline);
                y += font_height;
            }
        }

        /// <summary>
        /// XOR with 0xFFFFFF flips the RGB bits and keeps the top byte, so white and black swap. It
        /// throws ArgumentException where the other region methods throw Exception.
        /// </summary>
        public unsafe void Invert(Rectangle rect)
        {
            if (!_screenRect.Contains(rect))
            {
                throw new ArgumentException("Invalid arguments");
            }

            BitmapData bitmap_data = _bmp.LockBits(_screenRect, ImageLockMode.ReadWrite, _bmp.PixelFormat);
            uint* firstLine_ptr = (uint*)bitmap_data.Scan0.ToPointer();

            for (int i = rect.Top; i < rect.Bottom; i++)
            {
                uint* line_ptr = firstLine_ptr + _bmp.Width * i;
                for (int j = rect.Left; j < rect.Right; j++)
                {
                    line_ptr[j] = line_ptr[j] ^ 0xFFFFFF;
                }
            }

            _bmp.UnlockBits(bitmap_data);
        }

        public void SaveToFile(string file_name)
        {
            _bmp.Save(file_name);
        }

        private bool _isDisposed = false;
        /// <summary>
        /// A second call does nothing. Afterwards the Graphics property returns null and _bmp is
        /// null.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;

            if (_gr != null)
                _gr.Dispose();

            _bmp.Dispose();

            _gr = null;
            _bmp = null;
        }
    }

    /// <summary>
    /// A struct, so each dictionary read returns a copy of the metrics, while SourceBmp still
    /// refers to the one shared bitmap.
    /// </summary>
    struct AlphabetInfo
    {
        public AlphabetType Type;
        public int FontWidth;
        public int FontHeight;
        public int CellWidth;
        public Bitmap SourceBmp;
    }

    /// <summary>
    /// Display names for each value come from the localized resources named in the attribute.
    /// </summary>
    public enum AlphabetType
    {
        [LocalizedDisplayName("AlphabetType_Normal", typeof(Intercom.Common.Properties.PropertyResources))]
        Normal = 0,

        [LocalizedDisplayName("AlphabetType_Big", typeof(Intercom.Common.Properties.PropertyResources))]
        Big = 1,
    }
}
