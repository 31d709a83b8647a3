/*
 * Holds one shared, application-wide palette of WPF colour dependency properties, each with a
 * built-in default, and installs theme resource dictionaries into the running application.
 * GetThemesInfo scans a folder next to the executable for DLLs that carry ThemeNameAttribute and
 * wraps each one in a ThemeInfo. ChangeTheme takes one of those ThemeInfo objects and loads its
 * MainDictionary.baml. It copies entries from that dictionary's first merged dictionary onto the
 * colour properties whose registered names match, adds DefaultThemeDictionary as a fallback, and
 * replaces the application's first merged dictionary with the result. The name-to-property map
 * used for the matching is built once, by reflection over the public DependencyProperty fields.
 * ThemeChangedEvent is raised once the swap is complete, while LoadResourceDictionary appends
 * extra dictionaries without touching the colours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Controls.Attributes;
using Controls.Helpers;
using Controls.Themes;

namespace Controls
{
    /// <summary>
    /// Менеджер тем, осуществляет подключение и замену ресурсов контролов
    /// </summary>
    public class ThemeManager : DependencyObject
    {
        /// <summary>
        /// Folder name resolved against the application base directory when the theme list is
        /// built.
        /// </summary>
        public static           string         ThemesPath              = "Themes";

        /// <summary>
        /// Static field initializers run in textual order, so this converter must stay declared
        /// above every colour registration that calls ConvertFrom. If it were moved below them, it
        /// would still be null when they run, and the type would fail to initialize.
        /// </summary>
        private static readonly ColorConverter _colorConverter         = new ColorConverter();
        /// <summary>
        /// The single application-wide instance. The constructor is protected so that other code
        /// reaches it through Default.
        /// </summary>
        private static readonly ThemeManager   _default                = new ThemeManager();
        
        /// <summary>
        /// Public keys whose values are the same text as their names. Nothing in this class reads
        /// them.
        /// </summary>
        public const string                    NjmIconsKey             = "NjmIconsKey";
        public const string                    StandartIconsKey        = "StandartIconsKey";

        #region Events

        /// <summary>
        /// Происходит после того как тема поменялась
        /// </summary>
        public event EventHandler<ThemeChangedEventArgs> ThemeChangedEvent;

        #endregion Events

        /// <summary>
        /// The constructor does no work, so the instance's colours come only from each
        /// registration's default until a theme or a caller sets them.
        /// </summary>
        protected ThemeManager()
        {
        }

        #region Properties

        /// <summary>
        /// Возвращает дефолтный менеджер тем (один на всё приложение)
        /// </summary>
        public static ThemeManager Default
        {
            // Always returns the instance created during static initialization, so every caller
            // shares the same colour values and the same ThemeChangedEvent subscribers.
            get { return _default; }
        }

        #region Colors

        /// <summary>
        /// Each colour below is a dependency property whose name is also the key a theme's settings
        /// dictionary uses to override it. The value passed to ConvertFrom is the colour used until
        /// a theme sets another.
        /// </summary>
        public static readonly DependencyProperty ApplicationBackgroundColorProperty =
            DependencyProperty.Register("ApplicationBackgroundColor", typeof (Color), typeof (ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#4E4B4A")));
        /// <summary>
        /// ChangeTheme writes colours through SetValue with the DependencyProperty itself and never
        /// goes through this wrapper. Logic added to any of these setters would therefore not run
        /// when a theme is applied, and neither would it run for bindings.
        /// </summary>
        public Color ApplicationBackgroundColor
        {
            // The cast is an unbox. It cannot fail, because the registration fixes the type to
            // Color and SetValue rejects values of any other type.
            get { return (Color) GetValue(ApplicationBackgroundColorProperty); }
            set { SetValue(ApplicationBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Every default string is parsed once, during type initialization. A malformed string in
        /// any registration makes ConvertFrom throw, and then the whole ThemeManager type, Default
        /// included, becomes unusable.
        /// </summary>
        public static readonly DependencyProperty ModuleBackgroundColorProperty =
            DependencyProperty.Register("ModuleBackgroundColor", typeof (Color), typeof (ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#444241")));
        public Color ModuleBackgroundColor
        {
            get { return (Color) GetValue(ModuleBackgroundColorProperty); }
            set { SetValue(ModuleBackgroundColorProperty, value); }
        }

        public static readonly DependencyProperty ContentBackgroundColorProperty =
           DependencyProperty.Register("ContentBackgroundColor", typeof(Color), typeof(ThemeManager),
               new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#393939")));
        public Color ContentBackgroundColor
        {
            get { return (Color)GetValue(ContentBackgroundColorProperty); }
            set { SetValue(ContentBackgroundColorProperty, value); }
        }
        
        /// <summary>
        /// The registered name, here "SelectionColor", is the exact key ChangeTheme looks up in a
        /// theme's settings dictionary, and lookup is case-sensitive.
        /// </summary>
        public static readonly DependencyProperty SelectionColorProperty =
            DependencyProperty.Register("SelectionColor",            typeof (Color), typeof (ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FFA848")));
        public Color SelectionColor
        {
            get { return (Color) GetValue(SelectionColorProperty);}
            set { SetValue(SelectionColorProperty, value);}
        }

        public static readonly DependencyProperty PrimaryShaderColorProperty =
            DependencyProperty.Register("PrimaryShaderColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FFFFFF")));
        public Color PrimaryShaderColor
        {
            get { return (Color)GetValue(PrimaryShaderColorProperty); }
            set { SetValue(PrimaryShaderColorProperty, value); }
        }

        public static readonly DependencyProperty SecondaryShaderColorProperty =
            DependencyProperty.Register("SecondaryShaderColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#000000")));
        public Color SecondaryShaderColor
        {
            get { return (Color)GetValue(SecondaryShaderColorProperty); }
            set { SetValue(SecondaryShaderColorProperty, value); }
        }

        public static readonly DependencyProperty WindowBorderColorProperty =
            DependencyProperty.Register("WindowBorderColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#2A2A2A")));
        public Color WindowBorderColor
        {
            get { return (Color)GetValue(WindowBorderColorProperty); }
            set { SetValue(WindowBorderColorProperty, value); }
        }

        public static readonly DependencyProperty ToolTipBodyColorProperty =
            DependencyProperty.Register("ToolTipBodyColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#E9ECED")));
        public Color ToolTipBodyColor
        {
            get { return (Color) GetValue(ToolTipBodyColorProperty);}
            set { SetValue(ToolTipBodyColorProperty, value);}
         }

        /// <summary>
        /// The Item colours are independent properties. A theme that sets one of them leaves the
        /// others at whatever value they already hold.
        /// </summary>
        public static readonly DependencyProperty ItemMusicColorProperty =
            DependencyProperty.Register("ItemMusicColor", typeof (Color), typeof (ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#53D399")));
        public Color ItemMusicColor
        {
            get { return (Color) GetValue(ItemMusicColorProperty); }
            set { SetValue(ItemMusicColorProperty, value); }
        }

        public static readonly DependencyProperty ItemNewsColorProperty =
            DependencyProperty.Register("ItemNewsColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#00E7FF")));
        public Color ItemNewsColor
        {
            get { return (Color)GetValue(ItemNewsColorProperty); }
            set { SetValue(ItemNewsColorProperty, value); }
        }

        public static readonly DependencyProperty ItemCommercialsColorProperty =
                DependencyProperty.Register("ItemCommercialsColor", typeof(Color), typeof(ThemeManager),
                    new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FF8852")));
        public Color ItemCommercialsColor
        {
            get { return (Color)GetValue(ItemCommercialsColorProperty); }
            set { SetValue(ItemCommercialsColorProperty, value); }
        }

        public static readonly DependencyProperty ItemBroadcastColorProperty =
            DependencyProperty.Register("ItemBroadcastColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FFC352")));
        public Color ItemBroadcastColor
        {
            get { return (Color)GetValue(ItemBroadcastColorProperty); }
            set { SetValue(ItemBroadcastColorProperty, value); }
        }

        public static readonly DependencyProperty VUGreenZoneColorProperty =
            DependencyProperty.Register("VUGreenZoneColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#33BD84")));
        public Color VUGreenZoneColor
        {
            get { return (Color)GetValue(VUGreenZoneColorProperty); }
            set { SetValue(VUGreenZoneColorProperty, value); }
        }

        public static readonly DependencyProperty VUYellowZoneColorProperty =
            DependencyProperty.Register("VUYellowZoneColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FFE000")));
        public Color VUYellowZoneColor
        {
            get { return (Color)GetValue(VUYellowZoneColorProperty); }
            set { SetValue(VUYellowZoneColorProperty, value); }
        }

        public static readonly DependencyProperty VUClipColorProperty =
            DependencyProperty.Register("VUClipColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FF4F4F")));
        public Color VUClipColor
        {
            get { return (Color)GetValue(VUClipColorProperty); }
            set { SetValue(VUClipColorProperty, value); }
        }

        /// <summary>
        /// VUPeakColor and NextItemColor start from the same default string but are separate
        /// values. A theme can change one without the other.
        /// </summary>
        public static readonly DependencyProperty VUPeakColorProperty =
            DependencyProperty.Register("VUPeakColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FFFF00")));
        public Color VUPeakColor
        {
            get { return (Color)GetValue(VUPeakColorProperty); }
            set { SetValue(VUPeakColorProperty, value); }
        }


        public static readonly DependencyProperty IntroOutroColorProperty =
            DependencyProperty.Register("IntroOutroColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#0090FF")));
        public Color IntroOutroColor
        {
            get { return (Color)GetValue(IntroOutroColorProperty); }
            set { SetValue(IntroOutroColorProperty, value); }
        }

        public static readonly DependencyProperty IntroOutroTextColorProperty =
            DependencyProperty.Register("IntroOutroTextColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#66BCFF")));
        public Color IntroOutroTextColor
        {
            get { return (Color)GetValue(IntroOutroTextColorProperty); }
            set { SetValue(IntroOutroTextColorProperty, value); }
        }

        public static readonly DependencyProperty CrossfadeColorProperty =
            DependencyProperty.Register("CrossfadeColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#00FFFF")));
        public Color CrossfadeColor
        {
            get { return (Color)GetValue(CrossfadeColorProperty); }
            set { SetValue(CrossfadeColorProperty, value); }
        }

        public static readonly DependencyProperty AutoCrossfadeColorProperty =
            DependencyProperty.Register("AutoCrossfadeColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#5C5CFF")));
        public Color AutoCrossfadeColor
        {
            get { return (Color)GetValue(AutoCrossfadeColorProperty); }
            set { SetValue(AutoCrossfadeColorProperty, value); }
        }

        /// <summary>
        /// PlayingItemColor shares its default with NotificationGoodColor, and setting either one
        /// leaves the other unchanged.
        /// </summary>
        public static readonly DependencyProperty PlayingItemColorProperty =
            DependencyProperty.Register("PlayingItemColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#00FF00")));
        public Color PlayingItemColor
        {
            get { return (Color)GetValue(PlayingItemColorProperty); }
            set { SetValue(PlayingItemColorProperty, value); }
        }

        public static readonly DependencyProperty NextItemColorProperty =
            DependencyProperty.Register("NextItemColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FFFF00")));
        public Color NextItemColor
        {
            get { return (Color)GetValue(NextItemColorProperty); }
            set { SetValue(NextItemColorProperty, value); }
        }

        public static readonly DependencyProperty PFLColorProperty =
            DependencyProperty.Register("PFLColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FF3333")));
        public Color PFLColor
        {
            get { return (Color)GetValue(PFLColorProperty); }
            set { SetValue(PFLColorProperty, value); }
        }

        public static readonly DependencyProperty FirstStopColorProperty =
            DependencyProperty.Register("FirstStopColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FF334F")));
        public Color FirstStopColor
        {
            get { return (Color)GetValue(FirstStopColorProperty); }
            set { SetValue(FirstStopColorProperty, value); }
        }

        public static readonly DependencyProperty SecondStopColorProperty =
            DependencyProperty.Register("SecondStopColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#B34252")));
        public Color SecondStopColor
        {
            get { return (Color)GetValue(SecondStopColorProperty); }
            set { SetValue(SecondStopColorProperty, value); }
        }

        public static readonly DependencyProperty PlayerPlaylistDividerColorProperty =
            DependencyProperty.Register("PlayerPlaylistDividerColor", typeof (Color), typeof (ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#292929")));
        public Color PlayerPlaylistDividerColor
        {
            get { return (Color) GetValue(PlayerPlaylistDividerColorProperty);}
            set { SetValue(PlayerPlaylistDividerColorProperty, value);}
        }

        /// <summary>
        /// The bracketed trailing notes only repeat the default text. Only the string passed to
        /// ConvertFrom decides the value.
        /// </summary>
        public static readonly DependencyProperty NotificationGoodColorProperty =
            DependencyProperty.Register("NotificationGoodColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#00FF00")));//[#00FF00]
        public Color NotificationGoodColor
        {
            get { return (Color)GetValue(NotificationGoodColorProperty); }
            set { SetValue(NotificationGoodColorProperty, value); }
        }

        public static readonly DependencyProperty NotificationWarningColorProperty =
            DependencyProperty.Register("NotificationWarningColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#EE586D")));//[#EE586D]
        public Color NotificationWarningColor
        {
            get { return (Color)GetValue(NotificationWarningColorProperty); }
            set { SetValue(NotificationWarningColorProperty, value); }
        }

        /// <summary>
        /// The property name, spelling included, is the settings key. A theme must use
        /// "DisrepancyEmptynessColor" exactly as written for this colour to change.
        /// </summary>
        public static readonly DependencyProperty DisrepancyEmptynessColorProperty =
            DependencyProperty.Register("DisrepancyEmptynessColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FF6666")));//[#FF6666]
        public Color DisrepancyEmptynessColor
        {
            get { return (Color)GetValue(DisrepancyEmptynessColorProperty); }
            set { SetValue(DisrepancyEmptynessColorProperty, value); }
        }

        public static readonly DependencyProperty DisrepancyOverColorProperty =
            DependencyProperty.Register("DisrepancyOverColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#FFE424")));//[#FFE424]
        public Color DisrepancyOverColor
        {
            get { return (Color)GetValue(DisrepancyOverColorProperty); }
            set { SetValue(DisrepancyOverColorProperty, value); }
        }

        #region Signalogram

        /// <summary>
        /// The Signalogram colours below follow the same pattern: a registered name that doubles as
        /// the settings key, and a parsed default.
        /// </summary>
        public static readonly DependencyProperty ZeroLineColorProperty =
            DependencyProperty.Register("ZeroLineColor", typeof (Color), typeof (ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#303030")));
        public Color ZeroLineColor
        {
            get { return (Color) GetValue(ZeroLineColorProperty); }
            set { SetValue(ZeroLineColorProperty, value); }
        }

        /// <summary>
        /// Renaming any colour property changes which theme settings key it matches, so themes
        /// using the old key silently stop applying.
        /// </summary>
        public static readonly DependencyProperty SignalogramFillColorProperty =

           DependencyProperty.Register("SignalogramFillColor", typeof(Color), typeof(ThemeManager),
               new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#797979")));
        /// <summary>
        /// Its default differs from SignalogramStrokeColor, so a theme that sets only one of the
        /// pair still leaves the two visually distinct.
        /// </summary>
        public Color SignalogramFillColor
        {
            get { return (Color)GetValue(SignalogramFillColorProperty); }
            set { SetValue(SignalogramFillColorProperty, value); }
        }

        public static readonly DependencyProperty SignalogramStrokeColorProperty =
            DependencyProperty.Register("SignalogramStrokeColor", typeof(Color), typeof(ThemeManager),
                new FrameworkPropertyMetadata(_colorConverter.ConvertFrom("#989898")));
        public Color SignalogramStrokeColor
        {
            get { return (Color)GetValue(SignalogramStrokeColorProperty); }
            set { SetValue(SignalogramStrokeColorProperty, value); }
        }

        #endregion

        #endregion Colors

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Метод подключения ResourceDictionary с библиотеками контролов темы
        /// </summary>
        /// <param name="rd"></param>
        public void LoadResourceDictionary(ResourceDictionary rd)
        {
            // This only constructs the exception and does not throw it, so a null dictionary goes
            // on to be added.
            if (rd == null)
            {
                new ArgumentNullException();
            }
            // Without a running Application, for example when the type is used outside a WPF app,
            // the call does nothing and returns normally.
            if (Application.Current != null)
            {
                // The dictionary is appended after any theme at slot 0, and WPF resolves later
                // merged dictionaries first, so its keys override the theme's. ChangeTheme later
                // removes only slot 0, so dictionaries added here survive theme changes. If this
                // runs before any theme is installed, though, the dictionary may end up at slot 0,
                // and the next ChangeTheme will remove it.
                Application.Current.Resources.MergedDictionaries.Add(rd);
            }
        }

        /// <summary>
        /// Метод смены тем
        /// </summary>
        /// <param name="info"></param>
        public void ChangeTheme(ThemeInfo info)
        {
            // The stopwatch result is never read.
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            // Both checks happen before any state is touched, so a rejected call leaves colours
            // and resources exactly as they were.
            if (info == null || info.ThemeAssembly == null)
            {
                throw new ArgumentNullException("ThemeInfo or theme assembly can't be null");
            }

            // The name-to-property map is built once, on the first theme change, and reused after
            // that.
            if (_dicDependencyProps == null)
            {
                // Building the map here means the reflection cost is paid on the first theme
                // change only. Later calls reuse the same dictionary.
                PrepareDependencyPropertiesDict();
            }

            // Each theme library must contain this main dictionary. Without it the theme change
            // fails before any colour or resource is touched.
            ResourceDictionary themeAssemblyRd = ResourcesHelper.LoadThemeResourceDictionary(info.ThemeAssembly, "MainDictionary.baml");
            
            // By the time this throws, only the map may have been built. No colour or application
            // resource has changed yet.
            if (themeAssemblyRd == null)
            {
                throw new NullReferenceException("Не удалось загрузить главный словарь темы с ресурсами");
            }

            // By convention the first merged dictionary of the main dictionary holds the colour
            // settings.
            ResourceDictionary themeSettingsRd = null;
            // A main dictionary with no merged dictionaries skips both the colour copy and the
            // fallback insertion, yet it is still installed as the application theme below.
            if(themeAssemblyRd.MergedDictionaries.Count > 0)
            {
                themeSettingsRd = themeAssemblyRd.MergedDictionaries[0];
            }

            if(themeSettingsRd != null)
            {
                // Entries are applied in the dictionary's enumeration order. Worked example: with
                // the entries SelectionColor set to a Color and Foo set to anything, only
                // SelectionColor changes. A colour a theme does not mention keeps its current
                // value, which may come from the previous theme rather than the registered
                // default.
                foreach (DictionaryEntry pair in themeSettingsRd)
                {
                    DependencyProperty proper = null;
                    // Keys that are not strings or that match no colour property are skipped. A
                    // value of the wrong type makes SetValue throw partway, leaving earlier
                    // colours already changed.
                    if (pair.Key is string && _dicDependencyProps.TryGetValue((string) pair.Key, out proper))
                    {
                        // SetValue checks thread affinity, so ChangeTheme must run on the thread
                        // that owns the Default instance, normally the UI thread. Otherwise it
                        // throws before this colour is set.
                        SetValue(proper, pair.Value);
                    }
                }

                // Первым (с приоритетом повыше) подключается словарь по умолчанию
                // чтобы если в теме нет каких-либо ресурсов - вместо них подключаются ресурсы по умолчанию
                themeAssemblyRd.MergedDictionaries.Insert(0, new DefaultThemeDictionary());
            }

            // The application-level slot 0 is assumed to hold the current theme, so it is
            // replaced. If slot 0 holds anything else, that dictionary is removed instead.
            if (Application.Current != null)
            {
                // The guard is needed because RemoveAt(0) throws on an empty collection, as on the
                // very first theme change in an app with no merged dictionaries.
                if (Application.Current.Resources.MergedDictionaries.Count > 0)
                {
                    Application.Current.Resources.MergedDictionaries.RemoveAt(0);
                }

                // Placing the theme at slot 0 keeps it below dictionaries appended later through
                // LoadResourceDictionary, so they keep precedence. Without an Application, the
                // colours above are still changed and the event still fires, but no resources are
                // installed.
                Application.Current.Resources.MergedDictionaries.Insert(0, themeAssemblyRd);
            }
            
            stopwatch.Stop();
            // Subscribers are notified only after the new resources are in place, so handlers
            // already see the new theme.
            if (ThemeChangedEvent != null)
            {
                // Handlers run synchronously on the calling thread. An exception from a handler
                // reaches the ChangeTheme caller after the theme has already been fully applied.
                ThemeChangedEvent(this, new ThemeChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Возвращает список с информацией о темах
        /// </summary>
        /// <param name="themesPath">Путь к темам (Прим. Themes\\Bright, относительно текущего каталога) </param>
        /// <returns></returns>
        public static List<ThemeInfo> GetThemesInfo(string themesPath)
        {
            // For example, with "Themes" and a base directory of C:\App\, the folder scanned is
            // C:\App\Themes. Only the top level of that folder is searched.
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, themesPath);
            
            // A relative themesPath such as "Themes\\Bright" is resolved under the base directory.
            // An absolute path makes Path.Combine ignore the base directory entirely.
            var themesDirectory = new DirectoryInfo(path);
            // A missing folder is not an error. The caller gets an empty list and cannot tell that
            // case apart from a folder that holds no themes.
            if (!themesDirectory.Exists)
            {
                return new List<ThemeInfo>(0);
            }
            var themeInfoList = new List<ThemeInfo>();

            // Only files ending in .dll in the folder itself are considered. Themes placed in
            // subfolders are not found.
            var allFiles = themesDirectory.EnumerateFiles("*.dll", SearchOption.TopDirectoryOnly);
            foreach (FileInfo file in allFiles)
            {
                // The try wraps each file separately, so a file that fails to load or to read its
                // attributes is skipped, and the remaining files are still examined.
                try
                {
                    // Every DLL in the folder is loaded into the process, even one that turns out
                    // not to be a theme, and it cannot be unloaded.
                    Assembly themeAssembly = Assembly.LoadFrom(file.FullName);
                    if (themeAssembly != null)
                    {
                        // Only the first ThemeNameAttribute counts. An assembly without one is
                        // skipped.
                        Attribute[] attribute = themeAssembly.GetCustomAttributes(typeof(ThemeNameAttribute), false).Cast<ThemeNameAttribute>().ToArray();
                        if (attribute != null)
                        {
                            // FirstOrDefault returns null for an assembly without the attribute,
                            // and the check below then drops that assembly from the list.
                            var themeNameAttribute = attribute.FirstOrDefault() as ThemeNameAttribute;
                            if (themeNameAttribute != null)
                            {
                                // The ThemeInfo keeps a reference to the loaded assembly itself,
                                // which ChangeTheme later requires to be non-null.
                                themeInfoList.Add(new ThemeInfo(themeAssembly, themeNameAttribute.IdResource, themeNameAttribute.TryGetLocalizedValue()));
                            }
                        }
                    }
                }
                    // ReSharper disable once EmptyGeneralCatchClause
                catch (Exception)
                {
                }
            }
            // List order follows the order in which the file system enumerates the DLLs, which is
            // not guaranteed to be sorted.
            return themeInfoList;
        }

        /// <summary>
        /// Возвращает список используемых AttachedProperties в элементе
        /// </summary>
        /// <param name="element">Элемент, чьё AttachedProperties будет возвращено</param>
        /// <returns>AttachedProperty's list</returns>
        public static IEnumerable<DependencyProperty> EnumerateAttachedProperties(object element)
        {
            // Only public fields of type DependencyProperty are read, including static ones such
            // as the colour registrations above. Returns null, not an empty sequence, for null
            // input.
            if (element != null)
            {
                // GetFields without binding flags returns public instance and static fields of the
                // runtime type. FieldInfo.GetValue ignores the target object for static fields,
                // which is how the static colour registrations are collected. The query is lazy,
                // so reflection runs only when the result is enumerated.
                return element.GetType().GetFields().Where(
                    prop => prop.FieldType == typeof (DependencyProperty)).Select(
                        prop => prop.GetValue(element)).Cast<DependencyProperty>();
            }
            return null;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Maps each registered property name to its DependencyProperty so that ChangeTheme can
        /// look up theme settings keys in constant time.
        /// </summary>
        private void PrepareDependencyPropertiesDict()
        {
            // The sequence is lazy. The reflection over fields actually runs inside the loop
            // below.
            var props = EnumerateAttachedProperties(this);
            // The field is assigned before it is filled, so ChangeTheme's null check treats the
            // map as built once this line has run, whether or not the loop completes.
            _dicDependencyProps = new Dictionary<string, DependencyProperty>();
            // For ThemeManager, every public DependencyProperty field is one of the colour
            // registrations, so each colour becomes a valid settings key.
            foreach (DependencyProperty proper in props)
            {
                // Keys are the registered property names, for example "SelectionColor". A later
                // duplicate name overwrites the earlier one.
                _dicDependencyProps[proper.Name] = proper;
            }
        }

        #endregion Private methods
       
        #region Private Fields

        /// <summary>
        /// Built on first use by ChangeTheme and null until then.
        /// </summary>
        private Dictionary<string, DependencyProperty> _dicDependencyProps;
        #endregion Private Fields
    }
}
