/*
 * Holds one shared set of display and playback settings: colours, opacities, fader sizes,
 * user-button options, fade times and icon flags. The editor can show these settings, and they are
 * saved through an ISettingsContainer. Every property setter raises PropertyChanged and then
 * writes the whole object back to SettingsContainer under one key. Because of that,
 * SettingsContainer must be assigned before edits can be saved. TryRestoreSettings reads a stored
 * copy and pushes its values into this object through the same setters. DataContract callbacks
 * supply defaults for members a stream lacks, and EditorVm and DemoLayout build an editor view
 * model and a preview layout on demand.
 */
using System.Runtime.Serialization;
using NJM;
using Controls.Converters;
using System;
using System.Windows.Media;
using CommonAttributes.PropertyEditor;
using BriraVik.Properties;
using System.ComponentModel;
using NJM.Model;
using System.Linq;
using System.Collections.Generic;
using TORBEVIA.Core;
using Contracts.Settings;
using System.Windows;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.TEST;
using BriraVik.NewDesign.UndoRedoManagers.Managers;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using BriraVik.NewDesign.Pages;

namespace BriraVik.AnimationWork
{
    using Resources = BriraVik.Properties.Resources;
    /// <summary>
    /// These attributes declare, for every group name used by a GroupForItem attribute below, the
    /// tab that group belongs to; the Tab attributes give each tab a resource name and an Order.
    /// PropsGroupCommon and PropsGroupIcons both point at the buttons tab.
    /// PropsGroupCommonForCommon and PropsGroupHeader share the common tab with Orders 0 and 2. A
    /// group name used on a property but absent here has no tab declared for it.
    /// </summary>
    [DataContract]
    [GroupForTab("PropsGroupFader", typeof(NJM.Properties.Resources), "PropsTabFader_ResName")]
    [GroupForTab("PropsGroupCommon", typeof(NJM.Properties.Resources), "PropsTabButtons_ResName")]
    [GroupForTab("PropsGroupUserButtons", typeof(NJM.Properties.Resources), "PropsTabUserButtons_ResName")]
    [GroupForTab("PropsGroupCommonForCommon", typeof(NJM.Properties.Resources), "PropsTabCommon_ResName", Order = 0)]
    [GroupForTab("PropsGroupCommonForPlayback", typeof(NJM.Properties.Resources), "PropsTabPlayback_ResName", Order = 2)]
    [GroupForTab("PropsGroupIcons", typeof(NJM.Properties.Resources), "PropsTabButtons_ResName", Order = 3)]
    [GroupForTab("PropsGroupHeader", typeof(NJM.Properties.Resources), "PropsTabCommon_ResName", Order = 2)]
    [Tab("PropsTabButtons_ResName", typeof(NJM.Properties.Resources), Order = 3)]
    [Tab("PropsTabPlayback_ResName", typeof(NJM.Properties.Resources), Order = 2)]
    [Tab("PropsTabCommon_ResName", typeof(NJM.Properties.Resources), Order = 1)]
    [Tab("PropsTabUserButtons_ResName", typeof(NJM.Properties.Resources), Order = 2)]
    [Tab("PropsTabFader_ResName", typeof(NJM.Properties.Resources), Order = 4)]
    public class StoreProperties : INotifyPropertyChanged
    {
        /// <summary>
        /// The single key under which the whole object is both written by OnPropertyChanged and
        /// read by TryRestoreSettings; changing it means settings saved under the old key are no
        /// longer found.
        /// </summary>
        private const string STORE_PROPERTIES_KEY = "StorePropertiesKey";

		/// <summary>
		/// Not a data member, so it is not serialized and a deserialized copy has it null. While it
		/// is null, changes are only announced through PropertyChanged, nothing is saved, and
		/// TryRestoreSettings does nothing.
		/// </summary>
		public ISettingsContainer SettingsContainer {get;set;}

        /// <summary>
        /// Public field, not serialized, surfaced read-only through CurrentColorTheme; assigning it
        /// raises no PropertyChanged.
        /// </summary>
        public Controls.ViewModels.ThemesViewModel ThemesViewModel;

        /// <summary>
        /// The only instance made through the private constructor; copies produced by
        /// deserialization in TryRestoreSettings are separate objects whose values are copied into
        /// this one.
        /// </summary>
        public static StoreProperties Instance
        {
            get { return _sp; }
        }

        /// <summary>
        /// When this is null, EditorVm returns null instead of building anything.
        /// </summary>
        public IPropertyLayoutHelper PropertyLayoutHelper { get; set; }

        public IPropertyEditorWpfHelper PropertyEditorWpfHelper { get; set; }

        /// <summary>
        /// Builds a fresh view model on every read, so two reads give two distinct objects; callers
        /// that need a stable instance have to keep the one they got.
        /// </summary>
        public IEditorViewModel EditorVm
        {
            get
            {
                return ConnstructEditorViewModel();
            }
        }

        /// <summary>
        /// Created once during type initialization, before Instance is first read.
        /// </summary>
        private static readonly StoreProperties _sp = new StoreProperties();

        /// <summary>
        /// Stays null until DemoLayout is first read.
        /// </summary>
        private BriraVik.NewDesign.Layout.ViewModels.LayoutViewModel _demoLayout;

        /// <summary>
        /// The first read runs PrepareDemoButtons; later reads return the same layout object. The
        /// layout selects a page and starts a demo button only once its LayoutsLoaded event fires.
        /// </summary>
        public BriraVik.NewDesign.Layout.ViewModels.LayoutViewModel DemoLayout
        {
            get
            {
                if (_demoLayout == null)
                {
                    PrepareDemoButtons();
                }

                return _demoLayout;
            }
        }

        /// <summary>
        /// Field initializers here only apply to instances made by the private constructor.
        /// DataContractSerializer does not run constructors or initializers, so a deserialized copy
        /// has these values only if the stream carried them or SetValuesOnDeserializing sets them.
        /// </summary>
        [DataMember]
        private Double _opacityPlaying1 = 0.5;

        [DataMember]
        private Double _opacityPlaying2 = 1;

        [DataMember]
        private Double _opacityNext1 = 0.1;

        [DataMember]
        private Double _opacityNext2 = 1;

        /// <summary>
        /// The opacity setters in this first block have no equality check. Assigning the current
        /// value still raises PropertyChanged and rewrites the stored settings. The setters accept
        /// any double, including values outside 0 to 1.
        /// </summary>
        [PropertyItem("PropsItemOpacityPlaying1", typeof(Resources))]
        [GroupForItem("PropsGroupCommon")]
        public Double OpacityPlaying1
        {
            get { return _opacityPlaying1; }
            set
            {
                _opacityPlaying1 = value;
                OnPropertyChanged("OpacityPlaying1");
            }
        }

		/// <summary>
		/// Default 1, paired with OpacityPlaying1 (default 0.5).
		/// </summary>
		[PropertyItem("PropsItemOpacityPlaying2", typeof(Resources))]
		[GroupForItem("PropsGroupCommon")]
        public Double OpacityPlaying2
        {
            get { return _opacityPlaying2; }
            set { _opacityPlaying2 = value; OnPropertyChanged("OpacityPlaying2"); }
        }

		/// <summary>
		/// Default 0.1, paired with OpacityNext2 (default 1).
		/// </summary>
		[PropertyItem("PropsItemOpacityNext1", typeof(Resources))]
		[GroupForItem("PropsGroupCommon")]
        public Double OpacityNext1
        {
            get { return _opacityNext1; }
            set { _opacityNext1 = value; OnPropertyChanged("OpacityNext1"); }
        }

		[GroupForItem("PropsGroupCommon")]
        [PropertyItem("PropsItemOpacityNext2", typeof(Resources))]
        public Double OpacityNext2
        {
            get { return _opacityNext2; }
            set { _opacityNext2 = value; OnPropertyChanged("OpacityNext2"); }
        }

		/// <summary>
		/// Default 15 on a constructed instance; a stream without this member leaves it 0.
		/// </summary>
		[DataMember]
        private Double _gaussianRadiusFigure = 15d;
		[PropertyItem("PropsItemGaussianRadiusFigure", typeof(Resources))]
		[GroupForItem("PropsGroupCommon")]
        public Double GaussianRadiusFigure
        {
            get
            {
                return _gaussianRadiusFigure;
            }
            set
            {
                _gaussianRadiusFigure = value;
                OnPropertyChanged("GaussianRadiusFigure");
            }
        }

		/// <summary>
		/// Colours are kept as packed UInt32 values produced by UintToColorConverter.FromColor, so
		/// they serialize as plain numbers. The editor id BriraVikColorEditorFactory selects the
		/// colour editor for each of them.
		/// </summary>
		[DataMember]
        private UInt32 _nowPlayingColor1 = UintToColorConverter.FromColor(Colors.ForestGreen);
        [PropertyItem("PropsItemNowPlayingColor1", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        [GroupForItem("PropsGroupCommon")]
        public UInt32 NowPlayingColor1
        {
            get
            {
                return _nowPlayingColor1;
            }
            set
            {
                _nowPlayingColor1 = value;
                OnPropertyChanged("NowPlayingColor1");
            }
        }


        /// <summary>
        /// Second colour of the now-playing pair, default DarkGreen.
        /// </summary>
        [DataMember]
        private UInt32 _nowPlayingColor2 = UintToColorConverter.FromColor(Colors.DarkGreen);
        [GroupForItem("PropsGroupCommon")]
        [PropertyItem("PropsItemNowPlayingColor2", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        public UInt32 NowPlayingColor2
        {
            get
            {
                return _nowPlayingColor2;
            }
            set
            {
                _nowPlayingColor2 = value;
                OnPropertyChanged("NowPlayingColor2");
            }
        }

		/// <summary>
		/// Next-playing pair, defaults Yellow and Orange.
		/// </summary>
		[DataMember]
        private UInt32 _nextPlayingColor1 = UintToColorConverter.FromColor(Colors.Yellow);
        [GroupForItem("PropsGroupCommon")]
        [PropertyItem("PropsItemNextPlayingColor1", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        public UInt32 NextPlayingColor1
        {
            get
            {
                return _nextPlayingColor1;
            }
            set
            {
                _nextPlayingColor1 = value;
                OnPropertyChanged("NextPlayingColor1");
            }
        }

        [DataMember]
        private UInt32 _nextPlayingColor2 = UintToColorConverter.FromColor(Colors.Orange);
        [GroupForItem("PropsGroupCommon")]
        [PropertyItem("PropsItemNextPlayingColor2", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        public UInt32 NextPlayingColor2
        {
            get
            {
                return _nextPlayingColor2;
            }
            set
            {
                _nextPlayingColor2 = value;
                OnPropertyChanged("NextPlayingColor2");
            }
        }

        /// <summary>
        /// No initializer, so it starts at 0 both on the constructed instance and on a deserialized
        /// copy that lacks it.
        /// </summary>
        [DataMember]
        private UInt32 _iconsColor;
        [GroupForItem("PropsGroupCommon")]
        [PropertyItem("PropsItemIconsColor", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        public UInt32 IconsColor
        {
            get
            {
                return _iconsColor;
            }
            set
            {
                _iconsColor = value;
                OnPropertyChanged("IconsColor");
            }
        }


		/// <summary>
		/// Default -12; the setter accepts any double, with no range check.
		/// </summary>
		[DataMember]
        private double _blurSize = -12;
		[GroupForItem("PropsGroupCommon")]
		[PropertyItem("PropsItemBlurSize", typeof(Resources))]
		public double BlurSize
		{
			get { return _blurSize; }
			set { _blurSize = value; OnPropertyChanged("BlurSize"); }
		}

        /// <summary>
        /// Stroke colour pair for figures, defaults Teal and Green; the thicknesses below pair with
        /// them.
        /// </summary>
        [DataMember]
        private UInt32 _figureStrokeColor = UintToColorConverter.FromColor(Colors.Teal);
        [PropertyItem("FigureStrokeColor", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        [GroupForItem("PropsGroupCommon")]
        public UInt32 FigureStrokeColor
        {
            get
            {
                return _figureStrokeColor;
            }
            set
            {
                _figureStrokeColor = value;
                OnPropertyChanged("FigureStrokeColor");
            }
        }

		[DataMember]
        private UInt32 _figureStrokeAwaitingColor = UintToColorConverter.FromColor(Colors.Green);
        [PropertyItem("FigureStrokeAwaitingColor", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        [GroupForItem("PropsGroupCommon")]
        public UInt32 FigureStrokeAwaitingColor
        {
            get
            {
                return _figureStrokeAwaitingColor;
            }
            set
            {
                _figureStrokeAwaitingColor = value;
                OnPropertyChanged("FigureStrokeAwaitingColor");
            }
        }

		/// <summary>
		/// Default 2, against 5 for the awaiting thickness below.
		/// </summary>
		[DataMember]
        private Double _figureStrokeThickness = 2;
        [PropertyItem("FigureStrokeThickness", typeof(Resources))]
        [GroupForItem("PropsGroupCommon")]
        public Double FigureStrokeThickness
        {
            get
            {
                return _figureStrokeThickness;
            }
            set
            {
                _figureStrokeThickness = value;
                OnPropertyChanged("FigureStrokeThickness");
            }
        }

		[DataMember]
        private Double _figureStrokeAwaitingThickness = 5;
		[GroupForItem("PropsGroupCommon")]
		[PropertyItem("FigureStrokeAwaitingThickness", typeof(Resources))]
		public Double FigureStrokeAwaitingThickness
		{
			get
			{
				return _figureStrokeAwaitingThickness;
			}
			set
			{
				_figureStrokeAwaitingThickness = value;
				OnPropertyChanged("FigureStrokeAwaitingThickness");
			}
		}

        /// <summary>
        /// Start of the fader group: both background colours default to Transparent, and the
        /// opacities default to 1, 0.3 and 0.85.
        /// </summary>
        [DataMember]
        private UInt32 _sliderButtonsBackground = UintToColorConverter.FromColor(Colors.Transparent);
        [GroupForItem("PropsGroupFader")]
        [PropertyItem("PropsItemSliderButtonsBackground", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        public UInt32 SliderButtonsBackground
        {
            get
            {
                return _sliderButtonsBackground;
            }
            set
            {
                _sliderButtonsBackground = value;
                OnPropertyChanged("SliderButtonsBackground");
            }
        }

		[DataMember]
        private Double _sliderButtonsOpacity = 1;
        [GroupForItem("PropsGroupFader")]
        [PropertyItem("PropsItemSliderButtonsOpacity", typeof(Resources))]
        public Double SliderButtonsOpacity
        {
            get
            {
                return _sliderButtonsOpacity;
            }
            set
            {
                _sliderButtonsOpacity = value;
                OnPropertyChanged("SliderButtonsOpacity");
            }
        }

        [DataMember]
        private UInt32 _sliderThumbBackground = UintToColorConverter.FromColor(Colors.Transparent);
        [GroupForItem("PropsGroupFader")]
        [PropertyItem("PropsItemSliderThumbBackground", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        public UInt32 SliderThumbBackground
        {
            get
            {
                return _sliderThumbBackground;
            }
            set
            {
                _sliderThumbBackground = value;
                OnPropertyChanged("SliderThumbBackground");
            }
        }

		/// <summary>
		/// Default 0.3; the setter does no clamping.
		/// </summary>
		[DataMember]
        private Double _sliderThumbOpacity = 0.3;
        [PropertyItem("PropsItemSliderThumbOpacity", typeof(Resources))]
        [GroupForItem("PropsGroupFader")]
        public Double SliderThumbOpacity
        {
            get
            {
                return _sliderThumbOpacity;
            }
            set
            {
                _sliderThumbOpacity = value;
                OnPropertyChanged("SliderThumbOpacity");
            }
        }

        [DataMember]
        private Double _sliderBackgroundOpacity = 0.85;
        [PropertyItem("PropsItemSliderBackgroundOpacity", typeof(Resources))]
        [GroupForItem("PropsGroupFader")]
        public Double SliderBackgroundOpacity
        {
            get
            {
                return _sliderBackgroundOpacity;
            }
            set
            {
                _sliderBackgroundOpacity = value;
                OnPropertyChanged("SliderBackgroundOpacity");
            }
        }

		/// <summary>
		/// Default 48.
		/// </summary>
		[DataMember]
        private Double _sliderHeight = 48;
        [PropertyItem("PropsItemSliderHeight", typeof(Resources))]
        [GroupForItem("PropsGroupFader")]
        public Double SliderHeight
        {
            get
            {
                return _sliderHeight;
            }
            set
            {
                _sliderHeight = value;
                OnPropertyChanged("SliderHeight");
            }
        }

		/// <summary>
		/// No initializer, so it starts at 0.
		/// </summary>
		[DataMember]
        private Double _sliderWidth;
        [PropertyItem("PropsItemSliderWidth", typeof(Resources))]
        [GroupForItem("PropsGroupFader")]
        public Double SliderWidth
        {
            get
            {
                return _sliderWidth;
            }
            set
            {
                _sliderWidth = value;
                OnPropertyChanged("SliderWidth");
            }
        }

        /// <summary>
        /// From here on, the user-button setters return early when the value is unchanged. A
        /// repeated assignment then raises no event and does not rewrite the stored settings,
        /// unlike the setters above.
        /// </summary>
        [DataMember]
        private UInt32 _userbuttonHighlighted1 = UintToColorConverter.FromColor(Colors.Khaki);
        [PropertyItem("PropsItemUserbuttonHighlighted1", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        [GroupForItem("PropsGroupUserButtons")]
        public UInt32 UserbuttonHighlighted1
        {
            get
            {
                return _userbuttonHighlighted1;
            }
            set
            {
                if (_userbuttonHighlighted1 == value)
                {
                    return;
                }

                _userbuttonHighlighted1 = value;
                OnPropertyChanged("UserbuttonHighlighted1");
            }
        }

        /// <summary>
        /// Second colour of the highlighted pair, default DarkKhaki.
        /// </summary>
        [DataMember]
        private UInt32 _userbuttonHighlighted2 = UintToColorConverter.FromColor(Colors.DarkKhaki);
        [GroupForItem("PropsGroupUserButtons")]
        [PropertyItem("PropsItemUserbuttonHighlighted2", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        public UInt32 UserbuttonHighlighted2
        {
            get
            {
                return _userbuttonHighlighted2;
            }
            set
            {
                if (_userbuttonHighlighted2 == value)
                {
                    return;
                }

                _userbuttonHighlighted2 = value;
                OnPropertyChanged("UserbuttonHighlighted2");
            }
        }

        /// <summary>
        /// Cleaning-mode pair, defaults IndianRed and DarkRed.
        /// </summary>
        [DataMember]
        private UInt32 _userbuttonCleaningMode1 = UintToColorConverter.FromColor(Colors.IndianRed);
        [PropertyItem("PropsItemUserbuttonCleaningMode1", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        [GroupForItem("PropsGroupUserButtons")]
        public UInt32 UserbuttonCleaningMode1
        {
            get
            {
                return _userbuttonCleaningMode1;
            }
            set
            {
                if (_userbuttonCleaningMode1 == value)
                {
                    return;
                }

                _userbuttonCleaningMode1 = value;
                OnPropertyChanged("UserbuttonCleaningMode1");
            }
        }

        [DataMember]
        private UInt32 _userbuttonCleaningMode2 = UintToColorConverter.FromColor(Colors.DarkRed);
        [GroupForItem("PropsGroupUserButtons")]
        [PropertyItem("PropsItemUserbuttonCleaningMode2", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        public UInt32 UserbuttonCleaningMode2
        {
            get
            {
                return _userbuttonCleaningMode2;
            }
            set
            {
                if (_userbuttonCleaningMode2 == value)
                {
                    return;
                }

                _userbuttonCleaningMode2 = value;
                OnPropertyChanged("UserbuttonCleaningMode2");
            }
        }

        /// <summary>
        /// No initializer, so it starts at the enum's default value.
        /// </summary>
        [DataMember]
        private UserButtonMode _userButtonsMode;
        [GroupForItem("PropsGroupUserButtons")]
        [PropertyItem("PropsItemUserButtonsMode", typeof(Resources))]
        public UserButtonMode UserButtonsMode
        {
            get { return _userButtonsMode; }
            set
            {
                if (_userButtonsMode == value)
                {
                    return;
                }

                _userButtonsMode = value;
                OnPropertyChanged("UserButtonsMode");
            }
        }

        /// <summary>
        /// Default Bottom on a constructed instance; a deserialized copy without this member gets
        /// the enum's default instead.
        /// </summary>
        [DataMember]
        private NjmDockEnum _userButtonsDock = NjmDockEnum.Bottom;
        [GroupForItem("PropsGroupUserButtons")]
        [PropertyItem("PropsItemUserButtonsDock", typeof(Resources))]
        public NjmDockEnum UserButtonsDock
        {
            get { return _userButtonsDock; }
            set
            {
                if (_userButtonsDock == value)
                {
                    return;
                }

                _userButtonsDock = value;
                OnPropertyChanged("UserButtonsDock");
            }
        }

		/// <summary>
		/// Doubles are compared with a tolerance of 0.00001. For example, going from 50 to
		/// 50.000001 gives a difference of 0.000001, which counts as unchanged and is ignored.
		/// Going to 50.0001 gives a difference of 0.0001, which is stored and announced.
		/// </summary>
		[DataMember]
        private Double _userButtonSize = 50;
        [PropertyItem("PropsItemUserButtonSize", typeof(Resources))]
        [GroupForItem("PropsGroupUserButtons")]
        public Double UserButtonSize
        {
            get { return _userButtonSize; }
            set
            {
                if (Math.Abs(_userButtonSize - value) < 0.00001)
                {
                    return;
                }

                _userButtonSize = value;
                OnPropertyChanged("UserButtonSize");
            }
        }

        /// <summary>
        /// No initializer, so it starts at 0.
        /// </summary>
        [DataMember]
        private UInt32 _userButtonFontColor;
        [GroupForItem("PropsGroupUserButtons")]
        [PropertyItem("PropsItemUserButtonFontColor", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
        public UInt32 UserButtonFontColor
        {
            get { return _userButtonFontColor; }
            set
            {
                if (_userButtonFontColor == value)
                {
                    return;
                }

                _userButtonFontColor = value;
                OnPropertyChanged("UserButtonFontColor");
            }
        }

        /// <summary>
        /// Default 15, which SetValuesOnDeserializing also applies before a stream is read.
        /// </summary>
        [DataMember]
        private Double _userButtonFontSize = 15;
        [PropertyItem("PropsItemUserButtonFontSize", typeof(Resources))]
        [GroupForItem("PropsGroupUserButtons")]
        public Double UserButtonFontSize
        {
            get { return _userButtonFontSize; }
            set
            {
                if (Math.Abs(_userButtonFontSize - value) < 0.00001)
                {
                    return;
                }

                _userButtonFontSize = value;
                OnPropertyChanged("UserButtonFontSize");
            }
        }

        /// <summary>
        /// Default 15, same tolerance check as UserButtonSize; not set in SetValuesOnDeserializing,
        /// so a stream without it yields 0.
        /// </summary>
        [DataMember]
        private Double _userButtonCounterFontSize = 15;
        [GroupForItem("PropsGroupUserButtons")]
        [PropertyItem("PropsItemUserButtonCounterFontSize", typeof(Resources))]
        public Double UserButtonCounterFontSize
        {
            get { return _userButtonCounterFontSize; }
            set
            {
                if (Math.Abs(_userButtonCounterFontSize - value) < 0.00001)
                {
                    return;
                }

                _userButtonCounterFontSize = value;
                OnPropertyChanged("UserButtonCounterFontSize");
            }
        }

        /// <summary>
        /// Unsigned, so it can never be negative; default 5.
        /// </summary>
        [DataMember]
        private UInt32 _userButtonCornerRadius = 5;
        [PropertyItem("PropsItemUserButtonCornerRadius", typeof(Resources))]
        [GroupForItem("PropsGroupUserButtons")]
        public UInt32 UserButtonCornerRadius
        {
            get { return _userButtonCornerRadius; }
            set
            {
                if (_userButtonCornerRadius == value)
                {
                    return;
                }

                _userButtonCornerRadius = value;
                OnPropertyChanged("UserButtonCornerRadius");
            }
        }

        /// <summary>
        /// Default true on a constructed instance; a stream lacking it yields false.
        /// </summary>
        [DataMember]
        private bool _isUserButtonsVisible = true;
        [GroupForItem("PropsGroupUserButtons")]
        [PropertyItem("PropsItemIsUserButtonsVisible", typeof(Resources))]
        public bool IsUserButtonsVisible
        {
            get { return _isUserButtonsVisible; }
            set
            {
                if (_isUserButtonsVisible == value)
                {
                    return;
                }

                _isUserButtonsVisible = value;
                OnPropertyChanged("IsUserButtonsVisible");
            }
        }

        /// <summary>
        /// Default 8; the setter accepts any Int32, including zero or negatives.
        /// </summary>
        [DataMember]
        private Int32 _userButtonsCount = 8;
        [PropertyItem("PropsItemUserButtonsCount", typeof(Resources))]
        [GroupForItem("PropsGroupUserButtons")]
        public Int32 UserButtonsCount
        {
            get { return _userButtonsCount; }
            set
            {
                if (_userButtonsCount == value)
                {
                    return;
                }

                _userButtonsCount = value;
                OnPropertyChanged("UserButtonsCount");
            }
        }

        /// <summary>
        /// No initializer, so it starts at the type's default value.
        /// </summary>
        [DataMember]
        private JinglesHeaderView _headerView;
        [GroupForItem("PropsGroupHeader")]
        [PropertyItem("HeaderView", typeof(Resources))]
        public JinglesHeaderView HeaderView
        {
            get
            {
                return _headerView;
            }
            set
            {
                _headerView = value;
                OnPropertyChanged("HeaderView");
            }
        }

        /// <summary>
        /// Starts at the type's default when constructed; SetValuesOnDeserializing sets Standart
        /// before the stream is read.
        /// </summary>
        [DataMember]
        private BriraVik.Converters.ProgressBarStyle _progressBarStyle;
        [PropertyItem("ProgressBarStyle", typeof(Resources))]
        [GroupForItem("PropsGroupCommonForCommon")]
        public BriraVik.Converters.ProgressBarStyle ProgressBarStyle
        {
            get
            {
                return _progressBarStyle;
            }
            set
            {
                _progressBarStyle = value;
                OnPropertyChanged("ProgressBarStyle");
            }
        }

        /// <summary>
        /// Default 20 from both the initializer and SetValuesOnDeserializing.
        /// </summary>
        [DataMember]
        private Double _fontSizeTabs = 20;
        [GroupForItem("PropsGroupHeader")]
        [PropertyItem("PropsFontSizeTabs", typeof(Resources))]
        public Double FontSizeTabs
        {
            get
            {
                return _fontSizeTabs;
            }
            set
            {
                _fontSizeTabs = value;
                OnPropertyChanged("FontSizeTabs");
            }
        }

        /// <summary>
        /// Read-only pass-through to the ThemesViewModel field, shown with the ThemeManagerEditor
        /// editor id. It is null until that field is assigned, and no PropertyChanged is raised
        /// when the field changes.
        /// </summary>
        [PropertyItem("CurrentColorTheme", typeof(Resources), EditorId = "ThemeManagerEditor")]
        [GroupForItem("PropsGroupCommonForCommon")]
        public Controls.ViewModels.ThemesViewModel CurrentColorTheme
        {
            get
            {
                return ThemesViewModel;
            }
        }

        /// <summary>
        /// Starts at 0 here and in SetValuesOnDeserializing.
        /// </summary>
        [DataMember]
        private Double _inlineButtonWidth;
        [PropertyItem("InlineButtonWidth", typeof(Resources))]
        [GroupForItem("PropsGroupHeader")]
        public Double InlineButtonWidth
        {
            get 
            {
                return _inlineButtonWidth;
            }
            set
            {
                _inlineButtonWidth = value;
                OnPropertyChanged("InlineButtonWidth");
            }
        }

        /// <summary>
        /// Starts at 0, like InlineButtonWidth.
        /// </summary>
        [DataMember]
        private Double _inlineButtonHeight;
        [GroupForItem("PropsGroupHeader")]
        [PropertyItem("InlineButtonHeight", typeof(Resources))]
        public Double InlineButtonHeight
        {
            get
            {
                return _inlineButtonHeight;
            }
            set
            {
                _inlineButtonHeight = value;
                OnPropertyChanged("InlineButtonHeight");
            }
        }

        /// <summary>
        /// Starts at 0 on a constructed instance. After deserialization, SetValuesOnDeserializing
        /// and InitDefault make sure a copy never ends up with 0.
        /// </summary>
        [DataMember]
        private Double _inlineMenuButtonWidth;
        [GroupForItem("PropsGroupHeader")]
        [PropertyItem("InlineMenuButtonWidth", typeof(Resources))]
        public Double InlineMenuButtonWidth
        {
            get
            {
                return _inlineMenuButtonWidth;
            }
            set
            {
                _inlineMenuButtonWidth = value;
                OnPropertyChanged("InlineMenuButtonWidth");
            }
        }

        /// <summary>
        /// Carries no PropertyItem attribute, unlike the settings above. It is still saved and
        /// restored with the rest, and any string including null is accepted.
        /// </summary>
        [DataMember]
        private String _lastSelectedLayoutId;
        public String LastSelectedLayoutId
        {
            get
            {
                return _lastSelectedLayoutId;
            }
            set
            {
                _lastSelectedLayoutId = value;
                OnPropertyChanged("LastSelectedLayoutId");
            }
        }

        /// <summary>
        /// Same handling as LastSelectedLayoutId.
        /// </summary>
        [DataMember]
        private String _lastSelectedPageId;
        public String LastSelectedPageId
        {
            get
            {
                return _lastSelectedPageId;
            }
            set
            {
                _lastSelectedPageId = value;
                OnPropertyChanged("LastSelectedPageId");
            }
        }

        /// <summary>
        /// The player-related members from here use public backing fields. Writing such a field
        /// directly skips both PropertyChanged and saving; only the property setter does both.
        /// Their labels come from NJM.Properties.Resources, not the local Resources alias.
        /// </summary>
        [DataMember]
        public SjmFaderPos _FaderPos;
        [GroupForItem("PropsGroupFader")]
        [PropertyItem("SjmFaderPos", typeof(NJM.Properties.Resources))]
        public SjmFaderPos FaderPos
        {
            get { return _FaderPos; }
            set { _FaderPos = value; OnPropertyChanged("FaderPos"); }
        }

        /// <summary>
        /// Any Int32 is accepted, with no range check.
        /// </summary>
        [DataMember]
        public Int32 _FadeOutMs;
        [PropertyItem("FadeOutMs", typeof(NJM.Properties.Resources))]
        [GroupForItem("PropsGroupCommonForPlayback")]
        public Int32 FadeOutMs
        {
            get { return _FadeOutMs; }
            set { _FadeOutMs = value; OnPropertyChanged("FadeOutMs"); }
        }

        /// <summary>
        /// Copied together with FadeOutMs by UpdateSjmPLayerSettings and
        /// ConstructSjmPlpayerSettings.
        /// </summary>
        [DataMember]
        public Int32 _FadeOutNextMs;
        [GroupForItem("PropsGroupCommonForPlayback")]
        [PropertyItem("FadeOutNextMs", typeof(NJM.Properties.Resources))]
        public Int32 FadeOutNextMs
        {
            get { return _FadeOutNextMs; }
            set { _FadeOutNextMs = value; OnPropertyChanged("FadeOutNextMs"); }
        }

        /// <summary>
        /// Any Int32 is accepted; shown in the fader group.
        /// </summary>
        [DataMember]
        public Int32 _BalanceDbSec;
        [GroupForItem("PropsGroupFader")]
        [PropertyItem("BalanceDbSec", typeof(NJM.Properties.Resources))]
        public Int32 BalanceDbSec
        {
            get { return _BalanceDbSec; }
            set { _BalanceDbSec = value; OnPropertyChanged("BalanceDbSec"); }
        }

        /// <summary>
        /// The two button flags go to the playback group.
        /// </summary>
        [DataMember]
        public Boolean _RestartBtn;
        [GroupForItem("PropsGroupCommonForPlayback")]
        [PropertyItem("RestartBtn", typeof(NJM.Properties.Resources))]
        public Boolean RestartBtn
        {
            get { return _RestartBtn; }
            set { _RestartBtn = value; OnPropertyChanged("RestartBtn"); }
        }

        /// <summary>
        /// Default false.
        /// </summary>
        [DataMember]
        public Boolean _StartNextAutoBtn;
        [GroupForItem("PropsGroupCommonForPlayback")]
        [PropertyItem("StartNextAutoBtn", typeof(NJM.Properties.Resources))]
        public Boolean StartNextAutoBtn
        {
            get { return _StartNextAutoBtn; }
            set { _StartNextAutoBtn = value; OnPropertyChanged("StartNextAutoBtn"); }
        }

        /// <summary>
        /// The eight ShowIcon flags all sit in the icons group and default to false.
        /// </summary>
        [DataMember]
        public Boolean _ShowIconFader;
        [GroupForItem("PropsGroupIcons")]
        [PropertyItem("ShowIconFader", typeof(NJM.Properties.Resources))]
        public Boolean ShowIconFader
        {
            get { return _ShowIconFader; }
            set { _ShowIconFader = value; OnPropertyChanged("ShowIconFader"); }
        }

        [DataMember]
        public Boolean _ShowIconTs;
        [GroupForItem("PropsGroupIcons")]
        [PropertyItem("ShowIconTs", typeof(NJM.Properties.Resources))]
        public Boolean ShowIconTs
        {
            get { return _ShowIconTs; }
            set { _ShowIconTs = value; OnPropertyChanged("ShowIconTs"); }
        }

        [DataMember]
        public Boolean _ShowIconLoop;
        [GroupForItem("PropsGroupIcons")]
        [PropertyItem("ShowIconLoop", typeof(NJM.Properties.Resources))]
        public Boolean ShowIconLoop
        {
            get { return _ShowIconLoop; }
            set { _ShowIconLoop = value; OnPropertyChanged("ShowIconLoop"); }
        }

        [DataMember]
        public Boolean _ShowIconDrop;
        [GroupForItem("PropsGroupIcons")]
        [PropertyItem("ShowIconDrop", typeof(NJM.Properties.Resources))]
        public Boolean ShowIconDrop
        {
            get { return _ShowIconDrop; }
            set { _ShowIconDrop = value; OnPropertyChanged("ShowIconDrop"); }
        }

        [DataMember]
        public Boolean _ShowIconOver;
        [GroupForItem("PropsGroupIcons")]
        [PropertyItem("ShowIconOver", typeof(NJM.Properties.Resources))]
        public Boolean ShowIconOver
        {
            get { return _ShowIconOver; }
            set { _ShowIconOver = value; OnPropertyChanged("ShowIconOver"); }
        }

        [DataMember]
        public Boolean _ShowIconNoaudio;
        [GroupForItem("PropsGroupIcons")]
        [PropertyItem("ShowIconNoaudio", typeof(NJM.Properties.Resources))]
        public Boolean ShowIconNoaudio
        {
            get { return _ShowIconNoaudio; }
            set { _ShowIconNoaudio = value; OnPropertyChanged("ShowIconNoaudio"); }
        }

        [DataMember]
        public Boolean _ShowIconHavePrev;
        [GroupForItem("PropsGroupIcons")]
        [PropertyItem("ShowIconHavePrev", typeof(NJM.Properties.Resources))]
        public Boolean ShowIconHavePrev
        {
            get { return _ShowIconHavePrev; }
            set { _ShowIconHavePrev = value; OnPropertyChanged("ShowIconHavePrev"); }
        }

        [DataMember]
        public Boolean _ShowIconHaveNext;
        [GroupForItem("PropsGroupIcons")]
        [PropertyItem("ShowIconHaveNext", typeof(NJM.Properties.Resources))]
        public Boolean ShowIconHaveNext
        {
            get { return _ShowIconHaveNext; }
            set { _ShowIconHaveNext = value; OnPropertyChanged("ShowIconHaveNext"); }
        }

        /// <summary>
        /// Copies the 14 player values from an SjmPlayerSettings through the setters. With a
        /// container set, each setter saves the whole object, so one call performs 14 saves. A null
        /// argument changes nothing.
        /// </summary>
        public void UpdateSjmPLayerSettings(SjmPlayerSettings old)
        {
            if (old == null)
            {
                return;
            }

            BalanceDbSec = old.BalanceDbSec;
            FadeOutMs = old.FadeOutMs;
            FadeOutNextMs = old.FadeOutNextMs;
            FaderPos = old.FaderPos;
            RestartBtn = old.RestartBtn;
            StartNextAutoBtn = old.StartNextAutoBtn;
            ShowIconDrop = old.ShowIconDrop;
            ShowIconFader = old.ShowIconFader;
            ShowIconHaveNext = old.ShowIconHaveNext;
            ShowIconHavePrev = old.ShowIconHavePrev;
            ShowIconLoop = old.ShowIconLoop;
            ShowIconNoaudio = old.ShowIconNoaudio;
            ShowIconOver = old.ShowIconOver;
            ShowIconTs = old.ShowIconTs;
        }

        /// <summary>
        /// Returns a new SjmPlayerSettings on each call, filled with the same 14 values
        /// UpdateSjmPLayerSettings reads. Passing the result back to UpdateSjmPLayerSettings
        /// therefore leaves those values unchanged.
        /// </summary>
        public SjmPlayerSettings ConstructSjmPlpayerSettings()
        {
            SjmPlayerSettings settings = new SjmPlayerSettings();
            settings.BalanceDbSec = BalanceDbSec;
            settings.FadeOutMs = FadeOutMs;
            settings.FadeOutNextMs = FadeOutNextMs;
            settings.FaderPos = FaderPos;
            settings.RestartBtn = RestartBtn;
            settings.StartNextAutoBtn = StartNextAutoBtn;
            settings.ShowIconDrop = ShowIconDrop;
            settings.ShowIconFader = ShowIconFader;
            settings.ShowIconHaveNext = ShowIconHaveNext;
            settings.ShowIconHavePrev = ShowIconHavePrev;
            settings.ShowIconLoop = ShowIconLoop;
            settings.ShowIconNoaudio = ShowIconNoaudio;
            settings.ShowIconOver = ShowIconOver;
            settings.ShowIconTs = ShowIconTs;

            return settings;
        }

        /// <summary>
        /// No initializer, so it starts at false.
        /// </summary>
        [DataMember]
        private bool _manualOnAirSwitch;
        [GroupForItem("PropsGroupCommonForPlayback")]
        [PropertyItem("ManualOnAirSwitch", typeof(Resources))]
        public bool ManualOnAirSwitch
        {
            get { return _manualOnAirSwitch; }
            set
            {
                _manualOnAirSwitch = value;
                OnPropertyChanged("ManualOnAirSwitch");
            }
        }

        /// <summary>
        /// Starts at the enum's default value.
        /// </summary>
        [DataMember]
        private OnAirChangeMode _onAirDefaultMode;
        [GroupForItem("PropsGroupCommonForPlayback")]
        [PropertyItem("OnAirDefaultState", typeof(Resources))]
        public OnAirChangeMode OnAirDefaultMode
        {
            get { return _onAirDefaultMode; }
            set
            {
                _onAirDefaultMode = value;
                OnPropertyChanged("OnAirDefaultMode");
            }
        }

		/// <summary>
		/// Default true on a constructed instance. SetValuesOnDeserializing does not set it, so a
		/// stream without it yields false.
		/// </summary>
		[DataMember]
        private bool _showPflButtonMode = true;
        [GroupForItem("PropsGroupCommonForPlayback")]
        [PropertyItem("ShowPflButtonMode", typeof(Resources))]
        public bool ShowPflButtonMode
        {
            get { return _showPflButtonMode; }
            set
            {
                _showPflButtonMode = value;
                OnPropertyChanged("ShowPflButtonMode");
            }
        }

        #region Initialize

        /// <summary>
        /// Private, so code outside this class cannot create further instances through it;
        /// deserialization still creates separate copies without calling it.
        /// </summary>
        private StoreProperties()
        {
        }

        /// <summary>
        /// Runs before any member is read from the stream and fills six fields whose values a
        /// stream might lack. Members read later overwrite these. Fields neither listed here nor
        /// present in the stream stay at zero, false or null, because initializers did not run.
        /// </summary>
        [OnDeserializing]
		private void SetValuesOnDeserializing(StreamingContext c)
		{
			_userButtonFontSize = 15;
			_progressBarStyle = Converters.ProgressBarStyle.Standart;
			_fontSizeTabs = 20;
			_inlineButtonWidth = 0;
			_inlineButtonHeight = 0;
			_inlineMenuButtonWidth = 40;
		}

		/// <summary>
		/// Runs after every member has been read, so InitDefault sees the final deserialized
		/// values.
		/// </summary>
		[OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            InitDefault();
        }

        /// <summary>
        /// Replaces a zero InlineMenuButtonWidth with 40. For example, a stream that stored 0 first
        /// gets 40 from SetValuesOnDeserializing, then 0 from the stream, then 40 again here. The
        /// setter fires OnPropertyChanged, but on a fresh copy SettingsContainer is null, so no
        /// save happens.
        /// </summary>
        private void InitDefault()
        {
            if (InlineMenuButtonWidth == 0)
            {
                InlineMenuButtonWidth = 40;
            }
        }
        #endregion

        #region Show setting

        /// <summary>
        /// Builds a property layout from this object's attributes and values, then wraps it in a
        /// view model titled "NJM Properties". Every read of EditorVm repeats both steps.
        /// </summary>
        private IEditorViewModel ConnstructEditorViewModel()
        {
            if (PropertyLayoutHelper != null)
            {
                IPropertyLayout layout = PropertyLayoutHelper.TryBuildPropertyLayout(this);
                return PropertyEditorWpfHelper.GenerateViewModel(layout, "NJM Properties");
            }

            return null;
        }

        /// <summary>
        /// Builds an in-memory test manager with exactly one layout holding one page and the two
        /// buttons from GenerateDemoButtons. It then wraps them in a LayoutViewModel with a
        /// DummyUndoRedoManager. The Clear call empties the manager's layout list before the demo
        /// layout is added.
        /// </summary>
        private void PrepareDemoButtons()
        {
            var p = new JTestPlayer();
            var m = new JTestManager();
            m.Layouts.Clear();

            var l = new CommonJmLayout { Title = "Demo layout", Id = "1", ReadyForAir = true };
            // The page id "page1" and title "Page - 1" come from string.Format. The button text
            // and counter fonts are set to size 2.5, the background to 0, and the page is marked
            // ready for air.
            var g = new JTestPage(string.Format("page{0}", 1), string.Format("Page - {0}", 1), GenerateDemoButtons(), 20, 20, null)
            {
                ButtonTextFont =
                {
                    FontSize = 2.5f
                },
                ButtonCounterFont =
                {
                    FontSize = 2.5f
                },
                BackgroundColor = 0,
                ReadyForAir = true
            };

            l.Pages.Add(g);
            m.Layouts.Add(l);

            // _demoLayout must be assigned before the LayoutsLoaded handler runs, because the
            // handler reads it through the field.
            _demoLayout = new LayoutViewModel(m, p, null, new DummyUndoRedoManager(), true, null);

            // Once layouts load, the handler selects the LayoutInfos entry at index 1, takes the
            // first page and marks it ready for air, then switches to player mode. It finds the
            // button with id "1" and plays it. If no page exists, it stops before player mode is
            // set.
            _demoLayout.LayoutsLoaded +=
                (sender, args) =>
                {
                    _demoLayout.SelectedLayoutInfo = _demoLayout.LayoutInfos.ElementAt(1);
                    var pg = _demoLayout.Pages.FirstOrDefault();
                    if (pg == null)
                    {
                        return;
                    }

                    pg.OriginalPage.ReadyForAir = true;
                    _demoLayout.PlayerMode = true;
                    // The id "1" matches the id given to the first button in GenerateDemoButtons.
                    var btn = _demoLayout.LayoutButtons.FirstOrDefault(c => c.OriginalButton.Id == "1");

                    if (btn != null)
                    {
                        // Playback is started through the button's own Layout reference with the
                        // button's id.
                        btn.Layout.PlayButton(btn.OriginalButton.Id);
                    }
                };
        }

        /// <summary>
        /// An iterator, so the buttons are created only when the sequence is enumerated, and each
        /// enumeration makes new objects. Button "1" links to button "2" through its ButtonLink, so
        /// the two ids must match.
        /// </summary>
        private IEnumerable<IButton> GenerateDemoButtons()
        {
            var clearButton = new CommonJmButton(1, 1, 5, 18, Figures.Pigotina, "Button 1", null, 0, 0);
            clearButton.Id = "1";
            clearButton.NextButtons.Add(new ButtonLink("2", true));
            yield return clearButton;

            var button1 = new CommonJmButton(7, 1, 5, 18, Figures.Ts, "Button 2", null, 0, 0);
            button1.Id = "2";
            yield return button1;
        }
        #endregion

        /// <summary>
        /// Reads a stored copy under STORE_PROPERTIES_KEY and copies its values into this object;
        /// with no container set, it does nothing. Any exception from reading or applying is
        /// swallowed. A failure partway through ApplyPropertiesFrom therefore leaves the properties
        /// assigned before the failure in place.
        /// </summary>
        public void TryRestoreSettings()
        {
            if (SettingsContainer != null)
            {
                try
                {
                    StoreProperties restored = SettingsContainer.GetValue<StoreProperties>(STORE_PROPERTIES_KEY);
                    if (restored != null)
                    {
                        ApplyPropertiesFrom(restored);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Copies 45 display, layout and user-button values through the setters, so each one raises
        /// PropertyChanged and can save the whole object again. With a container set, that means up
        /// to 45 saves, fewer where an equality-checked setter sees no change. The player values
        /// and ShowIcon flags are not copied here. The argument must not be null.
        /// </summary>
        public void ApplyPropertiesFrom(StoreProperties restored)
        {
            NextPlayingColor1 = restored.NextPlayingColor1;
            NextPlayingColor2 = restored.NextPlayingColor2;
            NowPlayingColor1 = restored.NowPlayingColor1;
            NowPlayingColor2 = restored.NowPlayingColor2;
            SliderButtonsBackground = restored.SliderButtonsBackground;
            SliderThumbBackground = restored.SliderThumbBackground;
            IconsColor = restored.IconsColor;
            FigureStrokeAwaitingColor = restored.FigureStrokeAwaitingColor;
            FigureStrokeColor = restored.FigureStrokeColor;
            FigureStrokeAwaitingThickness = restored.FigureStrokeAwaitingThickness;
            FigureStrokeThickness = restored.FigureStrokeThickness;
            HeaderView = restored.HeaderView;
            GaussianRadiusFigure = restored.GaussianRadiusFigure; 
            OpacityNext1 = restored.OpacityNext1;
            OpacityNext2 = restored.OpacityNext2;
            OpacityPlaying1 = restored.OpacityPlaying1;
            OpacityPlaying2 = restored.OpacityPlaying2;
            SliderThumbOpacity = restored.SliderThumbOpacity;
            SliderBackgroundOpacity = restored.SliderBackgroundOpacity;
            SliderButtonsOpacity = restored.SliderButtonsOpacity;
            SliderHeight = restored.SliderHeight;
            SliderWidth = restored.SliderWidth;
            LastSelectedLayoutId = restored.LastSelectedLayoutId;
            LastSelectedPageId = restored.LastSelectedPageId;
            ProgressBarStyle = restored.ProgressBarStyle;
            InlineButtonWidth = restored.InlineButtonWidth;
            InlineButtonHeight = restored.InlineButtonHeight;
            InlineMenuButtonWidth = restored.InlineMenuButtonWidth;
            FontSizeTabs = restored.FontSizeTabs;
            ManualOnAirSwitch = restored.ManualOnAirSwitch;
            OnAirDefaultMode = restored.OnAirDefaultMode;
            ShowPflButtonMode = restored.ShowPflButtonMode;
            UserbuttonCleaningMode1 = restored.UserbuttonCleaningMode1;
            UserbuttonCleaningMode2 = restored.UserbuttonCleaningMode2;
            UserbuttonHighlighted1 = restored.UserbuttonHighlighted1;
            UserbuttonHighlighted2 = restored.UserbuttonHighlighted2;
            UserButtonCornerRadius = restored.UserButtonCornerRadius;
            UserButtonFontColor = restored.UserButtonFontColor;
            UserButtonCounterFontSize = restored.UserButtonCounterFontSize;
            UserButtonSize = restored.UserButtonSize;
            UserButtonFontSize = restored.UserButtonFontSize;
            UserButtonsCount = restored.UserButtonsCount;
            UserButtonsMode = restored.UserButtonsMode;
            UserButtonsDock = restored.UserButtonsDock;
            IsUserButtonsVisible = restored.IsUserButtonsVisible;
        }

        #region INotifyPropertyChanged realization
		/// <summary>
		/// INotifyPropertyChanged
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notifies listeners first and then saves, so handlers see the new value before it is
		/// written. If a handler throws, the save for that change does not happen. Copying the
		/// delegate to a local keeps the null check and the call on the same delegate instance.
		/// </summary>
		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string property_name = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property_name));

            // The whole object is saved under the one key on every change, not only the property
            // that changed.
            if (SettingsContainer != null)
			{
				SettingsContainer.SetValue(STORE_PROPERTIES_KEY, this);
			}
		}

        #endregion
    }
}
