/*
 * Holds a flat copy of one IButton's settings for a property editor, whose tab, groups, captions
 * and custom editors are named by the attributes on the class and on each property.
 * UpdateFromModel copies the values out of Button through the property setters, and each setter
 * stores its value and raises PropertyChanged. Every notification that has subscribers is
 * bracketed by StartGroupChanging and StopGroupChanging on the undo/redo manager, labelled with
 * the edit-button resource, so whatever the subscribers change in response falls inside that
 * group.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CommonAttributes.PropertyEditor;
using NJM.Model;
using NJM.Properties;
using BriraVik.NewDesign.UndoRedoManagers;

namespace BriraVik.NewDesign.Buttons.Model
{
    using Resources = NJM.Properties.Resources;
	/// <summary>
	/// The class-level attributes declare the TabCommon tab and five groups on it; every property's
	/// GroupForItem names one of these five.
	/// </summary>
	[GroupForTab("GroupContentAlignment", typeof(Resources), "TabCommon")]
	[GroupForTab("GroupCommon", typeof(Resources), "TabCommon")]
	[GroupForTab("GroupButtonBeatSettings", typeof(Resources), "TabCommon")]
	[Tab("TabCommon", typeof(Resources))]
	[GroupForTab("GroupButtonIconSettings", typeof(Resources), "TabCommon")]
	[GroupForTab("GroupPlaybackSettings", typeof(Resources), "TabCommon")]
	public class MultiEditingButtonModel : INotifyPropertyChanged
	{
		/// <summary>
		/// UpdateFromModel runs before _undoRedoManager is assigned; this works because no handler
		/// can be attached during construction, so the base OnPropertyChanged returns without
		/// touching the manager.
		/// </summary>
		public MultiEditingButtonModel(IButton button, IUndoRedoManager undo_redo_manager)
		{
			Button = button;
			UpdateFromModel();
			_undoRedoManager = undo_redo_manager;
		}

		/// <summary>
		/// The button is fixed at construction; UpdateFromModel can be called again to re-read its
		/// current values.
		/// </summary>
		public IButton Button { get; private set; }

		/// <summary>
		/// Each field below except _undoRedoManager backs the property of the same name and is
		/// written only by that property's setter.
		/// </summary>
		private ButtonTypes _buttonType;
		private bool? _timeStretch;
		private bool _loop;
		private uint _backColor;
		private uint _iconColor;
		private double _width;
		private double _height;
		private Figures _figureType;
		private double _figureParameter;
		private string _iconPath;
		private ContentPositioningModeEnum _contentPositioningMode;
		private ButtonContentVerticalAlignmentEnum _iconVerticalAlignment;
		private ButtonContentHorizontalAlignmentEnum _iconHorizontalAlignment;
		private ButtonContentHorizontalAlignmentEnum _titleHorizontalAlignment;
		private ButtonIconTitlePositionEnum _iconTitlePosition;
		private PictStretch _iconStretch;
		private StartTypeEnum _startType;
		private uint _bpm;
		private AllowedBeatsEnum _allowedBeats;
		/// <summary>
		/// Set once by the constructor and used only in OnPropertyChanged.
		/// </summary>
		private IUndoRedoManager _undoRedoManager;

		/// <summary>
		/// With a null Button nothing is copied and every field keeps its value. Otherwise all 19
		/// properties are assigned through their setters, so with subscribers attached a refresh
		/// raises 19 PropertyChanged events, each in its own change group.
		/// </summary>
		public void UpdateFromModel()
		{
			if (Button == null)
			{
				return;
			}

			// растянуть по тактам
			TimeStretch = Button.TimeStretch;

			// тип кнопки
			ButtonType = Button.ButtonType;

			// Зациклить
			Loop = Button.LoopAll;

			// Цвет фона
			BackColor = Button.BackColor;

			// ширина.
			Width = Button.Width;

			// высота.
			Height = Button.Height;

			// форма кнопки.
			FigureType = Button.FigureType;

			// параметр формы кнопки
			FigureParameter = Button.FigureParameter;

			// значок кнопки
			IconPath = Button.IconPath;
			IconStretch = Button.IconStretch;

			// Цвет значка
			IconColor = Button.IconColor;

			// тип запуска
			StartType = Button.StartType;

			// темп
			Bpm = Button.Bpm;

			// Кол-во жумп бит
			AllowedBeats = Button.AllowedBeats;

			ContentPositioningMode = Button.ContentPositioningMode;
			IconTitlePosition = Button.IconTitlePosition;
			TitleHorizontalAlignment = Button.TitleHorizontalAlignment;
			IconHorizontalAlignment = Button.IconHorizontalAlignment;
			IconVerticalAlignment = Button.IconVerticalAlignment;
		}

		[GroupForItem("GroupCommon")]
		[PropertyItem("ButtonType", typeof(Resources))]
		public ButtonTypes ButtonType
		{
			get { return _buttonType; }
			// Setters do not compare with the old value, so assigning the same value still
			// notifies and opens a change group; the same holds for every property below.
			set { _buttonType = value; OnPropertyChanged(); }
		}

		[PropertyItem("ButtonTimeStretch", typeof(Resources))]
		[GroupForItem("GroupPlaybackSettings")]
		public bool? TimeStretch
		{
			get { return _timeStretch; }
			set { _timeStretch = value; OnPropertyChanged(); }
		}

		[PropertyItem("ButtonLoop", typeof(Resources))]
		[GroupForItem("GroupPlaybackSettings")]
		public bool Loop
		{
			get { return _loop; }
			set { _loop = value; OnPropertyChanged(); }
		}
		
		[GroupForItem("GroupPlaybackSettings")]
		[PropertyItem("ButtonStartType", typeof(Resources))]
		public StartTypeEnum StartType
		{
			get { return _startType; }
			set { _startType = value; OnPropertyChanged(); }
		}

		/// <summary>
		/// BackColor and IconColor name the same EditorId, IconPath names another, and the other
		/// properties set none.
		/// </summary>
		[PropertyItem("ButtonBackColor", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
		[GroupForItem("GroupCommon")]
		public uint BackColor
		{
			get { return _backColor; }
			set { _backColor = value; OnPropertyChanged(); }
		}

		[GroupForItem("GroupCommon")]
		[PropertyItem("ButtonWidth", typeof(Resources))]
		public double Width
		{
			get { return _width; }
			set { _width = value; OnPropertyChanged(); }
		}

		[PropertyItem("ButtonHeight", typeof(Resources))]
		[GroupForItem("GroupCommon")]
		public double Height
		{
			get { return _height; }
			set { _height = value; OnPropertyChanged(); }
		}

		[PropertyItem("ButtonFigureType", typeof(Resources))]
		[GroupForItem("GroupCommon")]
		public Figures FigureType
		{
			get { return _figureType; }
			set { _figureType = value; OnPropertyChanged(); }
		}

		[GroupForItem("GroupCommon")]
		[PropertyItem("ButtonFigureParameter", typeof(Resources))]
		public double FigureParameter
		{
			get { return _figureParameter; }
			set { _figureParameter = value; OnPropertyChanged(); }
		}

		[PropertyItem("ButtonIconPath", typeof(Resources), EditorId = "BriraVikVectorIconsEditorFactory")]
		[GroupForItem("GroupButtonIconSettings")]
		public string IconPath
		{
			get { return _iconPath; }
			set { _iconPath = value; OnPropertyChanged(); }
		}

		[PropertyItem("IconColor", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
		[GroupForItem("GroupButtonIconSettings")]
		public uint IconColor
		{
			get { return _iconColor; }
			set { _iconColor = value; OnPropertyChanged(); }
		}

		[PropertyItem("ButtonIconStretch", typeof(Resources))]
		[GroupForItem("GroupButtonIconSettings")]
		public PictStretch IconStretch
		{
			get { return _iconStretch; }
			set { _iconStretch = value; OnPropertyChanged(); }
		}

		[GroupForItem("GroupContentAlignment")]
		[PropertyItem("ContentPositioningMode", typeof(Resources))]
		public ContentPositioningModeEnum ContentPositioningMode
		{
			get { return _contentPositioningMode; }
			set { _contentPositioningMode = value; OnPropertyChanged(); }
		}

		[GroupForItem("GroupContentAlignment")]
		[PropertyItem("ButtonIconTitlePosition", typeof(Resources))]
		public ButtonIconTitlePositionEnum IconTitlePosition
		{
			get { return _iconTitlePosition; }
			set { _iconTitlePosition = value; OnPropertyChanged(); }
		}

		[GroupForItem("GroupContentAlignment")]
		[PropertyItem("ButtonTitleHorizontalAlignment", typeof(Resources))]
		public ButtonContentHorizontalAlignmentEnum TitleHorizontalAlignment
		{
			get { return _titleHorizontalAlignment; }
			set { _titleHorizontalAlignment = value; OnPropertyChanged(); }
		}

		[PropertyItem("ButtonIconHorizontalAlignment", typeof(Resources))]
		[GroupForItem("GroupContentAlignment")]
		public ButtonContentHorizontalAlignmentEnum IconHorizontalAlignment
		{
			get { return _iconHorizontalAlignment; }
			set { _iconHorizontalAlignment = value; OnPropertyChanged(); }
		}

		[GroupForItem("GroupContentAlignment")]
		[PropertyItem("ButtonIconVerticalAlignment", typeof(Resources))]
		public ButtonContentVerticalAlignmentEnum IconVerticalAlignment
		{
			get { return _iconVerticalAlignment; }
			set { _iconVerticalAlignment = value; OnPropertyChanged(); }
		}

		[PropertyItem("ButtonBpm", typeof(Resources))]
		[GroupForItem("GroupButtonBeatSettings")]
		public uint Bpm
		{
			get { return _bpm; }
			set { _bpm = value; OnPropertyChanged(); }
		}

		[GroupForItem("GroupButtonBeatSettings")]
		[PropertyItem("ButtonAllowedBeats", typeof(Resources))]
		public AllowedBeatsEnum AllowedBeats
		{
			get { return _allowedBeats; }
			set { _allowedBeats = value; OnPropertyChanged(); }
		}

		/// <summary>
		/// The handler is copied to a local before the null check so it cannot change between check
		/// and call. The change group is opened only when someone listens and is closed after all
		/// handlers have run, so their edits fall inside it.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string property_name = null)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				_undoRedoManager.StartGroupChanging(BriraVik.Properties.Resources.undoRedoGroupEditButton);
				handler(this, new PropertyChangedEventArgs(property_name));
				_undoRedoManager.StopGroupChanging();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
