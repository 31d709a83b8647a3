/*
 * Resolves an image path string into an ImageSource and keeps each result in a static dictionary
 * keyed by the exact string, so repeated bindings reuse one image. Text starting with "../" or a
 * rooted path is loaded from disk as a bitmap, and anything else goes through the standard
 * ImageSourceConverter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace BriraVik.Converters
{
    internal class CustomImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Shared by every instance and never cleared, so an image changed on disk under the same
        /// path keeps its cached version.
        /// </summary>
        private static Dictionary<string, ImageSource> _dicImages
                                  = new Dictionary<string, ImageSource>();
        public static readonly CustomImageSourceConverter Instance
                                    = new CustomImageSourceConverter();
        private static readonly ImageSourceConverter _standartConverter
                                   = new ImageSourceConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var text = (string)value;
                if (!string.IsNullOrEmpty(text))
                {
                    if (_dicImages.ContainsKey(text))
                    {
                        return _dicImages[text];
                    }
                    ImageSource imgSrc = null;
                    if (text.StartsWith("../") || Path.IsPathRooted(text))
                    {
                        // A missing file returns null without caching, so a later call checks the
                        // disk again.
                        if (!File.Exists(text))
                            return null;

                        var uri = new Uri(text, UriKind.RelativeOrAbsolute);
                        imgSrc = new BitmapImage(uri);
                        _dicImages[text] = imgSrc;
                        return imgSrc;
                    }
                    // Whatever this yields is cached under the text, including null when the
                    // result is not an ImageSource.
                    imgSrc = _standartConverter.ConvertFromString(text) as ImageSource;
                    _dicImages[text] = imgSrc;
                    return imgSrc;
                }
            }
            catch (Exception)
            {
            }
            // Null, empty or non-string values and any exception during loading all end here with
            // null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
