/*
 * Maps a block type to a small icon for WPF bindings: the constructor loads one BitmapImage per
 * known block type from the assembly's Resources folder into a dictionary, and Convert looks the
 * value up there, falling back to the music-block icon for values that are not a defined block
 * type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

using TORBEVIA.Schedule.Types;
using System.Windows.Media.Imaging;

namespace PlayerUI.NodeView.Converters
{
    class BlockTypes2ImageConverter : IValueConverter
    {
        /// <summary>
        /// Filled once in the constructor and only read afterwards; it holds entries only for the
        /// three types that are given a file name below.
        /// </summary>
        Dictionary<BlockTypes, BitmapImage> _blockDict = new Dictionary<BlockTypes, BitmapImage>();
        public BlockTypes2ImageConverter()
        {
            // 1. Load bitmaps into dictionary
            foreach (var itemName in Enum.GetValues(typeof(BlockTypes)))
            {
                string url = null;
                switch ((BlockTypes)itemName)
                {
                    case BlockTypes.CommercialBlock: url = "Commercials_24.png"; break;
                    case BlockTypes.NewsBlock: url = "News_24.png"; break;
                    case BlockTypes.MusicBlock: url = "Music_24.png"; break;
                }
                if (!String.IsNullOrEmpty(url))
                {
                    BitmapImage image = new BitmapImage();
                    // BeginInit and EndInit bracket the UriSource assignment, as BitmapImage
                    // requires before it loads from a source.
                    image.BeginInit();
                    image.UriSource = new Uri("pack://application:,,,/PlayerUI.NodeView;component/Resources/" + url);
                    image.EndInit();
                    _blockDict.Add((BlockTypes)itemName, image);
                }
            }
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var defaultImage = _blockDict[BlockTypes.MusicBlock];

            if (!(value is BlockTypes))
                return defaultImage;
            
            if (!Enum.IsDefined(typeof(BlockTypes), value))
                return defaultImage;

            // On a miss TryGetValue sets defaultImage to null, so a defined type without an icon
            // returns null rather than the music icon.
            _blockDict.TryGetValue((BlockTypes)value, out defaultImage);
            return defaultImage;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
