/*
 * Defines the serializable button, which extends the shared appearance fields with a title,
 * placement, size, colors, playback settings such as loops, start type, fades and beat channel, a
 * list of playing items and links to next buttons. Most properties follow the base pattern of a
 * private data-member field plus a setter that raises PropertyChanged. LoopEnumValue is a view
 * over the LoopOutro and LoopAll flags, and Sliderable is computed from the playing items. Both
 * constructors and the after-deserialization callback run Constructor, which creates any missing
 * collections and zones.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Collections.Generic;

using CommonAttributes;
using CommonAttributes.PropertyEditor;
using NJM.Properties;

namespace NJM
{
	/// <summary>
	/// The data contract name is IButton, so serialized data refers to that name rather than to the
	/// class name, and changing it stops saved buttons from matching.
	/// </summary>
	[KnownType(typeof(AdvancedButtonFields))]
	[DataContract(Namespace = "solrovan.ru/factorylib", Name="IButton")]
	public class CommonJmButton : AdvancedButtonFields, Model.IButton
	{
		[DataMember] private Nullable<bool> _timeStretch;
		[DataMember] private Model.ButtonTypes _buttonType;
		[DataMember] private bool _loopOutro;
		[DataMember] private bool _loopAll;
		[DataMember] private Model.StartTypeEnum _startType;
		[DataMember] private UInt32 _backColor;
		[DataMember] private double _width;
		[DataMember] private double _height;
		[DataMember] private UInt32 _locationX;
		[DataMember] private UInt32 _locationY;
		[DataMember] private float _duration;
		[DataMember] private string _title;
		[DataMember] private string _indId;
		[DataMember] private UInt32 _cmdId;
		[DataMember] private Model.IndicatorFireEnum _byStop;
		[DataMember] private Nullable<uint> _fadeOutMs;
		[DataMember] private Nullable<uint> _fadeOutNextMs;
		[DataMember] private Nullable<int> _balanceDbSec;
		[DataMember] private Model.ButtonIconTitlePositionEnum _iconTitlePosition;
		[DataMember] private Model.ButtonContentHorizontalAlignmentEnum _titleHorizontalAlignment;
		[DataMember] private Model.ButtonContentHorizontalAlignmentEnum _iconHorizontalAlignment;
		[DataMember] private Model.ButtonContentVerticalAlignmentEnum _iconVerticalAlignment;
		[DataMember] private Nullable<int> _userButtonPosition;
		[DataMember] private Model.BeatPlayerChannelEnum _beatPlayerChannel;
		[DataMember] private Model.ContentPositioningModeEnum _contentPositioningMode;
		[DataMember] private double _buttonTitleHorizontalOffset;
		[DataMember] private double _buttonTitleVerticalOffset;
		[DataMember] private double _iconHorizontalOffset;
		[DataMember] private double _iconVerticalOffset;
		[DataMember] private double _iconCustomHeight;
		[DataMember] private double _iconCustomIconWidth;
		/// <summary>
		/// Unlike the fields above, these three carry no DataMember. Bpm and AllowedBeats are
		/// therefore not saved, and after loading they come back as 0 and the enum's default. The
		/// title font size is saved instead through the TitleFontSize property, which is marked as
		/// a data member.
		/// </summary>
		private uint _bpm;
		private Model.AllowedBeatsEnum _allowedBeats;
		private Nullable<double> _titleFontSize;

        /// <summary>
        /// Идентификатор кнопки - уникален для страницы
        /// </summary>
        [UndoRedoMember]
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        [PropertyItem("Name", typeof(Resources), EditorId = "MultilineTextEditorFactory", Order = -1)]
        [GroupForItem("GroupCommon")]
        [UndoRedoMember]
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
				OnPropertyChanged("Title");
			}
		}

		/// <summary>
		/// Because the data member is this property, its setter runs during deserialization and
		/// raises PropertyChanged.
		/// </summary>
		[DataMember]
		[UndoRedoMember]
		public Nullable<double> TitleFontSize
		{
			get
			{
				return _titleFontSize;
			}
			set
			{
				_titleFontSize = value;
				OnPropertyChanged("TitleFontSize");
			}
		}		

		[UndoRedoMember]
		public float Duration
		{
			get
			{
				return _duration;
			}
			set
			{
				_duration = value;
				OnPropertyChanged("Duration");
			}
		}

		[UndoRedoMember]
		public Nullable<bool> TimeStretch
		{
			get
			{
				return _timeStretch;
			}
			set
			{
				_timeStretch = value;
				OnPropertyChanged("TimeStretch");
			}
		}

		[UndoRedoMember]
		public Model.ButtonTypes ButtonType
		{
			get
			{
				return _buttonType;
			}
			set
			{
				_buttonType = value;
				OnPropertyChanged("ButtonType");
			}
		}

		[UndoRedoMember]
		public bool LoopOutro
		{
			get
			{
				return _loopOutro;
			}
			set
			{
				_loopOutro = value;
				OnPropertyChanged("LoopOutro");
			}
		}

		[UndoRedoMember]
		public bool LoopAll
		{
			get
			{
				return _loopAll;
			}
			set
			{
				_loopAll = value;
				OnPropertyChanged("LoopAll");
			}
		}

		/// <summary>
		/// Combines LoopOutro and LoopAll into one value; LoopOutro is checked first, so if both
		/// flags are true the result is LoopOutro. The setter leaves at most one flag set: LoopAll
		/// gives LoopOutro false and LoopAll true, and None or any other value clears both. Because
		/// it goes through the flag properties, one assignment raises PropertyChanged three times,
		/// for LoopOutro, LoopAll and LoopEnumValue.
		/// </summary>
		[UndoRedoMember]
		public Model.ButtonLoopEnum LoopEnumValue
		{
			get
			{
				if (LoopOutro) return NJM.Model.ButtonLoopEnum.LoopOutro;
				if (LoopAll) return NJM.Model.ButtonLoopEnum.LoopAll;
				return NJM.Model.ButtonLoopEnum.None;
			}
			set
			{
				switch (value)
				{
					case NJM.Model.ButtonLoopEnum.LoopOutro:
						LoopOutro = true;
						LoopAll = false;
						break;
					case NJM.Model.ButtonLoopEnum.LoopAll:
						LoopOutro = false;
						LoopAll = true;
						break;
					default:
						LoopOutro = false;
						LoopAll = false;
						break;
				}
				OnPropertyChanged("LoopEnumValue");
			}
		}

		[UndoRedoMember]
		public Model.StartTypeEnum StartType
		{
			get
			{
				return _startType;
			}

			set
			{
				_startType = value;
				OnPropertyChanged("StartType");
			}
		}

		/// <summary>
		/// Returns true as soon as any playing item has its first three levels not all equal. For
		/// example, levels 100, 100, 80 give true, while equal levels in every item, or an empty
		/// collection, give false. Each item's Levels must have at least three entries, and
		/// PlayingItems must not be null, which Constructor provides after construction and
		/// loading.
		/// </summary>
		public bool Sliderable
		{
            // Кнопка может регулировать свои PlayingItems если они по разному смикшированны
			get
			{
				foreach (Model.PlayingItem pi in PlayingItems)
				{
					if (pi.Levels[0] != pi.Levels[1] || pi.Levels[1] != pi.Levels[2])
					{
                        // пока достаточно, что один PlItem не совпадает с другим
                        return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Exposes the serialized _nextButtons list directly, with no PropertyChanged and no
		/// UndoRedoMember. The caller's list is stored as is, so later changes to that list show up
		/// here.
		/// </summary>
		public List<NJM.Model.ButtonLink> NextButtons
		{
			get { return _nextButtons; }
			set { _nextButtons = value; }
		}

		[UndoRedoMember]
		public UInt32 BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				_backColor = value;
				OnPropertyChanged("BackColor");
			}
		}

		[UndoRedoMember]
		public Model.ContentPositioningModeEnum ContentPositioningMode
		{
			get
			{
				return _contentPositioningMode;
			}
			set
			{
				_contentPositioningMode = value;
				OnPropertyChanged("ContentPositioningMode");
			}
		}

		[UndoRedoMember]
		public Model.ButtonIconTitlePositionEnum IconTitlePosition
		{
			get
			{
				return _iconTitlePosition;
			}
			set
			{
				_iconTitlePosition = value;
				OnPropertyChanged("IconTitlePosition");
			}
		}

		[UndoRedoMember]
		public Model.ButtonContentHorizontalAlignmentEnum TitleHorizontalAlignment
		{
			get
			{
				return _titleHorizontalAlignment;
			}
			set
			{
				_titleHorizontalAlignment = value;
				OnPropertyChanged("TitleHorizontalAlignment");
			}
		}

		[UndoRedoMember]
		public Model.ButtonContentHorizontalAlignmentEnum IconHorizontalAlignment
		{
			get
			{
				return _iconHorizontalAlignment;
			}
			set
			{
				_iconHorizontalAlignment = value;
				OnPropertyChanged("IconHorizontalAlignment");
			}
		}

		[UndoRedoMember]
		public Model.ButtonContentVerticalAlignmentEnum IconVerticalAlignment
		{
			get
			{
				return _iconVerticalAlignment;
			}
			set
			{
				_iconVerticalAlignment = value;
				OnPropertyChanged("IconVerticalAlignment");
			}
		}

		/// <summary>
		/// The offset and custom size properties are backed by fields with different names, such as
		/// _buttonTitleHorizontalOffset and _iconCustomIconWidth. The field name, not the property
		/// name, is what gets serialized, so the two cannot be renamed to match without affecting
		/// saved data.
		/// </summary>
		[UndoRedoMember]
		public double TitleCustomLeftOffset
		{
			get
			{
				return _buttonTitleHorizontalOffset;
			}
			set
			{
				_buttonTitleHorizontalOffset = value;
				OnPropertyChanged("TitleCustomLeftOffset");
			}
		}

		[UndoRedoMember]
		public double TitleCustomTopOffset
		{
			get
			{
				return _buttonTitleVerticalOffset;
			}
			set
			{
				_buttonTitleVerticalOffset = value;
				OnPropertyChanged("TitleCustomTopOffset");
			}
		}

		[UndoRedoMember]
		public double IconCustomLeftOffset
		{
			get
			{
				return _iconHorizontalOffset; 
			}
			set
			{
				_iconHorizontalOffset = value;
				OnPropertyChanged("IconCustomLeftOffset");
			}
		}

		[UndoRedoMember]
		public double IconCustomTopOffset
		{
			get
			{
				return _iconVerticalOffset;
			}
			set
			{
				_iconVerticalOffset = value;
				OnPropertyChanged("IconCustomTopOffset");
			}
		}

		[UndoRedoMember]
		public double IconCustomHeight
		{
			get
			{
				return _iconCustomHeight;
			}
			set
			{
				_iconCustomHeight = value;
				OnPropertyChanged("IconCustomHeight");
			}
		}

		[UndoRedoMember]
		public double IconCustomWidth
		{
			get
			{
				return _iconCustomIconWidth;
			}
			set
			{
				_iconCustomIconWidth = value;
				OnPropertyChanged("IconCustomWidth");
			}
		}

		[UndoRedoMember]
		public Nullable<int> UserButtonPosition
		{
			get
			{
				return _userButtonPosition;
			}
			set
			{
				_userButtonPosition = value;
				OnPropertyChanged("UserButtonPosition");
			}
		}

		/// <summary>
		/// Location is held as unsigned integers, while Width and Height are doubles; none of these
		/// setters checks ranges.
		/// </summary>
		[UndoRedoMember]
		public UInt32 LocationX
		{
			get
			{
				return _locationX;
			}
			set
			{
				_locationX = value;
				OnPropertyChanged("LocationX");
			}
		}

		[UndoRedoMember]
		public UInt32 LocationY
		{
			get
			{
				return _locationY;
			}
			set
			{
				_locationY = value;
				OnPropertyChanged("LocationY");
			}
		}

		[UndoRedoMember]
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
				OnPropertyChanged("Width");
			}
		}

		[UndoRedoMember]
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
				OnPropertyChanged("Height");
			}
		}

		[UndoRedoMember]
		public string IndId
		{
			get
			{
				return _indId;
			}
			set
			{
				_indId = value;
				OnPropertyChanged("IndId");
			}
		}


		[UndoRedoMember]
		public UInt32 CmdId
		{
			get
			{
				return _cmdId;
			}
			set
			{
				_cmdId = value;
				OnPropertyChanged("CmdId");
			}
		}

		[UndoRedoMember]
		public Model.IndicatorFireEnum ByStop
		{
			get
			{
				return _byStop;
			}
			set
			{
				_byStop = value;
				OnPropertyChanged("ByStop");
			}
		}

		[UndoRedoMember]
		public Nullable<uint> FadeOutMs
		{
			get
			{
				return _fadeOutMs;
			}
			set
			{
				_fadeOutMs = value;
				OnPropertyChanged("FadeOutMs");
			}
		}

		[UndoRedoMember]
		public Nullable<uint> FadeOutNextMs
		{
			get
			{
				return _fadeOutNextMs;
			}
			set
			{
				_fadeOutNextMs = value;
				OnPropertyChanged("FadeOutNextMs");
			}
		}

		[UndoRedoMember]
		public Nullable<int> BalanceDbSec
		{
			get
			{
				return _balanceDbSec;
			}
			set
			{
				_balanceDbSec = value;
				OnPropertyChanged("BalanceDbSec");
			}
		}

		[UndoRedoMember]
		public uint Bpm
		{
			get
			{
				return _bpm;
			}
			set
			{
				_bpm = value;
				OnPropertyChanged("Bpm");
			}
		}

		[UndoRedoMember]
		public Model.AllowedBeatsEnum AllowedBeats
		{
			get
			{
				return _allowedBeats;
			}
			set
			{
				_allowedBeats = value;
				OnPropertyChanged("AllowedBeats");
			}
		}

		[UndoRedoMember]
		public Model.BeatPlayerChannelEnum BeatPlayerChannel
		{
			get
			{
				return _beatPlayerChannel;
			}
			set
			{
				_beatPlayerChannel = value;
				OnPropertyChanged("BeatPlayerChannel");
			}
		}		

		/// <summary>
		/// Serialized through the auto-property. Its setter raises no PropertyChanged, and changes
		/// inside the collection are reported only by the collection's own events.
		/// </summary>
		[DataMember]
		public ObservableCollection<Model.PlayingItem> PlayingItems
		{
			get;
			set;
		}

		/// <summary>
		/// The initializer does not run during deserialization, so Constructor() recreates it when
		/// saved data lacks this member.
		/// </summary>
		[DataMember]
		private List<Model.ButtonLink> _nextButtons = new List<Model.ButtonLink>();

		/// <summary>
		/// Field initializers and the base constructor already supply _nextButtons and the zones,
		/// so here Constructor mainly creates the empty PlayingItems collection.
		/// </summary>
		public CommonJmButton() :base() 
		{
			Constructor();
		}

		/// <summary>
		/// Constructor runs first, so the collections and zones exist before the given values are
		/// applied through the properties. Each of those raises PropertyChanged with no handler
		/// attached yet. The figure type passed in overrides the Rectangle default set by the base
		/// constructor.
		/// </summary>
		public CommonJmButton(UInt32 x, uint y, double width, double height, Model.Figures f_type, string text, string icon_path, double figure_param, UInt32 back_color): base() 
		{
			Constructor();

			this.LocationX = x;
			this.LocationY = y;
			this.Width = width;
			this.Height = height;
			this.FigureType = f_type;
			this.FigureParameter = figure_param;
			this.IconPath = icon_path;
			this.Title = text;
			this.BackColor = back_color;
		}

		/// <summary>
		/// Выполняется после начала десериализации
		/// Что собственно и происходит со всем графом. Нужно для правильной десериализации ObservableCollection
		/// Сделано для правильной десериализации дочерних пунктов плейлиста PlayingItem
		/// </summary>
		[OnDeserializing]
		void SetValuesOnDeserializing(StreamingContext c)
		{
            // секция должна быть
		}
				
		/// <summary>
		/// Constructor fills in PlayingItems, _nextButtons and the zones when the saved data left
		/// them null.
		/// </summary>
		[OnDeserialized]
		void OnDeserialized(StreamingContext c)
		{
			Constructor();
		}

		/// <summary>
		/// Only null members are replaced, so running this after deserialization keeps loaded
		/// items, links and zones. It ends with InitZones, which the base after-deserialization
		/// callback may also call; calling it twice leaves the zones unchanged because InitZones
		/// checks for null too.
		/// </summary>
		void Constructor()
		{
			if (PlayingItems == null)
			{
				PlayingItems = new ObservableCollection<Model.PlayingItem>();
			}

			if (_nextButtons == null)
			{
				_nextButtons = new List<Model.ButtonLink>();
			}

			InitZones();

		}
	}
}
