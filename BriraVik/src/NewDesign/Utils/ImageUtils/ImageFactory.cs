/*
 * Turns icon identifiers into WPF bitmap images from several sources: XAML vector templates, SVG
 * and raster resources embedded in the application, images served by an injected file manager, and
 * files named by a path. A single lazily created instance loads the three embedded icon sets once
 * in its constructor, and Init must then supply a file manager before listing and remote lookups
 * work. GetBitmapIconEntity is the central path: it checks a shared cache keyed by uid and color,
 * tries each source in turn, stamps the uid and color onto the result and caches it.
 * GetAllBitmapIcon gathers every known uid and renders each one through that same path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Controls;
using Controls.VectorIcons;
using BriraVik.NewDesign.Utils.Collections;
using BriraVik.NewDesign.Utils.Converters;
using BriraVik.NewDesign.Utils.Extentions;
using BriraVik.NewDesign.Utils.ImageUtils.Converters;
using BriraVik.NewDesign.Utils.ImageUtils.Entities;
using BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers;
using BriraVik.Properties;
using Size = System.Windows.Size;

namespace BriraVik.NewDesign.Utils.ImageUtils
{
    using Resources = BriraVik.Properties.Resources;
    public class ImageFactory
    {
        #region Constants

        /// <summary>
        /// Separator passed to ImageNameConverter when it builds uids for embedded SVG and raster
        /// resources from their property names.
        /// </summary>
        private const char LOCAL_RESOURCE_UID_SEPARATOR = '_';
        /// <summary>
        /// Edge length in pixels used for rendered vector icons when the caller passes a width or
        /// height of zero or less.
        /// </summary>
        private const int ICON_SIZE = 150;
        /// <summary>
        /// At 96 DPI one device-independent unit equals one pixel, so the requested width and
        /// height become the bitmap's pixel size.
        /// </summary>
        private const int DPI = 96;

        #endregion

        #region Fields

        /// <summary>
        /// Vector templates from the XAML resource dictionary, keyed by each template's own UID;
        /// when two templates share a UID, the first one is kept.
        /// </summary>
        private readonly
            Dictionary<string, VectorIconTemplate>
            _localXamlVectorIcons;

        /// <summary>
        /// Parsed SVG documents from embedded resources, keyed by generated uid; rendering always
        /// works on a clone, so these documents stay unchanged.
        /// </summary>
        private readonly
            Dictionary<string, XmlDocument>
            _localSvgVectorIcons;

        /// <summary>
        /// Decoded raster resources; lookups hand out these stored entities directly rather than
        /// copies.
        /// </summary>
        private readonly
            Dictionary<string, BitmapIconEntity>
            _localBitmapIcons;

        private static readonly
            object _instanceLock
                = new object();

        /// <summary>
        /// volatile so that the unlocked first check in Instance sees a fully constructed object
        /// published by another thread.
        /// </summary>
        private static volatile
            ImageFactory _instance;

        /// <summary>
        /// Holds rendered icons; lookups match on UID and Color only, so an entry rendered at one
        /// size is returned for later requests of any size.
        /// </summary>
        private readonly
            CacheCollection<BitmapIconEntity>
            _bitmapIconCache
                = new CacheCollection<BitmapIconEntity>(300);

        #endregion

        #region Properties

        public IImageFileManager ImageManager { get; private set; }
        public bool Initialized { get; private set; }

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both saw null from each building one.
        /// </summary>
        public static ImageFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ImageFactory();
                        }
                    }
                }

                return _instance;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Private, so Instance is the only way to get an object; all three embedded icon sets are
        /// read here once and never reloaded.
        /// </summary>
        private ImageFactory()
        {
            _localXamlVectorIcons
                = LoadLocalXamlVectorIcons();

            _localSvgVectorIcons
                = LoadLocalSvgVectorIcons();

            _localBitmapIcons
                = LoadLocalBitmapIcons();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// A non-null manager marks the factory initialized, which GetAllBitmapIcon and remote
        /// lookups require; a null manager does not set the flag.
        /// </summary>
        public void Init(IImageFileManager image_manager)
        {
            ImageManager = image_manager;

            if (ImageManager != null)
            {
                Initialized = true;
            }
        }

        /// <summary>
        /// Filter for GetAllBitmapIcon: Images keeps uids that start with the manager's background
        /// theme name, Icon keeps the rest, and All keeps everything.
        /// </summary>
        public enum ImageItemsType
        {
            All,
            Images,
            Icon
        }

        /// <summary>
        /// Returns null before Init. Otherwise it builds a duplicate-free uid list in a fixed order
        /// (XAML icons, raster resources, SVG resources, then each remote theme's files), filters
        /// it by type and renders every uid without caching the results. Duplicates are checked
        /// with List.Contains, so the cost grows with the square of the icon count.
        /// </summary>
        public List<BitmapIconEntity> GetAllBitmapIcon(ImageItemsType type, uint color = 0, double width = 0, double height = 0)
        {
            if (!Initialized)
            {
                return null;
            }

            var uid_list = _localXamlVectorIcons.Keys.ToList();

            foreach (var uid in _localBitmapIcons.Keys)
            {
                if (!uid_list.Contains(uid))
                {
                    uid_list.Add(uid);
                }
            }

            foreach (var uid in _localSvgVectorIcons.Keys)
            {
                if (!uid_list.Contains(uid))
                {
                    uid_list.Add(uid);
                }
            }

            // The manager's theme names drive the remote part of the list; a null result skips it
            // entirely.
            var theme_names = ImageManager?.GetThemeNames();

            if (theme_names != null)
            {
                foreach (var theme in theme_names)
                {
                    // Themes named System are left out here, and the final filter on rendered
                    // icons drops them again.
                    if (theme == "System")
                    {
                        continue;
                    }

                    var image_names = ImageManager?.GetImageNames(theme);

                    // A theme with no readable image list ends the scan, so themes listed after it
                    // are not visited.
                    if (image_names == null)
                    {
                        break;
                    }

                    foreach (var image_name in image_names)
                    {
                        // Built with the Remote icon type, the same type
                        // CreateBitmapIconFromRemoteResource uses to split a uid back into theme
                        // and name.
                        var uid = ImageNameConverter.CreateUid
                        (
                            theme,
                            image_name,
                            ImageNameConverter.IconType.Remote
                        );

                        if (!uid_list.Contains(uid))
                        {
                            uid_list.Add(uid);
                        }
                    }
                }
            }

            // The split depends on uids beginning with their theme name; ImageManager is non-null
            // here because Initialized was checked at the top.
            if (type == ImageItemsType.Images)
            {
                uid_list = uid_list
                    .Where(x => x.StartsWith(ImageManager.BackgroundThemeName))
                    .ToList();
            }
            else if (type == ImageItemsType.Icon)
            {
                uid_list = uid_list
                    .Where(x => !x.StartsWith(ImageManager.BackgroundThemeName))
                    .ToList();
            }

            var list = uid_list
                .Select
                (
                    uid =>
                    {
                        // add_to_cache is false so that listing every icon does not fill the
                        // shared cache, although icons that are already cached are still reused.
                        var bitmap = GetBitmapIconEntity
                        (
                            uid, color, width, height, false
                        );

                        return bitmap;
                    }
                )
                .Where
                (
                    bitmap_icon => bitmap_icon != null &&
                                       bitmap_icon.Theme != "System"
                )
                .ToList();

            return list;
        }

        /// <summary>
        /// Wrapper that caches the entity and returns only its image, or null when no source yields
        /// one.
        /// </summary>
        public BitmapImage GetBitmapImage(string uid, uint color = 0, double width = 0, double height = 0)
        {
            var bitmap_icon = GetBitmapIconEntity(uid, color, width, height);

            return bitmap_icon?.Image;
        }

        /// <summary>
        /// Resolution order is cache, XAML template, raster resource, SVG resource, remote manager,
        /// then file path. Sizes are truncated to int and only matter for sources rendered on a
        /// cache miss. For example, a uid found in the SVG dictionary with width 0 renders at 150
        /// by 150 and is cached under that uid and color.
        /// </summary>
        public BitmapIconEntity GetBitmapIconEntity(string uid, uint color = 0, double width = 0, double height = 0, bool add_to_cache = true)
        {
            if (uid == null)
            {
                return null;
            }

            // Linear search; a match on uid and color returns at once, even when width and height
            // differ from the cached render.
            var bitmap_icon = _bitmapIconCache
                .FirstOrDefault(x => x.UID == uid && x.Color == color);

            if (bitmap_icon != null)
            {
                return bitmap_icon;
            }

            if (_localXamlVectorIcons.ContainsKey(uid))
            {
                bitmap_icon = CreateBitmapIconFromLocalXaml(uid, color, (int)width, (int)height);
            }
            else if (_localBitmapIcons.ContainsKey(uid))
            {
                // Returns the stored entity itself, so the UID and Color assignments below write
                // into the dictionary entry.
                bitmap_icon = _localBitmapIcons[uid];
            }
            else if (_localSvgVectorIcons.ContainsKey(uid))
            {
                bitmap_icon = CreateBitmapIconFromLocalSvg(uid, color, (int)width, (int)height);
            }
            else
            {
                // Any uid not found locally, including a path, goes to the remote manager first;
                // that method returns null when it cannot split the uid or find the image.
                bitmap_icon = CreateBitmapIconFromRemoteResource(uid, color, (int)width, (int)height);
            }

            // Path uids are tried last, only after every other source has failed.
            if (bitmap_icon == null && IsPathImageUid(uid))
            {
                bitmap_icon = CreateBitmapIconFromPath(uid);
            }

            if (bitmap_icon == null)
            {
                return null;
            }

            // Stamps the requested uid and color so the cache lookup above can match this entity
            // next time.
            bitmap_icon.UID = uid;
            bitmap_icon.Color = color;

            if (add_to_cache)
            {
                _bitmapIconCache.Add(bitmap_icon);
            }

            return bitmap_icon;
        }

        public void ClearCache()
        {
            _bitmapIconCache.Clear();
        }

        /// <summary>
        /// True when any of the three embedded icon dictionaries holds the uid; the remote manager
        /// is not consulted.
        /// </summary>
        public bool IsLocalImageUid(string uid)
        {
            return _localXamlVectorIcons.ContainsKey(uid)
                   || _localSvgVectorIcons.ContainsKey(uid)
                   || _localBitmapIcons.ContainsKey(uid);
        }

        /// <summary>
        /// Recognises two prefixes: a drive letter, a colon and a slash or backslash, as in C:\x,
        /// and two leading slashes or backslashes. Uids shorter than three characters return false
        /// before any indexing, so "ab" is never a path.
        /// </summary>
        public bool IsPathImageUid(string uid)
        {
            if (uid.Length < 3)
            {
                return false;
            }

            var windows_path = char.IsLetter(uid[0])
                               && uid[1] == ':'
                               && (uid[2] == '/' || uid[2] == '\\');

            var linux_path = uid[0] == '/' && uid[1] == '/'
                             || uid[0] == '\\' && uid[1] == '\\';

            return windows_path || linux_path;
        }

        /// <summary>
        /// A uid that is neither local nor a path counts as remote only if it contains a '|'
        /// character.
        /// </summary>
        public bool IsRemoteImageUid(string uid)
        {
            return !IsLocalImageUid(uid)
                   && !IsPathImageUid(uid)
                   && uid.Contains('|');
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads the XAML resource dictionary and keeps only VectorIconTemplate entries; other
        /// resource types in it are ignored.
        /// </summary>
        private static Dictionary<string, VectorIconTemplate> LoadLocalXamlVectorIcons()
        {
            var template_library = new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/BriraVik;component/NewDesign/Utils/ImageUtils/IconsDictionary.xaml",
                    UriKind.RelativeOrAbsolute)
            };

            var icons = new Dictionary<string, VectorIconTemplate>();

            foreach (var item in template_library.Values)
            {
                var template = item as VectorIconTemplate;

                if (template != null && !icons.ContainsKey(template.UID))
                {
                    icons.Add(template.UID, template);
                }
            }

            return icons;
        }

        /// <summary>
        /// Reflects over the public static properties of the generated Resources class and picks
        /// those named icon_..._svg in any letter case. The part between prefix and suffix becomes
        /// the name (icon_2_theme_name_svg gives 2_theme_name), the byte payload is parsed as XML,
        /// and ImageNameConverter turns the name into the stored uid. Properties whose payload is
        /// not a byte array, does not parse, or yields no uid are skipped.
        /// </summary>
        private static Dictionary<string, XmlDocument> LoadLocalSvgVectorIcons()
        {
            var icons = new Dictionary<string, XmlDocument>();
            var properties = typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.Public);

            foreach (var property in properties)
            {
                if (property.Name.ToUpper().StartsWith("ICON_") && property.Name.ToUpper().EndsWith("_SVG"))
                {
                    // Drops the trailing four characters (_svg) and then the leading five (icon_).
                    var name = property.Name.Substring(0, property.Name.Length - 4).Substring(5);
                    var data = property.GetValue(null, null) as byte[];

                    // icon name patterns:
                    // icon_1_theme_name_1.svg
                    // icon_1_theme_name_2.svg
                    // icon_1_theme_name_3.svg
                    // icon_2_theme_name.svg

                    if (!icons.ContainsKey(name) && data != null)
                    {
                        var icon = data.ToXmlDocument();

                        if (icon != null)
                        {
                            var uid = ImageNameConverter.GenerateNewUid
                            (
                                name,
                                LOCAL_RESOURCE_UID_SEPARATOR,
                                ImageNameConverter.IconType.Local
                            );

                            if (uid != null)
                            {
                                icons.Add(uid, icon);
                            }
                        }
                    }
                }
            }

            return icons;
        }

        /// <summary>
        /// Runs the same reflection scan for icon_ properties whose names end in _jpeg, _jpg or
        /// _png and whose value is a System.Drawing Bitmap. Unlike the SVG loader, the name keeps
        /// its suffix: icon_2_theme_name_jpg gives 2_theme_name_jpg. Each bitmap is converted once
        /// to a BitmapImage here, and UpdateIconEntityUid sets the entity's uid; if that update
        /// fails or the uid is already taken, the icon is skipped.
        /// </summary>
        private Dictionary<string, BitmapIconEntity> LoadLocalBitmapIcons()
        {
            var icons = new Dictionary<string, BitmapIconEntity>();
            var properties = typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.Public);

            foreach (var property in properties)
            {
                if (!property.Name.ToLower().StartsWith("icon_"))
                {
                    continue;
                }

                string name = null;
                System.Drawing.Bitmap bitmap = null;
                System.Drawing.Imaging.ImageFormat format = null;

                // _jpeg and _jpg both encode as JPEG; any other suffix, including _svg, leaves
                // name null, so the property is skipped below.
                if (property.Name.ToLower().EndsWith("_jpeg"))
                {
                    name = property.Name.Substring(5);
                    bitmap = property.GetValue(null, null) as Bitmap;
                    format = System.Drawing.Imaging.ImageFormat.Jpeg;
                }
                else if (property.Name.ToLower().EndsWith("_jpg"))
                {
                    name = property.Name.Substring(5);
                    bitmap = property.GetValue(null, null) as Bitmap;
                    format = System.Drawing.Imaging.ImageFormat.Jpeg;
                }
                else if (property.Name.ToLower().EndsWith("_png"))
                {
                    name = property.Name.Substring(5);
                    bitmap = property.GetValue(null, null) as Bitmap;
                    format = System.Drawing.Imaging.ImageFormat.Png;
                }

                // icon name patterns:
                // icon_1_theme_name_1.png
                // icon_1_theme_name_2.png
                // icon_1_theme_name_3.png
                // icon_2_theme_name.jpg

                if (name != null && bitmap != null)
                {
                    var bitmap_icon = new BitmapIconEntity
                    {
                        Image = bitmap.ToBitmapImage(format)
                    };

                    var update_success = ImageNameConverter.UpdateIconEntityUid
                    (
                        bitmap_icon,
                        name,
                        LOCAL_RESOURCE_UID_SEPARATOR,
                        ImageNameConverter.IconType.Local
                    );

                    if (update_success && !icons.ContainsKey(bitmap_icon.UID))
                    {
                        icons.Add(bitmap_icon.UID, bitmap_icon);
                    }
                }
            }

            return icons;
        }

        /// <summary>
        /// Renders a XAML template off-screen into a bitmap tinted by color. A requested size of
        /// zero or less falls back to 150, and a width or height set on the template's root element
        /// overrides the request.
        /// </summary>
        private BitmapIconEntity CreateBitmapIconFromLocalXaml(string uid, uint color, int width, int height)
        {
            var template = _localXamlVectorIcons[uid];

            if (template == null)
            {
                return null;
            }

            var title = template.Title;
            var theme = template.Theme;
            var icon_width = width <= 0 ? ICON_SIZE : width;
            var icon_height = height <= 0 ? ICON_SIZE : height;

            // ButtonTextForeground tells UintToBrushConverter how to interpret color; the
            // resulting brush is handed to the view as its DataContext below.
            var icon_color = UintToBrushConverter.CreateSolidColorBrush
            (
                color,
                UintToBrushConverter.ElementType.ButtonTextForeground
            );

            // The content is loaded here only to read the size it declares.
            var icon_content = template.LoadContent() as FrameworkElement;

            if (icon_content != null)
            {
                // An unset Width on a FrameworkElement is NaN, and NaN fails this comparison, so
                // only an explicit nonzero size overrides the request. Example: a request of 0
                // gives 150, but a root element declaring Width 24 makes the bitmap 24 wide.
                if (Math.Abs(icon_content.Width) > 0.00001)
                {
                    icon_width = (int)icon_content.Width;
                }

                if (Math.Abs(icon_content.Height) > 0.00001)
                {
                    icon_height = (int)icon_content.Height;
                }
            }

            var view = new VectorIcon
            {
                Template = template,
                DataContext = icon_color,
                Width = icon_width,
                Height = icon_height
            };

            // Premultiplied BGRA with alpha keeps the transparent areas of the icon transparent in
            // the rendered bitmap.
            var pixel_format = PixelFormats.Pbgra32;

            var render_bitmap = new RenderTargetBitmap
            (
                (int)view.Width,
                (int)view.Height,
                DPI,
                DPI,
                pixel_format
            );

            // The view is not part of a visual tree, so it must be measured and arranged by hand
            // before Render; otherwise it would draw without any layout.
            view.Measure(new Size(view.Width, view.Height));
            view.Arrange(new Rect(new Size(view.Width, view.Height)));
            render_bitmap.Render(view);

            var image = render_bitmap.ToBitmapImage();

            var new_bitmap_icon = new BitmapIconEntity
            {
                UID = uid,
                Name = title,
                Theme = theme,
                Color = color,
                Image = image
            };

            return new_bitmap_icon;
        }

        /// <summary>
        /// Splits the uid into theme and name using the Local icon type and returns null if either
        /// is missing. It then renders the stored SVG through CreateBitmapFromSvgTemplate with
        /// every color brushed.
        /// </summary>
        private BitmapIconEntity CreateBitmapIconFromLocalSvg(string uid, uint color, int width, int height)
        {
            if (uid == null)
            {
                return null;
            }

            var theme = ImageNameConverter.GetThemeFromUid(uid, ImageNameConverter.IconType.Local);
            var name = ImageNameConverter.GetNameFromUid(uid, ImageNameConverter.IconType.Local);

            if (theme == null || name == null)
            {
                return null;
            }

            if (!_localSvgVectorIcons.ContainsKey(uid))
            {
                return null;
            }

            var template = _localSvgVectorIcons[uid];
            
            var image = CreateBitmapFromSvgTemplate
            (
                template, color, width,
                height, true
            );

            var bitmap_icon = new BitmapIconEntity
            {
                UID = uid,
                Theme = theme,
                Name = name,
                Color = color,
                Image = image
            };

            return bitmap_icon;
        }

        /// <summary>
        /// Returns null before Init or when the uid does not split into theme and name. The manager
        /// supplies bytes and a format: SVG is parsed and tinted at the requested size, while JPEG
        /// and PNG are decoded as they are, ignoring color, width and height. Color is left for
        /// GetBitmapIconEntity to set.
        /// </summary>
        private BitmapIconEntity CreateBitmapIconFromRemoteResource(string uid, uint color, int width, int height)
        {
            if (!Initialized)
            {
                return null;
            }

            BitmapIconEntity bitmap_icon = null;
            var theme = ImageNameConverter.GetThemeFromUid(uid, ImageNameConverter.IconType.Remote);
            var name = ImageNameConverter.GetNameFromUid(uid, ImageNameConverter.IconType.Remote);

            if (theme == null || name == null)
            {
                return null;
            }

            byte[] data;
            ImageFormat format;

            // A false return or a None format means nothing usable came back.
            if (!ImageManager.GetImage(theme, name, out data, out format)
                || format == ImageFormat.None)
            {
                return null;
            }

            if (format == ImageFormat.Svg)
            {
                var document = data.ToXmlDocument();

                if (document == null)
                {
                    return null;
                }

                var image = CreateBitmapFromSvgTemplate
                (
                    document, color, width,
                    height, true
                );

                bitmap_icon = new BitmapIconEntity
                {
                    UID = uid,
                    Theme = theme,
                    Name = name,
                    Image = image,
                    IsRemoteIcon = true
                };
            }
            else if (format == ImageFormat.Jpeg)
            {
                var image = data.ToBitmap().ToBitmapImage(System.Drawing.Imaging.ImageFormat.Jpeg);

                bitmap_icon = new BitmapIconEntity
                {
                    UID = uid,
                    Theme = theme,
                    Name = name,
                    Image = image,
                    IsRemoteIcon = true
                };
            }
            else if (format == ImageFormat.Png)
            {
                var image = data.ToBitmap().ToBitmapImage(System.Drawing.Imaging.ImageFormat.Png);

                bitmap_icon = new BitmapIconEntity
                {
                    UID = uid,
                    Theme = theme,
                    Name = name,
                    Image = image,
                    IsRemoteIcon = true
                };
            }

            return bitmap_icon;
        }

        /// <summary>
        /// Loads a file named directly by the uid through the manager's LoadExternalImage. SVG
        /// files yield null because ToSystemImageFormat has no mapping for them. The result is
        /// filed under the background theme with an empty name.
        /// </summary>
        private BitmapIconEntity CreateBitmapIconFromPath(string uid)
        {
            byte[] data;
            ImageFormat format;

            // Instance is this same object, since the constructor is private and only Instance
            // creates one.
            if (Instance.ImageManager == null
                || !Instance.ImageManager.LoadExternalImage(uid, out data, out format))
            {
                return null;
            }

            var sys_format = format.ToSystemImageFormat();

            if (sys_format == null)
            {
                return null;
            }
            
            var image = data.ToBitmap().ToBitmapImage(sys_format);

            var bitmap_icon = new BitmapIconEntity
            {
                UID = uid,
                Theme = ImageManager.BackgroundThemeName,
                Name = string.Empty,
                IsRemoteIcon = true,
                Image = image
            };

            return bitmap_icon;
        }

        /// <summary>
        /// Public so callers can render their own SVG documents. It works on a deep clone, so
        /// changes made during conversion never reach the stored document, and it converts the WPF
        /// brush color to a System.Drawing color channel by channel. With brush_all_colors false,
        /// the converter also receives black alongside the brush color.
        /// </summary>
        public BitmapImage CreateBitmapFromSvgTemplate(XmlDocument template, uint color, int width = 0, int height = 0, bool brush_all_colors = true)
        {
            if (template == null)
            {
                return null;
            }

            var clone_template = (XmlDocument) template.Clone();
            var icon_width = width <= 0 ? ICON_SIZE : width;
            var icon_height = height <= 0 ? ICON_SIZE : height;

            var icon_color = UintToBrushConverter.CreateSolidColorBrush
            (
                color,
                UintToBrushConverter.ElementType.ButtonTextForeground
            );

            var brush_color = System.Drawing.Color.FromArgb
            (
                icon_color.Color.A,
                icon_color.Color.R,
                icon_color.Color.G,
                icon_color.Color.B
            );

            var image = brush_all_colors
                ? SvgConverter.ToBitmapImage(clone_template, icon_width, icon_height, brush_color)
                : SvgConverter.ToBitmapImage(clone_template, icon_width, icon_height, System.Drawing.Color.Black, brush_color);

            return image;
        }

        #endregion
    }
}
