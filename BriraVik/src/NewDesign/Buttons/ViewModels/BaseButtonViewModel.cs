/*
 * Turns one button of a page into bindable view state: sizes, colours, fonts, icons, border and
 * playback progress are computed from the button model (IButton), its page (IPage) and the global
 * StoreProperties. Grid coordinates from the model are scaled to pixels by the page area size
 * passed to SetButtonsAreaSize. OnSizeChanging works the other way, turning pixel drags into whole
 * grid cells that are clamped to the page and written back to the model. Handlers on the button,
 * page, fonts, store properties, next-button links and playing items redraw the button and report
 * edits to the layout's undo/redo manager. The view registers callbacks with SetUpdateViewActions,
 * which later run on the UI dispatcher, and Dispose drops those callbacks and the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NJM.Model;
using BriraVik.AnimationWork;
using BriraVik.Converters;
using BriraVik.NewDesign.Buttons.Model;
using BriraVik.NewDesign.Buttons.Utils;
using BriraVik.NewDesign.Buttons.ViewModels.Support;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.Pages;
using BriraVik.NewDesign.UndoRedoManagers;
using BriraVik.NewDesign.Utils;
using BriraVik.NewDesign.Utils.Converters;
using BriraVik.NewDesign.Utils.ImageUtils;
using BriraVik.NewDesign.Utils.ViewHelpers;
using BriraVik.Properties;

namespace BriraVik.NewDesign.Buttons.ViewModels
{
    using Resources = BriraVik.Properties.Resources;
	/// <summary>
	/// The constructor redraws once and subscribes to the button, page, page fonts,
	/// StoreProperties.Instance, playing items and next-button links, so Dispose must be called to
	/// detach those handlers when the view model is thrown away.
	/// </summary>
	public abstract class BaseButtonViewModel : BaseNotifier, IUndoRedoChangeable, IDisposable
	{
		/// <summary>
		/// One dictionary shared by every instance; it is looked up by key for
		/// SelectedButtonAreaStyle, LinkedButtonAreaStyle and ProgressBarPlaybackStyle.
		/// </summary>
		private static readonly ResourceDictionary _resource = new ResourceDictionary { Source = new Uri("/BriraVik;component/NewDesign/Buttons/Views/Resorces/ButtonResources.xaml", UriKind.RelativeOrAbsolute) };

		/// <summary>
		/// Seed for NewButtonID. Interlocked.Decrement returns the value after decrementing, so the
		/// first ID handed out is "-2", then "-3", and IDs stay negative and unique across threads.
		/// </summary>
		private static int _newButtonId = -1;

		private int _x;
		private int _y;
		private int _width;
		private int _height;
		private bool _hasChanges;
		private bool _selected;
		private Brush _borderBrush;
		private double _borderThickness;
		private Brush _backgroundBrush;
		private BitmapSource _iconImage;
		/// <summary>
		/// Pixel size of the page area; both stay zero until SetButtonsAreaSize, so any scaling
		/// done before that yields zero positions and sizes.
		/// </summary>
		private double _pageAreaHeight;
		private double _pageAreaWidth;
		private Geometry _borderPathData;
		private Visibility _visibility;
		private bool _hasInternalChanges;
		private Visibility _linkButtonsVisibility;
		/// <summary>
		/// True until InitOriginalButtonLabelsInfo first runs, which happens on the first real
		/// selection or on a handled Bpm/AllowedBeats change.
		/// </summary>
		private bool _needInitModel = true;

		protected BaseButtonViewModel(IButton original_button, PageViewModel page_view_model, LayoutViewModel layout)
		{
			if(original_button == null)
				throw new ArgumentNullException("original_button");
			if(page_view_model == null)
				throw new ArgumentNullException("page_view_model");
			// The page view model must already carry its page model, because every layout and font
			// calculation reads OriginalPage.
			if(page_view_model.OriginalPage == null)
				throw new NullReferenceException("page_view_model.OriginalPage");
			if (layout == null)
				throw new ArgumentNullException("layout");

			OriginalButton = original_button;
			OriginalPage = page_view_model.OriginalPage;
			ParrentPageViewModel = page_view_model;
			Layout = layout;

			// The sub-view-models are created before RedrawButton because UpdateFullContent writes
			// into all of them.
			LinkArea = new ButtonLinkAreaViewModel(this);
			LeftIconsArea = new LeftIconsAreaViewModel();
			RightIconsArea = new RightIconsAreaViewModel();
			Title = new ButtonTitleViewModel();
			ButtonBackCounterViewModel = new ButtonBackCounterViewModel(this);

			// The default Visibility value is Visible, so this runs a full recompute; with no view
			// actions registered yet, nothing is queued to the dispatcher, and with a zero page
			// area every pixel size comes out as 0.
			RedrawButton();
			SubscribeOnPropertyChanged();

			// Each link already on the button is watched and handed to the undo/redo manager;
			// AddNextButtonLink does the same for links added later, and Dispose unhooks them.
			foreach (ButtonLink link in OriginalButton.NextButtons)
			{
				link.PropertyChanged += NextButtonOnPropertyChanged;
				Layout.UndoRedoManager.AddToTrackedItems(link);
			}

			// Set only after the subscriptions are in place; while it is false, Bpm and
			// AllowedBeats changes on the button are neither copied to the labels info nor
			// redrawn.
			UpdateMainPhFromBeatSetting = true;
		}

		/// <summary>
		/// Any property change on a next-button link becomes an internal undo/redo change of this
		/// button, with UndoRedoButtonLinkAction as both the undo and the redo callback.
		/// </summary>
		private void NextButtonOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var buttonLink = sender as ButtonLink;
			Layout.UndoRedoManager.UpdateItemChanges(buttonLink, this, Resources.undoRedoEditButtonLink, ChangeType.Internal, this, UndoRedoButtonLinkAction, UndoRedoButtonLinkAction);
		}
		
		/// <summary>
		/// Runs after an undo or redo of a link edit: the layout redraws its link lines, then the
		/// page is opened and the button selected. The second argument is the view model passed as
		/// this in NextButtonOnPropertyChanged.
		/// </summary>
		private void UndoRedoButtonLinkAction(object o, object button_view_mode)
		{
			Layout.UpdateButtonsLinksView();

			var button = button_view_mode as BaseButtonViewModel;
			if (button == null)
				return;
			
			BaseButtonViewModel.OpenParentPageAndSelectCurrentButton(button);
		}

		private void RedrawButton()
		{
			// A hidden button is still redrawn when the model has a user position; otherwise
			// hidden buttons skip all work until a later change.
			bool is_visible = Visibility == Visibility.Visible || OriginalButton.UserButtonPosition.HasValue;
			if (!is_visible)
				return;

			UpdateFullContent();
			InvokeUpdateViewFullContent();
		}

		public void AddNextButtonLink(ButtonLink button_link)
		{
			// Mirrors the constructor's per-link setup so that new links report their edits to the
			// undo/redo manager as well.
			OriginalButton.NextButtons.Add(button_link);

			button_link.PropertyChanged += NextButtonOnPropertyChanged;
			Layout.UndoRedoManager.AddToTrackedItems(button_link);
		}

		public void RemoveNextButtonLink(ButtonLink button_link)
		{
			OriginalButton.NextButtons.Remove(button_link);
			// Detaches the handler so later edits of the removed link are no longer reported as
			// changes of this button.
			button_link.PropertyChanged -= NextButtonOnPropertyChanged;
		}

		public static void OpenParentPageAndSelectCurrentButton(BaseButtonViewModel button)
		{
			// The page view model is matched by reference to this button's page model; if the
			// layout has no such page, nothing is selected.
			var page = button.Layout.Pages.FirstOrDefault(p => p.OriginalPage == button.OriginalPage);
			if(page == null)
				return;

			// The page is only assigned when it differs, so an already open page is not set again
			// before the button is selected.
			if(!ReferenceEquals(button.Layout.SelectedPage, page))
				button.Layout.SelectedPage = page;

			button.Layout.SetSelectedButton(button);
		}

		/// <summary>
		/// Receives the pixel size of the area that holds the page's buttons; every pixel value in
		/// UpdateContentSize is derived from it.
		/// </summary>
		public void SetButtonsAreaSize(Size size)
		{
			_pageAreaWidth = size.Width;
			_pageAreaHeight = size.Height;

			RedrawButton();
		}

		private void UpdateContentSize()
		{
			// Guards the divisions below; with a zero grid dimension the previous pixel values are
			// kept.
			if (OriginalPage.GridWidth == 0 || OriginalPage.GridHeight == 0)
				return;

			// Pixels per grid cell on each axis. Example: an 800x600 area over a 16x12 grid gives
			// 50 px per cell, so a button at cell (2,3) sized 4x2 becomes X=100, Y=150, Width=200,
			// Height=100. The int casts truncate fractions.
			double grigDX = _pageAreaWidth / OriginalPage.GridWidth;
			double gridDY = _pageAreaHeight / OriginalPage.GridHeight;

			X = (int)(OriginalButton.LocationX * grigDX);
			Y = (int)(OriginalButton.LocationY * gridDY);
			Width = (int)(OriginalButton.Width * grigDX);
			Height = (int)(OriginalButton.Height * gridDY);

			// The figure parameter is one grid value scaled separately on each axis, so the border
			// shape follows non-square cells.
			PathXParam = (int)(OriginalButton.FigureParameter * grigDX);
			PathYParam = (int)(OriginalButton.FigureParameter * gridDY);

			// The button's own title size wins over the page font; it is raised to at least 1,
			// then scaled by cell height and 0.7. Example: size 2 with 50 px cells gives 2*50*0.7
			// = 70.
			var font_size = OriginalButton.TitleFontSize ?? OriginalPage.ButtonTextFont.FontSize;
			if (font_size < 1)
				font_size = 1;
			Title.ButtonTextFontSize = font_size * gridDY*.7;
			
			// The counter font comes from the page and the back-timer font from the button; both
			// are raised to at least 1 and scaled by cell height times 0.7 like the title.
			var counter_font_size = OriginalPage.ButtonCounterFont.FontSize > 1 ? OriginalPage.ButtonCounterFont.FontSize : 1;
			RightIconsArea.ButtonCounterFontSize = counter_font_size*gridDY*.7;

            var back_timer_font_size = OriginalButton.BackTimerFontSize > 1 ? OriginalButton.BackTimerFontSize : 1;
            ButtonBackCounterViewModel.BackTimerFontSize = back_timer_font_size * gridDY * .7;

            // Called last because the border path depends on the Width, Height and path parameters
            // set above.
            UpdateBorderParameters();
		}

		/// <summary>
		/// Inputs of the last border path; the geometry is rebuilt only when the new inputs differ,
		/// which avoids recomputing it on every redraw.
		/// </summary>
		private BorderPathParameters _oldBorderPathParameters;

		/// <summary>
		/// Chooses the border by priority: forced next highlight (Z 4), selection (Z 3), next link
		/// (Z 2), previous link (Z 2), an Awaiting state on the playing button (Z 3), otherwise the
		/// default stroke. The Z values decide which borders draw on top of overlapping buttons.
		/// </summary>
		internal void UpdateBorderParameters()
		{
			var new_border_path_parameters = new BorderPathParameters(
				OriginalButton.FigureType, 
				Width,
				Height,
				OriginalPage.ButtonsCornerRound, 
				PathXParam,
				PathYParam);

			if (_oldBorderPathParameters == null || !_oldBorderPathParameters.Equal(new_border_path_parameters))
			{
				BorderPathData = FigureGeometryProvider.CalculateBorderPathDataGeometry(new_border_path_parameters);
			}

			// Stored even when equal, so the next comparison is always against the latest inputs.
			_oldBorderPathParameters = new_border_path_parameters;

			if(ForceNextHighlight)
			{
				var color = StoreProperties.Instance.NextPlayingColor1;
				BorderBrush = UintToBrushConverter.CreateSolidColorBrush(color, UintToBrushConverter.ElementType.None);
				BorderThickness = StoreProperties.Instance.FigureStrokeThickness;
				Z = 4;
			}
			else if (Selected)
			{
				// Selection uses a fixed blue brush and a thickness of 4 regardless of the store
				// settings.
				BorderBrush = BrushFactory.Instance.Get(Color.FromRgb(0, 127, 255));
                BorderThickness = 2 * 2;
				Z = 3;
			}
			else if (LinkArea.IsNextButton)
			{
				var color = StoreProperties.Instance.NextPlayingColor1;
				BorderBrush = UintToBrushConverter.CreateSolidColorBrush(color, UintToBrushConverter.ElementType.None);
				BorderThickness = StoreProperties.Instance.FigureStrokeThickness;
				Z = 2;
			}
			else if (LinkArea.IsPreviousButton)
			{
				var color = StoreProperties.Instance.NowPlayingColor1;
				BorderBrush = UintToBrushConverter.CreateSolidColorBrush(color, UintToBrushConverter.ElementType.None);
				BorderThickness = StoreProperties.Instance.FigureStrokeThickness;
				Z = 2;
			}
			else if (OriginalPlayingButton != null && (OriginalPlayingButton.State & ButtonStates.Awaiting) != 0)
			{
				var color = StoreProperties.Instance.FigureStrokeAwaitingColor;
				BorderBrush = UintToBrushConverter.CreateSolidColorBrush(color, UintToBrushConverter.ElementType.None);
				BorderThickness = StoreProperties.Instance.FigureStrokeAwaitingThickness;
				Z = 3;
			}
			else
			{
				BorderBrush = UintToBrushConverter.CreateSolidColorBrush(StoreProperties.Instance.FigureStrokeColor, UintToBrushConverter.ElementType.None);
				BorderThickness = StoreProperties.Instance.FigureStrokeThickness;
				// With CustomZIndex set, the default branch leaves the Z value assigned elsewhere
				// untouched.
				if(!CustomZIndex)	
					Z = 1;
			}

			// The link-area style is chosen on its own: selection wins over linked, and the forced
			// next highlight does not change it.
			if (Selected)
			{
				LinkArea.SelectionControlStyle = (Style)_resource["SelectedButtonAreaStyle"];
			}
			else if (LinkArea.IsNextButton || LinkArea.IsPreviousButton)
			{
				LinkArea.SelectionControlStyle = (Style)_resource["LinkedButtonAreaStyle"];
			}
			else
			{
				LinkArea.SelectionControlStyle = null;
			}
		}

		/// <summary>
		/// Recomputes everything derived from the models and then calls UpdateContentSize and
		/// UpdateInteractiveContent, so a single call refreshes appearance, geometry, border and
		/// playback state.
		/// </summary>
		internal void UpdateFullContent()
		{
			// A button BackColor of 0 means the page's button colour is used; IconColor below
			// follows the same rule with the page text colour.
			BackgroundBrush = UintToBrushConverter.CreateSolidColorBrush(OriginalButton.BackColor != 0 ? OriginalButton.BackColor : OriginalPage.ButtonBackColor, UintToBrushConverter.ElementType.Button);
			Title.ButtonTextFontWeight = OriginalPage.ButtonTextFont.Bold ? FontWeights.Bold : FontWeights.Normal;
			Title.ButtonTextFontStyle = OriginalPage.ButtonTextFont.Italic ? FontStyles.Italic:FontStyles.Normal;

			// This size has a floor of 10, but UpdateContentSize at the end of this method sets
			// the title and counter font sizes again with its own formula whenever both grid
			// dimensions are non-zero, so those are the values the view ends up with.
			Title.ButtonTextFontSize = OriginalButton.TitleFontSize.HasValue
										   ? OriginalButton.TitleFontSize.Value*_pageAreaHeight/OriginalPage.GridHeight
										   : OriginalPage.ButtonTextFont.FontSize*_pageAreaHeight/OriginalPage.GridHeight;
			
			if (Title.ButtonTextFontSize < 10)
				Title.ButtonTextFontSize = 10;
			
			Title.ButtonTextForeground = UintToBrushConverter.CreateSolidColorBrush(OriginalPage.ButtonTextColor, UintToBrushConverter.ElementType.ButtonTextForeground);
			Title.ButtonTextFontFamily = OriginalPage.ButtonTextFont.FaceName;
			Title.TitleText = OriginalButton.Title;

			Title.HorizontalAlignment = ButtonContentAlignmentHelper.GetTitleHorizontalAlignment(OriginalPage, OriginalButton);
			
			IconVerticalAlignment = ButtonContentAlignmentHelper.GetIconVerticalAlignment(OriginalPage, OriginalButton);
			IconHorizontalAlignment = ButtonContentAlignmentHelper.GetIconHorizontalAlignment(OriginalPage, OriginalButton);

			IconAboveTitle = ButtonContentAlignmentHelper.GetIconAboveTitle(OriginalPage, OriginalButton);
			
			RightIconsArea.ButtonCounterFontWeight = OriginalPage.ButtonCounterFont.Bold ? FontWeights.Bold : FontWeights.Normal;
			RightIconsArea.ButtonCounterFontStyle = OriginalPage.ButtonCounterFont.Italic ? FontStyles.Italic : FontStyles.Normal;
			RightIconsArea.ButtonCounterFontSize = OriginalPage.ButtonCounterFont.FontSize*_pageAreaHeight/OriginalPage.GridHeight;
			if (RightIconsArea.ButtonCounterFontSize < 10)
				RightIconsArea.ButtonCounterFontSize = 10;
			RightIconsArea.ButtonCounterFontFamily = OriginalPage.ButtonCounterFont.FaceName;

			RightIconsArea.ButtonTextForeground = UintToBrushConverter.CreateSolidColorBrush(OriginalPage.ButtonTextColor, UintToBrushConverter.ElementType.ButtonTextForeground);

			// A non-null TimeStretch on the button overrides the page value.
			RightIconsArea.TimeStretch = OriginalButton.TimeStretch ?? OriginalPage.TimeStretch;

            // The back timer may not exceed the track. Example: BackTimerMaxValue 5 and Duration
            // 120 gives 5.999 s; BackTimerMaxValue 5 and Duration 3.5 gives 3.5 s.
            ButtonBackCounterViewModel.BackTimerMaxTime = TimeSpan.FromSeconds(Math.Min(OriginalButton.BackTimerMaxValue + 0.999, OriginalButton.Duration));

			// Each small icon needs both the button flag and the matching global setting; images
			// are fetched only for visible icons, so a hidden icon keeps whatever image it had
			// before.
			LeftIconsArea.DropImageVisibility = OriginalButton.ButtonType == ButtonTypes.Drop && StoreProperties.Instance.ShowIconDrop ? Visibility.Visible : Visibility.Collapsed;
			LeftIconsArea.OverImageVisibility = OriginalButton.ButtonType == ButtonTypes.Over && StoreProperties.Instance.ShowIconOver ? Visibility.Visible : Visibility.Collapsed;
			LeftIconsArea.FaderImageVisibility = OriginalButton.Sliderable && StoreProperties.Instance.ShowIconFader ? Visibility.Visible : Visibility.Collapsed;
			RightIconsArea.LoopImageVisibility = OriginalButton.LoopAll && StoreProperties.Instance.ShowIconLoop ? Visibility.Visible : Visibility.Collapsed;

			if (LeftIconsArea.DropImageVisibility == Visibility.Visible)
				LeftIconsArea.DropImage = ImageFactory.Instance.GetBitmapImage("vIcon_NJM_Drop", OriginalPage.ButtonTextColor);
			if (LeftIconsArea.OverImageVisibility == Visibility.Visible)
				LeftIconsArea.OverImage = ImageFactory.Instance.GetBitmapImage("vIcon_NJM_Over", OriginalPage.ButtonTextColor);
            if (LeftIconsArea.FaderImageVisibility == Visibility.Visible)
                LeftIconsArea.FaderImage = ImageFactory.Instance.GetBitmapImage("vIcon_NJM_Fader", OriginalPage.ButtonTextColor);
            if (RightIconsArea.LoopImageVisibility == Visibility.Visible)
				RightIconsArea.LoopImage = ImageFactory.Instance.GetBitmapImage("vIcon_NJM_Loop", OriginalPage.ButtonTextColor);

			// BeatPlayerChannelDefault means the page's channel is used; channels A to D show a
			// tinted 20x20 icon and any other value hides it.
			var button_beat_channel = OriginalButton.BeatPlayerChannel == BeatPlayerChannelEnum.BeatPlayerChannelDefault ?
									OriginalPage.BeatPlayerChannel : OriginalButton.BeatPlayerChannel;
			switch (button_beat_channel)
			{
				case BeatPlayerChannelEnum.BeatPlayerChannelA:
					RightIconsArea.AirChannelImageSource = ImageFactory.Instance.GetBitmapImage("System_AirChannelA", OriginalPage.ButtonTextColor, 20, 20);
					RightIconsArea.AirChannelImageVisibility = Visibility.Visible;
					break;
				case BeatPlayerChannelEnum.BeatPlayerChannelB:
					RightIconsArea.AirChannelImageSource = ImageFactory.Instance.GetBitmapImage("System_AirChannelB", OriginalPage.ButtonTextColor, 20, 20);
					RightIconsArea.AirChannelImageVisibility = Visibility.Visible;
					break;
				case BeatPlayerChannelEnum.BeatPlayerChannelC:
					RightIconsArea.AirChannelImageSource = ImageFactory.Instance.GetBitmapImage("System_AirChannelC", OriginalPage.ButtonTextColor, 20, 20);
					RightIconsArea.AirChannelImageVisibility = Visibility.Visible;
					break;
				case BeatPlayerChannelEnum.BeatPlayerChannelD:
					RightIconsArea.AirChannelImageSource = ImageFactory.Instance.GetBitmapImage("System_AirChannelD", OriginalPage.ButtonTextColor, 20, 20);
					RightIconsArea.AirChannelImageVisibility = Visibility.Visible;
					break;
				default:
					RightIconsArea.AirChannelImageSource = null;
					RightIconsArea.AirChannelImageVisibility = Visibility.Collapsed;
					break;
			}
			
			var icon_color = OriginalButton.IconColor == 0 ? OriginalPage.ButtonTextColor : OriginalButton.IconColor;

			IconImage = ImageFactory.Instance.GetBitmapImage(OriginalButton.IconPath, icon_color);
            
			// Runs after the appearance values so that the pixel geometry and font sizes it
			// computes are the final ones.
			UpdateContentSize();
			
			UpdateInteractiveContent();
		}

		/// <summary>
		/// Raises a change on every set, even with the same geometry; UpdateBorderParameters only
		/// assigns it when the path inputs change.
		/// </summary>
		public Geometry BorderPathData
		{
			get { return _borderPathData; }
			set
			{
				_borderPathData = value;
				OnPropertyChanged("BorderPathData");
			}
		}

		public VerticalAlignment IconVerticalAlignment { get; set; }
		public HorizontalAlignment IconHorizontalAlignment { get; set; }
		public bool IconAboveTitle { get; set; }
		
		/// <summary>
		/// false maps to Hidden, not Collapsed, so the button keeps its layout slot; the getter is
		/// true only for Visible.
		/// </summary>
		public bool IsVisible
		{
			get { return Visibility == Visibility.Visible; }
			set { Visibility = value ? Visibility.Visible : Visibility.Hidden; }
		}

		#region IsVisible

		/// <summary>
		/// Changing visibility only notifies the view; content is refreshed later by RedrawButton,
		/// which is skipped while the button is not visible.
		/// </summary>
		public Visibility Visibility
		{
			get { return _visibility; }
			set
			{
				if (_visibility == value)
					return;

				_visibility = value;
				OnPropertyChanged("Visibility");
			}
		}
		#endregion

		#region X

		public int X
		{
			get { return _x; }
			set
			{
				if (_x == value)
					return;

				_x = value;
				OnPropertyChanged("X");
			}
		}

		#endregion

		#region Y

		public int Y
		{
			get { return _y; }
			set
			{
				if (_y == value)
					return;

				_y = value;
				OnPropertyChanged("Y");
			}
		}

		#endregion

		#region Z

		/// <summary>
		/// Starts at 1, the same level as the default branch of UpdateBorderParameters.
		/// </summary>
		private int _z = 1;
		public int Z
		{
			get { return _z; }
			set
			{
				if (_z == value)
					return;

				_z = value;
				OnPropertyChanged("Z");
			}
		}

		#endregion

		#region Width

		public int Width
		{
			get { return _width; }
			set
			{
				if (_width == value)
					return;

				_width = value;
				OnPropertyChanged("Width");
			}
		}

		#endregion

		#region Height

		public int Height
		{
			get { return _height; }
			set
			{
				if (_height == value)
					return;

				_height = value;
				OnPropertyChanged("Height");
			}
		}

		#endregion

		#region BorderBrush

		public Brush BorderBrush
		{
			get { return _borderBrush; }
			set
			{
				_borderBrush = value;
				OnPropertyChanged("BorderBrush");
			}
		}

		#endregion

		#region BorderThickness

		public double BorderThickness
		{
			get { return _borderThickness; }
			set
			{
				_borderThickness = value;
				OnPropertyChanged("BorderThickness");
			}
		}

		#endregion

		#region BackgroundBrush

		public Brush BackgroundBrush
		{
			get { return _backgroundBrush; }
			set
			{
				_backgroundBrush = value;
				OnPropertyChanged("BackgroundBrush");
			}
		}

		#endregion

		#region IconImage

		public BitmapSource IconImage
		{
			get { return _iconImage; }
			set
			{
				_iconImage = value;
				OnPropertyChanged("IconImage");
			}
		}

		#endregion

		private Visibility _hasChangesVisibility = Visibility.Collapsed;

		#region HasChanges

		/// <summary>
		/// The setter runs its side effects even when the value does not change: it updates the
		/// marker visibility and makes the parent page recompute its own change flag.
		/// </summary>
		public bool HasChanges
		{
			get { return _hasChanges; }
			private set
			{
				_hasChanges = value;
				HasChangesVisibility = _hasChanges ? Visibility.Visible : Visibility.Collapsed;
				ParrentPageViewModel.UpdateHasChanges();
				OnPropertyChanged("HasChanges");
			}
		}

		#endregion

		#region HasInternalChanges

		/// <summary>
		/// Setting this propagates straight into HasChanges and from there to the parent page.
		/// </summary>
		public bool HasInternalChanges
		{
			get { return _hasInternalChanges; }
			set
			{
				_hasInternalChanges = value;
				UpdateHasChanges();
			}
		}

		#endregion

		public void UpdateHasChanges()
		{
			HasChanges = HasInternalChanges;
		}

		public void ResetHasChanges()
		{
			HasInternalChanges = false;
			UpdateHasChanges();
		}

		#region Selected

		/// <summary>
		/// Selecting a button while content move mode is on only turns that mode off and returns,
		/// leaving it unselected, so a second selection is needed. The new state reaches the view
		/// through InvokeUpdateViewInteractiveContent, which re-runs UpdateBorderParameters on the
		/// dispatcher.
		/// </summary>
		public bool Selected
		{
			get { return _selected; }
			set
			{
                if (_selected == value)
                    return;
                if (value)
                {
                    if (ContentMoveMode != ContentMoveModeEnum.Disabled)
                    {
                        ContentMoveMode = ContentMoveModeEnum.Disabled;
                        InvokeUpdateViewFullContent();
                        return;
                    }
                }
                _selected = value;
                // The first real selection initialises the button from its labels info and starts
                // undo tracking of the button model.
                if (_needInitModel)
                    InitOriginalButtonLabelsInfo();

                InvokeUpdateViewInteractiveContent();
            }
		}

		#endregion

		#region LinkButtonsVisibility

		public Visibility LinkButtonsVisibility
		{
			get { return _linkButtonsVisibility; }
			set
			{
				_linkButtonsVisibility = value;
				OnPropertyChanged("LinkButtonsVisibility");
			}
		}

		#endregion

		#region HasChangesVisibility

		public Visibility HasChangesVisibility
		{
			get { return _hasChangesVisibility; }
			set
			{
				_hasChangesVisibility = value;
				OnPropertyChanged("HasChangesVisibility");
			}
		}

		#endregion

		#region PathXParam
		/// <summary>
		/// Set by UpdateContentSize from FigureParameter and passed into the border path
		/// parameters.
		/// </summary>
		public int PathXParam { get; private set; }

		#endregion

		#region PathYParam
		public int PathYParam { get; private set; }

		#endregion

        /// <summary>
        /// Disabled is the default value, so a new button starts with no content being moved.
        /// </summary>
        internal enum ContentMoveModeEnum { Disabled, MoveTitle, MoveIcon }
        private ContentMoveModeEnum _contentMoveMode;
        /// <summary>
        /// Способ перемещения контента кнопки
        /// </summary>
        internal ContentMoveModeEnum ContentMoveMode
        {
            get { return _contentMoveMode; }
            set
            {
                if (_contentMoveMode == value)
                    return;
                _contentMoveMode = value;
                // Any change of the mode queues a full view refresh.
                InvokeUpdateViewFullContent();
            }
        }

        public ButtonBackCounterViewModel ButtonBackCounterViewModel { get; private set; }

        #region ProgressBarPlaybackStyle
        /// <summary>
        /// These playback properties raise no change notification; their values reach the view only
        /// when an update action runs, and each action receives this view model.
        /// </summary>
        public Style ProgressBarPlaybackStyle { get; set; }

        #endregion
        #region ProgressBarPlaybackType
        public ProgressBarStyle ProgressBarType { get; set; }
        #endregion

        #region PlayingSongPersent
        public double PlayingSongPositionPersent { get; set; }

        #endregion

        #region IsPlaying
        public bool IsPlaying { get; set; }
        #endregion

        /// <summary>
        /// Set by a State change of the playing button or a ButtonsCornerRound change in the store;
        /// each queued view action clears it after it runs.
        /// </summary>
        public bool NeedToUpdatePlayingItems { get; set; }

		/// <summary>
		/// Highest priority in UpdateBorderParameters; set and cleared only through
		/// SetForceNextHighlight and ResetForceNextHighlight.
		/// </summary>
		public bool ForceNextHighlight { get; private set; }

		#region OriginalButton property
		private IPlayingButton _originalPlayingButton;
		/// <summary>
		/// Assigning the same instance is ignored; otherwise the handler moves from the old object
		/// to the new one and the playback state and border are refreshed at once.
		/// </summary>
		public IPlayingButton OriginalPlayingButton
		{
			get { return _originalPlayingButton; }
			set
			{
				if (ReferenceEquals(value, _originalPlayingButton))
					return;
				if (_originalPlayingButton != null)
					_originalPlayingButton.PropertyChanged -= OriginalPlayingButton_OnPropertyChanged;
				_originalPlayingButton = value;
				if (_originalPlayingButton != null)
					_originalPlayingButton.PropertyChanged += OriginalPlayingButton_OnPropertyChanged;
				UpdateInteractiveContent();
				InvokeUpdateViewInteractiveContent();

				OnPropertyChanged("OriginalPlayingButton");
			}
		}

		/// <summary>
		/// Every property change of the playing button refreshes playback state; a State change
		/// also sets NeedToUpdatePlayingItems, but only when the parent page is found, and then the
		/// page redraws its playing highlight.
		/// </summary>
		private void OriginalPlayingButton_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateInteractiveContent();
			InvokeUpdateViewInteractiveContent();

			var parent_page = Layout.Pages.FirstOrDefault(x => ReferenceEquals(x.OriginalPage, OriginalPage));
			if(parent_page == null)
				return;

			if(e.PropertyName == "State")
				NeedToUpdatePlayingItems = true;
			parent_page.UpdatePlayingHighlight();
		}

	    /// <summary>
	    /// IsPlaying needs State to equal exactly Playing. While playing, the duration label shows
	    /// the remaining time and the progress is position over duration, e.g. 30 of 120 s gives
	    /// 0.25; a near-zero duration gives 0 instead of dividing.
	    /// </summary>
	    private void UpdateInteractiveContent()
	    {
            var playingButton = OriginalPlayingButton;
            IsPlaying = playingButton != null && playingButton.State == ButtonStates.Playing;

	        ProgressBarType = StoreProperties.Instance.ProgressBarStyle;
            // The playback style is loaded lazily from the shared resources the first time the
            // button plays and then kept.
            if (IsPlaying && ProgressBarPlaybackStyle == null)
                ProgressBarPlaybackStyle = (Style)_resource["ProgressBarPlaybackStyle"];

            RightIconsArea.Duratation = IsPlaying && playingButton != null ? TimeSpan.FromSeconds(playingButton.PlayDuration - playingButton.PlayPosition) : TimeSpan.FromSeconds(OriginalButton.Duration);
            PlayingSongPositionPersent = IsPlaying && playingButton != null && Math.Abs(playingButton.PlayDuration) > 0.00001 ? playingButton.PlayPosition / playingButton.PlayDuration : 0;

            ButtonBackCounterViewModel.Update();
	    }

	    /// <summary>
	    /// The border is recomputed at once and again when the queued interactive update runs on
	    /// the dispatcher.
	    /// </summary>
	    public void SetForceNextHighlight()
		{
			ForceNextHighlight = true;
			UpdateBorderParameters();
			InvokeUpdateViewInteractiveContent();
		}

		public void ResetForceNextHighlight()
		{
			ForceNextHighlight = false;
			UpdateBorderParameters();
			InvokeUpdateViewInteractiveContent();
		}

		#endregion

		#region UpdateView actions
		/// <summary>
		/// View callbacks; they are combined with +=, so calling SetUpdateViewActions twice leaves
		/// both sets of callbacks registered.
		/// </summary>
		private Action<BaseButtonViewModel> _updateViewFullContentAction;
		private Action<BaseButtonViewModel> _updateViewContentSizeAction;
		private Action<BaseButtonViewModel> _updateViewInteractiveContentAction;

		public void SetUpdateViewActions(Action<BaseButtonViewModel> update_full_content, Action<BaseButtonViewModel> update_interactive_content, Action<BaseButtonViewModel> update_content_size)
		{
			_updateViewFullContentAction += update_full_content;
			_updateViewInteractiveContentAction += update_interactive_content;
			_updateViewContentSizeAction += update_content_size;
			// Redraws after registering so the newly attached view receives a full update straight
			// away.
			RedrawButton();
		}
		
        internal void InvokeUpdateViewFullContent()
        {
            // The delegate is copied first so that Dispose clearing the field between the check
            // and the call cannot break it; an action that is already queued still runs after
            // Dispose.
            var action = _updateViewFullContentAction;
            if (action != null)
            {
                // BeginInvoke only queues the work, so the action reads the view model's state as
                // it is when the dispatcher runs it, not as it was when queued.
                Layout.DispatcherUI.BeginInvoke(new Action(() =>
                {
                    action(this);
                    NeedToUpdatePlayingItems = false;
                }));
            }
        }

		internal void InvokeUpdateViewInteractiveContent()
		{
			var action = _updateViewInteractiveContentAction;
			if (action != null)
			{
				// Queued at Render priority, and UpdateBorderParameters runs again on the UI
				// thread just before the view action so the border matches the latest selection
				// and link state.
				Layout.DispatcherUI.BeginInvoke(new Action(() =>
				{
					UpdateBorderParameters();
					action(this);
					NeedToUpdatePlayingItems = false;
				}), System.Windows.Threading.DispatcherPriority.Render);
			}
		}

		internal void InvokeUpdateViewContentSize()
		{
			var action = _updateViewContentSizeAction;
			if (action != null)
			{
				Layout.DispatcherUI.BeginInvoke(new Action(() =>
					{
						action(this);
                        NeedToUpdatePlayingItems = false;
					}));
			}
		}
		#endregion

		public IButton OriginalButton { get; private set; }
		public IPage OriginalPage { get; private set; }
		public PageViewModel ParrentPageViewModel { get; private set; }
		public LayoutViewModel Layout { get; private set; }

		#region Sectors viewModels

		public ButtonLinkAreaViewModel LinkArea { get; private set; }
		public LeftIconsAreaViewModel LeftIconsArea { get; private set; }
		public RightIconsAreaViewModel RightIconsArea { get; private set; }
		public ButtonTitleViewModel Title { get; private set; }

		#endregion

		/// <summary>
		/// Each read returns a new negative ID; see _newButtonId.
		/// </summary>
		public static string NewButtonID
		{
			get { return Interlocked.Decrement(ref _newButtonId).ToString(); }
		}

		#region OnSizeChanging
		/// <summary>
		/// Applies a pixel drag to the model. Deltas are turned into whole grid cells by truncating
		/// toward zero, so a drag shorter than one cell changes nothing. Each variant clamps its
		/// edges to the selected page's grid and keeps width and height at least 1. Returns false
		/// with no selected page or an out-of-page result; otherwise it writes the model and queues
		/// a size update.
		/// </summary>
		public bool OnSizeChanging(ResizeVariants variant, double delta_x, double delta_y)
		{
			int dx = (int)(delta_x / Layout.GridCellWidth);
			int dy = (int)(delta_y / Layout.GridCellHeight);

			// The starting point is the model's grid values, not the pixel properties, so repeated
			// calls work in grid units.
			int x = (int)OriginalButton.LocationX;
			int y = (int)OriginalButton.LocationY;
			int w = (int)OriginalButton.Width;
			int h = (int)OriginalButton.Height;

            if (Layout.SelectedPage == null) return false;
            
            int pageWidth = (int)Layout.SelectedPage.OriginalPage.GridWidth;
            int pageHeight = (int)Layout.SelectedPage.OriginalPage.GridHeight;

			switch (variant)
			{
				// Move keeps the size and pushes the button back inside. Example: a 16-wide grid,
				// x=11, w=4, dx=+3 gives x=14, and 14+4 > 16 resets x to 12.
				case ResizeVariants.Move:
					x += dx;
					y += dy;
					if (x < 0)
						x = 0;
					if (y < 0)
						y = 0;
					if ((x + w) > pageWidth)
						x = pageWidth - w;
					if ((y + h) > pageHeight)
						y = pageHeight - h;
					break;

				// The right and bottom edges stay fixed here. Example: w=3 and dx=+5 would give
				// width -2, so dx is cut to 2, which moves x by 2 and leaves w=1.
				case ResizeVariants.TopLeft:
					if (x + dx < 0)
						dx = -x;
					if (y + dy < 0)
						dy = -y;
					if (w - dx < 1)
						dx = w - 1;
					if (h - dy < 1)
						dy = h - 1;

					x += dx;
					y += dy;
					w -= dx;
					h -= dy;
					break;

				case ResizeVariants.TopRight:
					if (y + dy < 0)
						dy = -y;
					if (w + dx < 1)
						dx = 1 - w;
					if (h - dy < 1)
						dy = h - 1;
					if (x + w + dx > pageWidth)
						dx = -w + pageWidth - x;

					y += dy;
					w += dx;
					h -= dy;
					break;

				case ResizeVariants.BottomLeft:
					if (x + dx < 0)
						dx = -x;
					if (y + h + dy > pageHeight)
						dy = pageHeight - y - h;
					if (w - dx < 1)
						dx = w - 1;
					if (h + dy < 1)
						dy = -h + 1;

					x += dx;
					w -= dx;
					h += dy;
					break;

				case ResizeVariants.BottomRight:
					if (x + w + dx > pageWidth)
						dx = pageWidth - x - w;
					if (y + h + dy > pageHeight)
						dy = pageHeight - y - h;
					if (w + dx < 1)
						dx = 1 - w;
					if (h + dy < 1)
						dy = 1 - h;

					w += dx;
					h += dy;
					break;

				case ResizeVariants.MiddleLeft:
					if (x + dx < 0)
						dx = -x;
					if (w - dx < 1)
						dx = w - 1;

					x += dx;
					w -= dx;
					break;

				case ResizeVariants.MiddleRight:
					if (w + dx < 1)
						dx = 1 - w;
					if (x + w + dx > pageWidth)
						dx = pageWidth - x - w;

					w += dx;
					break;

				case ResizeVariants.MiddleTop:
					if (y + dy < 0)
						dy = -y;
					if (h - dy < 1)
						dy = h - 1;

					y += dy;
					h -= dy;
					break;

				case ResizeVariants.MiddleBottom:
					if (h + dy < 1)
						dy = 1 - h;
					if (y + h + dy > pageHeight)
						dy = pageHeight - y - h;

					h += dy;
					break;
			}
			// Catches what the variants do not clamp: a button wider than the page in Move gets a
			// negative x (w=20 on a 16-wide grid gives x=-4), so the drag is rejected.
			bool is_normal = x >= 0 && y >= 0 && x + w <= pageWidth && y + h <= pageHeight;
			if (!is_normal)
				return false;

			// While the flag is set, the model's change events are still recorded for undo/redo
			// but do not trigger a redraw; the single UpdateContentSize below redraws once after
			// all four writes.
			_ignoreOriginalOnPropertyChanged = true;

			// The casts to uint hold because the check above proved x and y are not negative.
			OriginalButton.LocationX = (uint)x;
			OriginalButton.LocationY = (uint)y;
			OriginalButton.Width = w;
			OriginalButton.Height = h;

			_ignoreOriginalOnPropertyChanged = false;

			UpdateContentSize();
			InvokeUpdateViewContentSize();
			return true;
		}

		/// <summary>
		/// FigureParameter has no case in OnSizeChanging, so that variant writes the current values
		/// back unchanged and returns true when they fit the page.
		/// </summary>
		public enum ResizeVariants
		{
			TopLeft,
			TopRight,
			BottomLeft,
			BottomRight,
			MiddleTop,
			MiddleBottom,
			MiddleLeft,
			MiddleRight,
			Move,
			FigureParameter
		}
		#endregion
		
		/// <summary>
		/// Set around the view model's own writes to the button model: Bpm and AllowedBeats events
		/// are dropped entirely, other button events are recorded for undo/redo but not redrawn,
		/// and store events are ignored.
		/// </summary>
		private bool _ignoreOriginalOnPropertyChanged;
		
		#region Label model
		/// <summary>
		/// Copies labels info into the button under the ignore flag, so the Bpm or AllowedBeats
		/// events this raises cannot re-enter the Bpm/AllowedBeats branch of
		/// OriginalButtonOnPropertyChanged; then it hands the button model to the undo/redo
		/// manager.
		/// </summary>
		private void InitOriginalButtonLabelsInfo()
		{
			_ignoreOriginalOnPropertyChanged = true;
			LabelsInfoHelper.UpdateButtonFromLabelsInfo(OriginalButton);
			Layout.UndoRedoManager.AddToTrackedItems(OriginalButton);
			_ignoreOriginalOnPropertyChanged = false;
			_needInitModel = false;
		}
		#endregion

		#region Dispose pattern

        public bool UpdateMainPhFromBeatSetting { get; set; }

		public bool Disposed { get; private set; }
		/// <summary>
		/// Clears the view callbacks so later Invoke calls queue nothing, then detaches from the
		/// models, the playing button and every next-button link. Subclasses that override it are
		/// expected to call this base method.
		/// </summary>
		public virtual void Dispose()
		{
			Disposed = true;

			_updateViewFullContentAction = null;
			_updateViewContentSizeAction = null;
			_updateViewInteractiveContentAction = null;

			UnsubscribeOnPropertyChanged();
            var originalPlayingButton = _originalPlayingButton;
            if (originalPlayingButton != null)
                originalPlayingButton.PropertyChanged -= OriginalPlayingButton_OnPropertyChanged;

            foreach (ButtonLink link in OriginalButton.NextButtons)
			{
				link.PropertyChanged -= NextButtonOnPropertyChanged;
			}
		}

		#endregion

		public bool CustomZIndex { get; set; }

        public bool NeedConvertContentToCustomMode { get; set; }

        #region OnPropertyChanged methods

        /// <summary>
        /// Page properties that change a button's look; page changes not listed here are ignored by
        /// OriginalPageOnPropertyChanged.
        /// </summary>
        private readonly List<String> _pageDependentProps = new List<String>
			{
				"ButtonsCornerRound",
				"ButtonBackColor",
                "ButtonTextColor",
                "ButtonTextFont",
                "ButtonCounterFont",
				"ContentPositioningMode",
				"IconTitlePosition",
				"TitleVerticalAlignment",
				"TitleHorizontalAlignment",
				"IconHorizontalAlignment",
				"IconVerticalAlignment",
                "BeatPlayerChannel"
			};

		private void SubscribeOnPropertyChanged()
		{
			OriginalButton.PropertyChanged += OriginalButtonOnPropertyChanged;
			OriginalPage.PropertyChanged += OriginalPageOnPropertyChanged;
			OriginalPage.ButtonTextFont.PropertyChanged += OriginalPageFontOnPropertyChanged;
            OriginalPage.ButtonCounterFont.PropertyChanged += OriginalPageFontOnPropertyChanged;
			StoreProperties.Instance.PropertyChanged += StorePropertiesOnPropertyChanged;
			// A button without a PlayingItems collection gets no collection or item handlers.
			if (OriginalButton.PlayingItems != null)
			{
				OriginalButton.PlayingItems.CollectionChanged += PlayingItemsOnCollectionChanged;
				foreach (var item in OriginalButton.PlayingItems)
					item.PropertyChanged += PlayingItemOnPropertyChanged;
			}
		}

		private void UnsubscribeOnPropertyChanged()
		{
			OriginalButton.PropertyChanged -= OriginalButtonOnPropertyChanged;
			OriginalPage.PropertyChanged -= OriginalPageOnPropertyChanged;
			OriginalPage.ButtonTextFont.PropertyChanged -= OriginalPageFontOnPropertyChanged;
            OriginalPage.ButtonCounterFont.PropertyChanged -= OriginalPageFontOnPropertyChanged;
			StoreProperties.Instance.PropertyChanged -= StorePropertiesOnPropertyChanged;
			if (OriginalButton.PlayingItems != null)
			{
				OriginalButton.PlayingItems.CollectionChanged -= PlayingItemsOnCollectionChanged;
				foreach (var item in OriginalButton.PlayingItems)
					item.PropertyChanged -= PlayingItemOnPropertyChanged;
			}
		}

		private void OriginalPageFontOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RedrawButton();
		}

		private void OriginalButtonOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(_ignoreOriginalOnPropertyChanged)
				if(e.PropertyName == "Bpm" || e.PropertyName == "AllowedBeats")
					return;

			// Every button change except Duration becomes an undo/redo step whose undo and redo
			// reopen the page and reselect this button.
			if(e.PropertyName != "Duration")
				Layout.UndoRedoManager.UpdateItemChanges(OriginalButton, this, Resources.undoRedoEditButton, ChangeType.Internal, this, _showPageAction, _showPageAction);

			#region Redraw if it needed

			if(_ignoreOriginalOnPropertyChanged)
				return;

			// Same visibility rule as RedrawButton; for a nullable value, != null is the same test
			// as HasValue.
			bool is_visible = Visibility == Visibility.Visible || OriginalButton.UserButtonPosition != null;
			if (!is_visible)
				return;

			switch (e.PropertyName)
			{
				case "ContentPositioningMode":
					// Only flags the content for conversion; the break still leads on to a full
					// redraw.
					NeedConvertContentToCustomMode = true;
					break;
				case "Bpm":
				case "AllowedBeats":
					{
						// Beat edits go into the labels info instead of a redraw: HasChanges is
						// set when new values were stored, the labels info is read back into the
						// button, and the layout refreshes the selected button's view.
						if(!UpdateMainPhFromBeatSetting)
							return;
						bool new_values_has_set = LabelsInfoHelper.SetPropertyToLabelsInfo(OriginalButton, e.PropertyName);
						if (new_values_has_set)
							HasChanges = true;
						InitOriginalButtonLabelsInfo();
						Layout.UpdateSelectedButtonView();
						return;
					}
			}

			RedrawButton();
			#endregion
		}

		/// <summary>
		/// A field initializer cannot capture this, so the view model to show arrives as the second
		/// argument from the undo/redo manager.
		/// </summary>
		readonly Action<object, object> _showPageAction = (ob, bvm) =>
		{
			var bvm_as_bbvm = bvm as BaseButtonViewModel;
			if(bvm_as_bbvm == null) return;
			
			BaseButtonViewModel.OpenParentPageAndSelectCurrentButton(bvm_as_bbvm);
		};

		private void OriginalPageOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_pageDependentProps.Contains(e.PropertyName))
				RedrawButton();
		}

		/// <summary>
		/// Every store setting change redraws the button; a corner-round change also asks for the
		/// playing items to be refreshed.
		/// </summary>
		private void StorePropertiesOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(_ignoreOriginalOnPropertyChanged)
				return;

			if (e.PropertyName == "ButtonsCornerRound")
				NeedToUpdatePlayingItems = true;

			RedrawButton();
		}

		/// <summary>
		/// Keeps per-item subscriptions in step with the collection by unhooking removed
		/// PlayingItem entries and hooking added ones.
		/// </summary>
		private void PlayingItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (var oldItem in e.OldItems)
				{
					var playingItem = oldItem as PlayingItem;
					if (playingItem == null)
						return;
					playingItem.PropertyChanged -= PlayingItemOnPropertyChanged;
				}
			}
			if (e.NewItems != null)
			{
				foreach (var oldItem in e.NewItems)
				{
					var playingItem = oldItem as PlayingItem;
					if (playingItem == null)
						return;
					playingItem.PropertyChanged += PlayingItemOnPropertyChanged;
				}
			}
		}

		private void PlayingItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var playingItem = sender as PlayingItem;
			if (playingItem == null)
				return;

			// Main turning on opens an undo group before the edit is recorded, and Main turning
			// off closes it afterwards, so when one item's Main turns on and another's turns off
			// in that order, both edits form a single undo step.
			if (e.PropertyName == "Main" && playingItem.Main)
				(Layout.UndoRedoManager as IGroupChanging).StartGroupChanging();

			Layout.UndoRedoManager.UpdateItemChanges(playingItem, this, Resources.undoRedoEditPlayItem);

			if (e.PropertyName == "Main" && !playingItem.Main)
				Layout.UndoRedoManager.StopGroupChanging();
		}

		#endregion

	}
}
