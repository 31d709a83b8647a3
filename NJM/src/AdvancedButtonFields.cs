/*
 * Holds the shared appearance settings of a button: figure shape, icon, text and icon zones, a
 * back timer, icon color and preroll mode. State is saved through the private fields marked as
 * data members, so those field names are the names that serialized data carries, and renaming one
 * stops older data from loading into it. Each property setter writes its field and raises
 * PropertyChanged even when the value is unchanged. The icon and text zones are created by
 * InitZones, called from both the constructor and the after-deserialization callback, because
 * deserialization does not run constructors.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using CommonAttributes;
using CommonAttributes.PropertyEditor;

namespace NJM
{
	[DataContract(Namespace = "solrovan.ru/factorylib")]
	[KnownType(typeof(CommonZoneSettings))]
	public class AdvancedButtonFields : INotifyPropertyChanged
	{
		#region Кнопки и страницы с расширенным ZONE-оформлением

		[DataMember] private Model.Figures _figureType;
		[DataMember] private double _figureParameter;
		[DataMember] private string _iconPath;
		[DataMember] private CommonZoneSettings _zoneText;
		[DataMember] private CommonZoneSettings _zoneIcon;
		[DataMember] private Model.PictStretch _iconStretch;
		[DataMember] private bool _BackTimerEnabled;
		[DataMember] private float _BackTimerMaxValue;
		[DataMember] private float _BackTimerLastSeconds;
		[DataMember] private float _BackTimerFontSize;
		[DataMember] private UInt32 _iconColor;
		[DataMember] private NJM.Model.PrerollModes _prerollMode;

		[UndoRedoMember]
		public Model.Figures FigureType
		{
			get
			{
				return _figureType;
			}

			set
			{
				_figureType = value;
				OnPropertyChanged("FigureType");
			}
		}

		[UndoRedoMember]
		public double FigureParameter
		{
			get
			{
				return _figureParameter;
			}

			set
			{
				_figureParameter = value;
				OnPropertyChanged("FigureParameter");
			}
		}

		[UndoRedoMember]
		public string IconPath
		{
			get
			{
				return _iconPath;
			}

			set
			{
				_iconPath = value;
				OnPropertyChanged("IconPath");
			}
		}

		[UndoRedoMember]
		public Model.PictStretch IconStretch
		{
			get
			{
				return _iconStretch;
			}

			set
			{
				_iconStretch = value;
				OnPropertyChanged("IconStretch");
			}
		}

		/// <summary>
		/// Unlike most properties here, the two zone properties carry no UndoRedoMember attribute.
		/// Replacing a whole zone raises PropertyChanged here, but edits inside a zone raise only
		/// that zone's own event.
		/// </summary>
		public CommonZoneSettings ZoneIcon
		{
			get
			{
				return _zoneIcon;
			}

			set
			{
				_zoneIcon = value;
				OnPropertyChanged("ZoneIcon");
			}
		}

		public CommonZoneSettings ZoneText
		{
			get
			{
				return _zoneText;
			}

			set
			{
				_zoneText = value;
				OnPropertyChanged("ZoneText");
			}
		}

		[UndoRedoMember]
		public bool BackTimerEnabled
		{
			get
			{
				return _BackTimerEnabled;
			}

			set
			{
				_BackTimerEnabled = value;
				OnPropertyChanged("BackTimerEnabled");
			}
		}

		[UndoRedoMember]
		public float BackTimerFontSize
		{
			get
			{
				return _BackTimerFontSize;
			}

			set
			{
				_BackTimerFontSize = value;
				OnPropertyChanged("BackTimerFontSize");
			}
		}

		[UndoRedoMember]
		public float BackTimerLastSeconds
		{
			get
			{
				return _BackTimerLastSeconds;
			}

			set
			{
				_BackTimerLastSeconds = value;
				OnPropertyChanged("BackTimerLastSeconds");
			}
		}

		[UndoRedoMember]
		public float BackTimerMaxValue
		{
			get
			{
				return _BackTimerMaxValue;
			}

			set
			{
				_BackTimerMaxValue = value;
				OnPropertyChanged("BackTimerMaxValue");
			}
		}

		[UndoRedoMember]
		public UInt32 IconColor
		{
			get
			{
				return _iconColor;
			}

			set
			{
				_iconColor = value;
				OnPropertyChanged("IconColor");
			}
		}

		[UndoRedoMember]
		public NJM.Model.PrerollModes PrerollMode
		{
			get
			{
				return _prerollMode;
			}
			set
			{
				_prerollMode = value;
				OnPropertyChanged("PrerollMode");
			}
		}

		/// <summary>
		/// Copies every backing field from src without raising PropertyChanged, so bound views are
		/// not told of the change. Zone settings are copied by reference, so both objects share the
		/// same CommonZoneSettings instances and editing a zone of one changes the other.
		/// Subscribers of PropertyChanged are not copied, and a null src throws
		/// NullReferenceException.
		/// </summary>
		public void CopyFrom(AdvancedButtonFields src)
		{
			_figureType = src._figureType;
			_figureParameter = src._figureParameter;
			_iconPath = src._iconPath;
			_zoneText = src._zoneText;
			_zoneIcon = src._zoneIcon;
			_iconStretch = src._iconStretch;
			_BackTimerEnabled = src._BackTimerEnabled;
			_BackTimerFontSize = src._BackTimerFontSize;
			_BackTimerLastSeconds = src._BackTimerLastSeconds;
			_BackTimerMaxValue = src._BackTimerMaxValue;
			_iconColor = src._iconColor;
			_prerollMode = src._prerollMode;
		}
		/// <summary>
		/// FigureType is set through the property, so it raises PropertyChanged, although no
		/// handler can be attached yet; the zones then get their defaults.
		/// </summary>
		public AdvancedButtonFields() : base()
		{
			FigureType = Model.Figures.Rectangle;
			InitZones();
		}
		
		/// <summary>
        /// Выполняется после окончания десериализации
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext c)
        {			
			// Zones absent from the saved data would stay null without this call, since the
			// constructor was skipped.
			InitZones();
		}

        /// <summary>
        /// Creates only the zones that are still null, so calling it again, as CommonJmButton does,
        /// keeps zones that were loaded or edited. The icon zone defaults to half the width and
        /// height placed at 0.25, 0.25, which centres it: 0.25 + 0.5 + 0.25 = 1 on each axis. The
        /// text zone spans the full 1 by 1 area from the default location 0, 0.
        /// </summary>
        protected void InitZones()
        {
			if (_zoneIcon == null)
			{
				_zoneIcon = new CommonZoneSettings() { WidthRelative = 0.5f, HeightRelative = 0.5f, LocationX = 0.25f, LocationY = 0.25f };
			}
			if (_zoneText == null)
			{
				_zoneText = new CommonZoneSettings() { WidthRelative = 1, HeightRelative = 1 };
			}

		}

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// between the null check and the call cannot cause a NullReferenceException.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
		#endregion
	}
}
