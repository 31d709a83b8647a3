/*
 * Holds a button's editable settings as notifying properties. Each property carries a
 * property-editor label and a group, and every group sits on one common tab. Each setter stores
 * the value and raises PropertyChanged with the property's name, so a bound property editor or
 * view picks up the change. The constructor builds two zone settings objects, one for the icon and
 * one for the text. Those objects are exposed through ExtractProperties, so the property editor
 * can reach their own properties.
 */
using CommonAttributes.PropertyEditor;
using Infrastructure.Prism;
using NJM;
using NJM.Model;
using NJM.Properties;

namespace BriraVik.Model2
{
    using Resources = NJM.Properties.Resources;
	/// <summary>
	/// The Tab attribute declares the common tab, and each GroupForTab places one named group on
	/// it. Properties below join a group through GroupForItem. Display strings are looked up in the
	/// Resources class named by the alias above.
	/// </summary>
	[GroupForTab("GroupContentAlignment", typeof (Resources), "TabCommon")]
	[GroupForTab("GroupButtonBeatSettings", typeof (Resources), "TabCommon")]
	[GroupForTab("GroupPlaybackSettings", typeof (Resources), "TabCommon")]
	[Tab("TabCommon", typeof (Resources))]
	[GroupForTab("GroupCommon", typeof (Resources), "TabCommon")]
	[GroupForTab("GroupButtonIconSettings", typeof (Resources), "TabCommon")]
	public class EditableButton : NotificationObjectEx
	{
		/// <summary>
		/// Nullable, so TimeStretch has a third state besides true and false. Until it is set, it
		/// starts as null rather than false.
		/// </summary>
		public bool? _timeStretch;
		public ButtonTypes _buttonType;
		public bool _loop;
		public uint _backColor;
		public uint _iconColor;
		public double _width;
		public double _height;
		public Figures _figureType;
		public double _figureParameter;
		public string _iconPath;

		[PropertyItem("ButtonTimeStretch", typeof (Resources))]
		[GroupForItem("GroupCommon")]
		public bool? TimeStretch
		{
			get { return _timeStretch; }
			// There is no equality check, so every assignment raises PropertyChanged even when the
			// value is unchanged. Every setter in this class follows the same pattern.
			set
			{
				_timeStretch = value;
				RaisePropertyChanged("TimeStretch");
			}
		}

		[PropertyItem("ButtonType", typeof (Resources))]
		[GroupForItem("GroupCommon")]
		public ButtonTypes ButtonType
		{
			get { return _buttonType; }
			set
			{
				_buttonType = value;
				RaisePropertyChanged("ButtonType");
			}
		}

		[GroupForItem("GroupPlaybackSettings")]
		[PropertyItem("ButtonLoop", typeof (Resources))]
		public bool Loop
		{
			get { return _loop; }
			set
			{
				_loop = value;
				RaisePropertyChanged("Loop");
			}
		}

		/// <summary>
		/// Both zone fields are filled by InitZones during construction, so ZoneIcon and ZoneText
		/// are not null on a new instance unless a caller assigns null later.
		/// </summary>
		private CommonZoneSettings _zoneText;
		private CommonZoneSettings _zoneIcon;

		private PictStretch _iconStretch;

		private bool _prerollSingleEnabled;

		private bool _prerollMixEnabled;

		private StartTypeEnum _startType;

		private uint _bpm;

		private AllowedBeatsEnum _allowedBeats;

		private ButtonContentVerticalAlignmentEnum _iconVerticalAlignment;

		private ButtonContentHorizontalAlignmentEnum _iconHorizontalAlignment;

		private ButtonContentHorizontalAlignmentEnum _titleHorizontalAlignment;

		private ButtonIconTitlePositionEnum _iconTitlePosition;

		[PropertyItem("ButtonStartType", typeof(Resources))]
		[GroupForItem("GroupCommon")]
		public StartTypeEnum StartType
		{
			get { return _startType; }
			set
			{
				_startType = value;
				RaisePropertyChanged("StartType");
			}
		}

		/// <summary>
		/// EditorId picks a named editor factory for this property instead of the default editor
		/// for a uint. IconColor uses the same color editor.
		/// </summary>
		[PropertyItem("ButtonBackColor", typeof (Resources), EditorId = "BriraVikColorEditorFactory")]
		[GroupForItem("GroupCommon")]
		public uint BackColor
		{
			get { return _backColor; }
			set
			{
				_backColor = value;
				RaisePropertyChanged("BackColor");
			}
		}

		[PropertyItem("ButtonWidth", typeof (Resources))]
		[GroupForItem("GroupCommon")]
		public double Width
		{
			get { return _width; }
			set
			{
				_width = value;
				RaisePropertyChanged("Width");
			}
		}

		[GroupForItem("GroupCommon")]
		[PropertyItem("ButtonHeight", typeof (Resources))]
		public double Height
		{
			get { return _height; }
			set
			{
				_height = value;
				RaisePropertyChanged("Height");
			}
		}

		[PropertyItem("ButtonFigureType", typeof (Resources))]
		[GroupForItem("GroupCommon")]
		public Figures FigureType
		{
			get { return _figureType; }
			set
			{
				_figureType = value;
				RaisePropertyChanged("FigureType");
			}
		}

		[PropertyItem("ButtonFigureParameter", typeof (Resources))]
		[GroupForItem("GroupCommon")]
		public double FigureParameter
		{
			get { return _figureParameter; }
			set
			{
				_figureParameter = value;
				RaisePropertyChanged("FigureParameter");
			}
		}

		/// <summary>
		/// The path is edited through the vector icons editor factory rather than as free text.
		/// </summary>
		[GroupForItem("GroupButtonIconSettings")]
		[PropertyItem("ButtonIconPath", typeof (Resources), EditorId = "BriraVikVectorIconsEditorFactory")]
		public string IconPath
		{
			get { return _iconPath; }
			set
			{
				_iconPath = value;
				RaisePropertyChanged("IconPath");
			}
		}

		[GroupForItem("GroupButtonIconSettings")]
		[PropertyItem("IconColor", typeof (Resources), EditorId = "BriraVikColorEditorFactory")]
		public uint IconColor
		{
			get { return _iconColor; }
			set
			{
				_iconColor = value;
				RaisePropertyChanged("IconColor");
			}
		}

		[PropertyItem("ButtonIconStretch", typeof (Resources))]
		[GroupForItem("GroupButtonIconSettings")]
		public PictStretch IconStretch
		{
			get { return _iconStretch; }
			set
			{
				_iconStretch = value;
				RaisePropertyChanged("IconStretch");
			}
		}

		[PropertyItem("ButtonIconTitlePosition", typeof (Resources))]
		[GroupForItem("GroupContentAlignment")]
		public ButtonIconTitlePositionEnum IconTitlePosition
		{
			get { return _iconTitlePosition; }
			set
			{
				_iconTitlePosition = value;
				RaisePropertyChanged("IconTitlePosition");
			}
		}

		[PropertyItem("ButtonTitleHorizontalAlignment", typeof (Resources))]
		[GroupForItem("GroupContentAlignment")]
		public ButtonContentHorizontalAlignmentEnum TitleHorizontalAlignment
		{
			get { return _titleHorizontalAlignment; }
			set
			{
				_titleHorizontalAlignment = value;
				RaisePropertyChanged("TitleHorizontalAlignment");
			}
		}

		[GroupForItem("GroupContentAlignment")]
		[PropertyItem("ButtonIconHorizontalAlignment", typeof (Resources))]
		public ButtonContentHorizontalAlignmentEnum IconHorizontalAlignment
		{
			get { return _iconHorizontalAlignment; }
			set
			{
				_iconHorizontalAlignment = value;
				RaisePropertyChanged("IconHorizontalAlignment");
			}
		}

		[GroupForItem("GroupContentAlignment")]
		[PropertyItem("ButtonIconVerticalAlignment", typeof (Resources))]
		public ButtonContentVerticalAlignmentEnum IconVerticalAlignment
		{
			get { return _iconVerticalAlignment; }
			set
			{
				_iconVerticalAlignment = value;
				RaisePropertyChanged("IconVerticalAlignment");
			}
		}

		/// <summary>
		/// Bpm is an unsigned integer, so negative values cannot be stored. The setter applies no
		/// further range check.
		/// </summary>
		[PropertyItem("ButtonBpm", typeof(Resources))]
		[GroupForItem("GroupButtonBeatSettings")]
		public uint Bpm
		{
			get { return _bpm; }
			set
			{
				_bpm = value;
				RaisePropertyChanged("Bpm");
			}
		}

		[PropertyItem("ButtonAllowedBeats", typeof(Resources))]
		[GroupForItem("GroupButtonBeatSettings")]
		public AllowedBeatsEnum AllowedBeats
		{
			get { return _allowedBeats; }
			set
			{
				_allowedBeats = value;
				RaisePropertyChanged("AllowedBeats");
			}
		}

		/// <summary>
		/// ExtractProperties with the PropertyEditor context marks this object's own properties for
		/// the property editor. ZoneText below is marked the same way.
		/// </summary>
		[ExtractProperties(CommonAttributes.PropertyEditor.UsageContextEnum.PropertyEditor)]
		public CommonZoneSettings ZoneIcon
		{
			get { return _zoneIcon; }
			set
			{
				_zoneIcon = value;
				RaisePropertyChanged("ZoneIcon");
			}
		}

		[ExtractProperties(CommonAttributes.PropertyEditor.UsageContextEnum.PropertyEditor)]
		public CommonZoneSettings ZoneText
		{
			get { return _zoneText; }
			set
			{
				_zoneText = value;
				RaisePropertyChanged("ZoneText");
			}
		}

		/// <summary>
		/// InitZones runs here so the zone objects exist before any binding reads ZoneIcon or
		/// ZoneText.
		/// </summary>
		public EditableButton()
		{
			InitZones();
		}

		/// <summary>
		/// Writes the backing fields directly, so no PropertyChanged is raised for the zones.
		/// Because it is protected, a subclass can call it again to replace both zones with these
		/// starting values.
		/// </summary>
		protected void InitZones()
		{
			// The icon zone gets a relative width and height of 0.3 each, and both location values
			// are set to 0.5.
			_zoneIcon = new CommonZoneSettings
			{
				WidthRelative = 0.3f,
				HeightRelative = 0.3f,
				LocationX = 0.5f,
				LocationY = 0.5f
			};

			// The text zone gets a relative width and height of 1, and its location is left at the
			// defaults of CommonZoneSettings.
			_zoneText = new CommonZoneSettings
			{
				WidthRelative = 1f,
				HeightRelative = 1f,
			};
		}
	}
}
