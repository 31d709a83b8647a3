/*
 * Shows a jingle button whose icon and title sit in an inner grid spanning the button's first
 * three columns and rows, and draws its playing state with two extra paths behind it: a pulsing
 * dark shape for the inside and a blurred, colour-cycling outline for the outside. The view model
 * pushes content, size and progress through the overridden update methods, and both model size
 * updates and inner-grid resizes re-run icon and title placement through
 * ButtonContentPositionHelper. When the model's content move mode becomes MoveIcon or MoveTitle, a
 * ResizableFrame is laid over the inner grid, and a translucent oversized rectangle catches clicks
 * elsewhere to leave the mode. Frame drags write offsets, as fractions of the grid, back to the
 * original button, grouped for undo/redo from drag begin to drag end.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using NJM.Model;
using BriraVik.AnimationWork;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Buttons.Model;
using BriraVik.NewDesign.Buttons.Views.Support;
using BriraVik.NewDesign.UndoRedoManagers;
using BriraVik.NewDesign.Utils.Converters;

namespace BriraVik.NewDesign.Buttons.Views
{
	/// <summary>
	/// Interaction logic for JingleButtonView.xaml
	/// </summary>
	public partial class JingleButtonView
	{
		/// <summary>
		/// Static, so one instance is shared by every view; it pulses the inside shape between
		/// transparent and 0.4 opacity over one second, back and forth forever.
		/// </summary>
		private static readonly DoubleAnimation _shapeBlurPathOpacityAnimation = new DoubleAnimation {
																										From = 0d,
																										To = 0.4,
																										Duration = TimeSpan.FromSeconds(1),
																										RepeatBehavior = RepeatBehavior.Forever,
																										AutoReverse = true
																									};

		/// <summary>
		/// Outer glow opacity pulse; its From and To are overwritten with the playing or next
		/// values just before each start in UpdateOutsideBlurFigure.
		/// </summary>
		private static readonly DoubleAnimation _blurPathOpacityAnimation = new DoubleAnimation {
																									From = 1d,
																									To = 0d,
																									Duration = TimeSpan.FromSeconds(1),
																									RepeatBehavior = RepeatBehavior.Forever,
																									AutoReverse = true
																								};

		/// <summary>
		/// Colour cycle for the outer glow's brush; its From and To are likewise replaced per state
		/// before it starts.
		/// </summary>
		private static readonly ColorAnimation _blurPathColorAnimation = new ColorAnimation {
																								From = Colors.Black,
																								To = Colors.White,
																								Duration = TimeSpan.FromSeconds(1),
																								RepeatBehavior = RepeatBehavior.Forever,
																								AutoReverse = true
																							};

		private Image _iconImage;
		private Path _blurPath;
		private Path _shapeBlurPath;
		/// <summary>
		/// Playing state seen on the previous progress update, so the inside pulse is started or
		/// stopped only when the state changes; it is reset to None whenever the inside shape is
		/// created or dropped.
		/// </summary>
		private ButtonStates _lastPlayingButtonState;
		private Grid _imageGrid;
		/// <summary>
		/// Drag frame over the element being moved; it is set only while the move mode is MoveIcon
		/// or MoveTitle.
		/// </summary>
		private ResizableFrame _resizableFrame;
		/// <summary>
		/// Translucent rectangle reaching 4000 units past each edge, shown during a move mode so
		/// that a press outside the content ends that mode.
		/// </summary>
		private Rectangle _hideAnotherButtonsRectangle;
		/// <summary>
		/// Move mode last applied to this view; it is compared with the model's mode to decide
		/// whether the frame must be rebuilt.
		/// </summary>
		private BaseButtonViewModel.ContentMoveModeEnum _contentMoveMode;


		public JingleButtonView()
		{
			InitializeComponent();

			// Caps the three shared animations at 20 frames per second; every constructor repeats
			// this on the same static objects.
			Timeline.SetDesiredFrameRate(_shapeBlurPathOpacityAnimation, 20);
			Timeline.SetDesiredFrameRate(_blurPathOpacityAnimation, 20);
			Timeline.SetDesiredFrameRate(_blurPathColorAnimation, 20);

			CreateElements();

			// Top-left alignment makes the title's margin its position inside the inner grid,
			// which is how the resizable frame reads it back.
			_titleTextBlock.HorizontalAlignment = HorizontalAlignment.Left;
			_titleTextBlock.VerticalAlignment = VerticalAlignment.Top;
		}

		internal override sealed void UpdateButtonContentSize(BaseButtonViewModel model)
		{
			base.UpdateButtonContentSize(model);

			// The outline and the inside playing shape share the model's border geometry, so both
			// follow a size change.
			_shapePath.Data = model.BorderPathData;
			if (_shapeBlurPath != null) {
				_shapeBlurPath.Data = model.BorderPathData;
			}

			// One-shot conversion: if the button still uses automatic placement, the helper
			// switches it to manual positioning from the current layout; the flag is cleared
			// either way, so this runs once.
			if(model.NeedConvertContentToCustomMode) {
				if(model.OriginalButton.ContentPositioningMode == ContentPositioningModeEnum.Automatic) {
					ButtonContentPositionHelper.ApplyManuallyContentPositioningMode(
																					model, _iconImage, _titleTextBlock, 
																					_imageGrid, _titleTextBlock.ActualHeight
																				);
				}
				model.NeedConvertContentToCustomMode = false;
			}

			// The frame is rebuilt only when the mode has changed since the last call.
			if(model.ContentMoveMode != _contentMoveMode) {
				UpdateContentMoveMode(model);
			}

			// Placement is deferred to ApplicationIdle so it reads ActualWidth and ActualHeight
			// values that layout has already settled, including the title height that icon
			// placement uses.
			Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, 
									new Action(delegate {
														UpdateImagePosition(model);
														UpdateTitlePosition(model);
									}));
		}

		internal override sealed void UpdateButtonFullContent(BaseButtonViewModel model)
		{
			base.UpdateButtonFullContent(model);
			// Maps the title's horizontal alignment to text alignment; Center and any other value,
			// such as Stretch, centre the text.
			switch(model.Title.HorizontalAlignment) {
				case HorizontalAlignment.Left:
					_titleTextBlock.TextAlignment = TextAlignment.Left;
					break;
				case HorizontalAlignment.Right:
					_titleTextBlock.TextAlignment = TextAlignment.Right;
					break;
				case HorizontalAlignment.Center:
				default:
					_titleTextBlock.TextAlignment = TextAlignment.Center;
					break;
			}

			_iconImage.Source = model.IconImage;

			// Ends with a size update so geometry, move mode and positions are refreshed after the
			// content changes.
			UpdateButtonContentSize(model);
		}

		internal override sealed void CreateElements()
		{
			//grid for holding icon and title
			_imageGrid = new Grid {
									HorizontalAlignment = HorizontalAlignment.Stretch, 
									VerticalAlignment = VerticalAlignment.Stretch
								};
			Grid.SetColumn(_imageGrid, 0);
			Grid.SetColumnSpan(_imageGrid, 3);
			Grid.SetRow(_imageGrid, 0);
			Grid.SetRowSpan(_imageGrid, 3);
			// Any resize of the inner grid re-places icon and title, because their positions
			// depend on its size.
			_imageGrid.SizeChanged += ImageGridOnSizeChanged;

			base.CreateElements();

			//image
			_iconImage = new Image {
									HorizontalAlignment = HorizontalAlignment.Left, 
									VerticalAlignment = VerticalAlignment.Top, 
									Name = "IconImage", 
									Stretch = Stretch.Uniform
									};
			// High-quality scaling keeps the icon smooth as it is resized.
			RenderOptions.SetBitmapScalingMode(_iconImage, BitmapScalingMode.HighQuality);
			_imageGrid.Children.Add(_iconImage);

			_elementsGrid.Children.Add(_imageGrid);
		}

		private void ImageGridOnSizeChanged(object sender, SizeChangedEventArgs size_changed_event_args)
		{
			UpdateImagePosition(Model);
			UpdateTitlePosition(Model);
		}

		internal override sealed void CreateBackCounter()
		{
			base.CreateBackCounter();
			if(_backCounterBorder != null) {
				// Negative top and right margins push the back counter 15 units past the button's
				// top-right corner.
				_backCounterBorder.Margin = new Thickness(0d, -15d, -15d, 0d);
			}
		}

		internal override sealed void AddTitleTextBlockToGrid()
		{
			// The title goes into the inner grid rather than the button's own grid, so it is laid
			// out together with the icon.
			_imageGrid.Children.Add(_titleTextBlock);
		}

		internal override sealed void UpdatePlayingProgress(BaseButtonViewModel model)
		{
			base.UpdatePlayingProgress(model);
			UpdateInsideBlurFigure(model);
			UpdateOutsideBlurFigure(model);
		}

		/// <summary>
		/// Keeps the inside playing shape in step with the original playing button: it is created
		/// on demand, rebuilt when the model asks for refreshed playing items, and removed when no
		/// playing button is set. Its opacity pulse runs only while the state includes the Playing
		/// flag.
		/// </summary>
		private void UpdateInsideBlurFigure(BaseButtonViewModel model)
		{
			if(model.OriginalPlayingButton != null) {
				if(model.NeedToUpdatePlayingItems) {
					if(Children.Contains(_shapeBlurPath)) {
						Children.Remove(_shapeBlurPath);
					}
					_shapeBlurPath = null;
				}

				if(_shapeBlurPath == null) {
					// Drawn 3 units beyond each edge, spanning four rows, and set behind the
					// content at Z -4.
					_shapeBlurPath = new Path {
												Name = "ShapeBlurPath",
												Opacity = 0.4,
												Fill = Brushes.Black,
												Data = model.BorderPathData,
												HorizontalAlignment = HorizontalAlignment.Stretch,
												VerticalAlignment = VerticalAlignment.Stretch,
												Stretch = Stretch.Fill,
												Margin = new Thickness(-3d)
											};
					Grid.SetColumnSpan(_shapeBlurPath, 3);
					Grid.SetRowSpan(_shapeBlurPath, 4);
					Panel.SetZIndex(_shapeBlurPath, -4);
					Children.Add(_shapeBlurPath);
					// Resetting to None lets the check below start the pulse on the new shape
					// whenever the current state is not None.
					_lastPlayingButtonState = ButtonStates.None;
				}

				if(_lastPlayingButtonState != model.OriginalPlayingButton.State) {
					bool start_animaition = (model.OriginalPlayingButton.State & ButtonStates.Playing) != 0;
					// Passing null to BeginAnimation removes the running animation, so the opacity
					// falls back to its local value of 0.4.
					_shapeBlurPath.BeginAnimation(OpacityProperty, start_animaition ? _shapeBlurPathOpacityAnimation : null);
				}

				_lastPlayingButtonState = model.OriginalPlayingButton.State;
			}
			else {
				if(_shapeBlurPath != null) {
					if(Children.Contains(_shapeBlurPath)) {
						Children.Remove(_shapeBlurPath);
					}
					_shapeBlurPath = null;

					_lastPlayingButtonState = ButtonStates.None;
				}
			}
		}

		/// <summary>
		/// Places the icon, then the title, then aligns the frame with whichever element is being
		/// moved. An icon laid out 14 units wide is collapsed, because either side below 15 hides
		/// it.
		/// </summary>
		private void UpdateImagePosition(BaseButtonViewModel model)
		{
			if(model.IconImage != null) {
				ButtonContentPositionHelper.UpdateIconPosition(_iconImage, _imageGrid, model, _titleTextBlock.ActualHeight);
				_iconImage.Visibility = _iconImage.Height < 15 || _iconImage.Width < 15 ? Visibility.Collapsed : Visibility.Visible;

				if(_resizableFrame != null && _contentMoveMode == BaseButtonViewModel.ContentMoveModeEnum.MoveIcon) {
					// Locks the frame's resize to the source image's aspect ratio; a 200 by 100
					// image gives 2.
					_resizableFrame.Ratio = model.IconImage.Width / model.IconImage.Height;
					// While a drag is in progress the frame drives the position, so it is not
					// pushed back from the layout.
					if(!_resizableFrame.IsDragTracking) {
						_resizableFrame.SetPosition(
										new Area(_iconImage.Margin.Left, _iconImage.Margin.Top, 
													_iconImage.ActualWidth, _iconImage.ActualHeight),
										new Area(0d, 0d, DoubleHelper.ToZeroIfNan(_imageGrid.ActualWidth, 0d), DoubleHelper.ToZeroIfNan(_imageGrid.ActualHeight, 0d))
							);
					}
				}
			}

			ButtonContentPositionHelper.UpdateTitlePosition(_titleTextBlock, _imageGrid, model);
			if(_resizableFrame != null && _contentMoveMode == BaseButtonViewModel.ContentMoveModeEnum.MoveTitle && !_resizableFrame.IsDragTracking) {
				_resizableFrame.SetPosition(
									new Area(_titleTextBlock.Margin.Left, _titleTextBlock.Margin.Top, 
												_titleTextBlock.ActualWidth, _titleTextBlock.ActualHeight),
									new Area(0d, 0d, DoubleHelper.ToZeroIfNan(_imageGrid.ActualWidth, 0d), DoubleHelper.ToZeroIfNan(_imageGrid.ActualHeight, 0d))
						);
			}
		}

		/// <summary>
		/// Same title placement as the end of UpdateImagePosition, without touching the icon.
		/// </summary>
		private void UpdateTitlePosition(BaseButtonViewModel model)
		{
			ButtonContentPositionHelper.UpdateTitlePosition(_titleTextBlock, _imageGrid, model);
			if(_resizableFrame != null && !_resizableFrame.IsDragTracking && _contentMoveMode == BaseButtonViewModel.ContentMoveModeEnum.MoveTitle) {
				_resizableFrame.SetPosition(
									new Area(_titleTextBlock.Margin.Left, _titleTextBlock.Margin.Top, 
												_titleTextBlock.ActualWidth, _titleTextBlock.ActualHeight),
									new Area(0d, 0d, DoubleHelper.ToZeroIfNan(_imageGrid.ActualWidth, 0d), DoubleHelper.ToZeroIfNan(_imageGrid.ActualHeight, 0d))
						);
			}
		}

		/// <summary>
		/// Tears down the frame and click-catcher left by the previous mode, then builds new ones
		/// for MoveTitle or MoveIcon. All five handlers are removed whichever were attached, since
		/// removing an unattached handler has no effect.
		/// </summary>
		private void UpdateContentMoveMode(BaseButtonViewModel model)
		{
			if(_contentMoveMode != BaseButtonViewModel.ContentMoveModeEnum.Disabled) {
				if(_resizableFrame != null) {
					_resizableFrame.DragBegin -= ResizableFrameOnDragBegin;
					_resizableFrame.DragDelta -= IconFrameOnDragDelta;
					_resizableFrame.DragDelta -= TitleFrameOnDragDelta;
					_resizableFrame.DragEnd -= IconFrameOnDragEnd;
					_resizableFrame.DragEnd -= TitleFrameOnDragEnd;
					if(_imageGrid.Children.Contains(_resizableFrame)) {
						_imageGrid.Children.Remove(_resizableFrame);
					}
					_resizableFrame = null;
				}

				if(Children.Contains(_hideAnotherButtonsRectangle)) {
					Children.Remove(_hideAnotherButtonsRectangle);
				}
				_hideAnotherButtonsRectangle = null;

				// Leaving a move mode reselects the button and returns it to normal z-order.
				if(model.ContentMoveMode == BaseButtonViewModel.ContentMoveModeEnum.Disabled) {
					model.Selected = true;
					model.CustomZIndex = false;
				}
			}
			if(model.ContentMoveMode == BaseButtonViewModel.ContentMoveModeEnum.MoveTitle
				|| model.ContentMoveMode == BaseButtonViewModel.ContentMoveModeEnum.MoveIcon) 
			{
				_hideAnotherButtonsRectangle = new Rectangle {
																Margin = new Thickness(-4000d),
																Fill = Brushes.Green,
																Opacity = 0.2
															};
				// A press anywhere on the rectangle switches the model's mode back to Disabled.
				_hideAnotherButtonsRectangle.PreviewMouseDown += (s, e) => { model.ContentMoveMode = BaseButtonViewModel.ContentMoveModeEnum.Disabled; };
				// Z -10 keeps the rectangle behind the button's own children while it covers the
				// area around them.
				Panel.SetZIndex(_hideAnotherButtonsRectangle, -10);
				Children.Add(_hideAnotherButtonsRectangle);

				// The frame starts as an empty area; the next icon or title placement moves it
				// onto the element.
				Area previous_position = new Area(0d, 0d, 0d, 0d);
				Area limits = new Area(0, 0, (int)_imageGrid.Width, (int)_iconImage.Height);
				_resizableFrame = new ResizableFrame(previous_position, limits, FrameType.Collapsed, 1d);
				_imageGrid.Children.Add(_resizableFrame);

				// While content is being moved, the button is deselected and raised to Z 3 under
				// custom z-order.
				model.Selected = false;
				model.CustomZIndex = true;
				model.Z = 3;

				if(model.ContentMoveMode == BaseButtonViewModel.ContentMoveModeEnum.MoveTitle) {
					// The title frame only moves, while the icon frame below only resizes
					// uniformly.
					_resizableFrame.SetType(FrameType.MoveOnly);
					_resizableFrame.DragBegin += ResizableFrameOnDragBegin;
					_resizableFrame.DragDelta += TitleFrameOnDragDelta;
					_resizableFrame.DragEnd += TitleFrameOnDragEnd;
				}
				else if(model.ContentMoveMode == BaseButtonViewModel.ContentMoveModeEnum.MoveIcon) {
					_resizableFrame.SetType(FrameType.UniformResizeOnly);
					_resizableFrame.DragBegin += ResizableFrameOnDragBegin;
					_resizableFrame.DragDelta += IconFrameOnDragDelta;
					_resizableFrame.DragEnd += IconFrameOnDragEnd;
				}
			}
			
			_contentMoveMode = model.ContentMoveMode;
		}

		/// <summary>
		/// Opens an undo/redo group so that all the deltas of one drag undo as a single step; the
		/// drag-end handlers close it. With no button view model as data context, nothing is
		/// opened.
		/// </summary>
		private void ResizableFrameOnDragBegin(object sender, EventArgs event_args)
		{
			BaseButtonViewModel model = DataContext as BaseButtonViewModel;
			if(model == null) {
				return;
			}

			((IGroupChanging)model.Layout.UndoRedoManager).StartGroupChanging(null);
		}

		private void IconFrameOnDragEnd(object sender, EventArgs args)
		{
			BaseButtonViewModel model = DataContext as BaseButtonViewModel;
			if(model == null) {
				return;
			}

			// Re-places the icon from the stored offsets before closing the group opened at drag
			// begin.
			ButtonContentPositionHelper.UpdateIconPosition(_iconImage, _imageGrid, model, _titleTextBlock.ActualHeight);
			model.Layout.UndoRedoManager.StopGroupChanging();
		}

		private void IconFrameOnDragDelta(object sender, DragChangedEventArgs args)
		{
			BaseButtonViewModel model = DataContext as BaseButtonViewModel;
			if(model == null) {
				return;
			}

			// Icon offsets are fractions of the free travel, not of the grid. Example: grid 200
			// wide, icon 50 wide at X 75 gives 75 / (200 - 50) = 0.5, so 0 is flush left and 1 is
			// flush right whatever the icon size. An icon as wide as the grid has no free travel
			// and stores 0.
			double free_width = DoubleHelper.ToZeroIfNan(_imageGrid.ActualWidth, 0d) - args.NewPosition.Width;
			double free_height = DoubleHelper.ToZeroIfNan(_imageGrid.ActualHeight, 0d) - args.NewPosition.Height;
			model.OriginalButton.IconCustomLeftOffset = free_width > 0d ? args.NewPosition.X / free_width : 0d;
			model.OriginalButton.IconCustomTopOffset = free_height > 0d ? args.NewPosition.Y / free_height : 0d;
			// Size is stored as a fraction of the grid: 50 of 200 gives 0.25.
			model.OriginalButton.IconCustomWidth = args.NewPosition.Width / DoubleHelper.ToZeroIfNan(_imageGrid.ActualWidth, 0d);
			model.OriginalButton.IconCustomHeight = args.NewPosition.Height / DoubleHelper.ToZeroIfNan(_imageGrid.ActualHeight, 0d);
		}

		private void TitleFrameOnDragEnd(object sender, EventArgs args)
		{
			// Snaps the frame back onto the title's laid-out margin and size, turning NaN sizes
			// into 0.
			_resizableFrame.SetPosition(
								new Area(_titleTextBlock.Margin.Left, _titleTextBlock.Margin.Top, 
											DoubleHelper.ToZeroIfNan(_titleTextBlock.ActualWidth, 0d), DoubleHelper.ToZeroIfNan(_titleTextBlock.ActualHeight, 0d)),
								new Area(0d, 0d, DoubleHelper.ToZeroIfNan(_imageGrid.ActualWidth, 0d), DoubleHelper.ToZeroIfNan(_imageGrid.ActualHeight, 0d))
				);

			BaseButtonViewModel model = DataContext as BaseButtonViewModel;
			if(model != null) {
				model.Layout.UndoRedoManager.StopGroupChanging();
			}
		}

		private void TitleFrameOnDragDelta(object sender, DragChangedEventArgs args)
		{
			BaseButtonViewModel model = DataContext as BaseButtonViewModel;
			if(model == null) {
				return;
			}

			// Title offsets store the frame's centre as a fraction of the grid. Example: X 40,
			// width 60, grid 200 gives (40 + 30) / 200 = 0.35.
			model.OriginalButton.TitleCustomLeftOffset = (args.NewPosition.X + args.NewPosition.Width / 2d) / DoubleHelper.ToZeroIfNan(_imageGrid.ActualWidth, 0d);
			model.OriginalButton.TitleCustomTopOffset = (args.NewPosition.Y + args.NewPosition.Height / 2d) / DoubleHelper.ToZeroIfNan(_imageGrid.ActualHeight, 0d);
		}

		/// <summary>
		/// Builds the blurred outer glow once for a playing or next state and keeps it until the
		/// model asks for refreshed playing items or the playing button is cleared. A None state
		/// returns early and leaves any existing glow in place; a state with neither the Playing
		/// nor the Next flag adds nothing.
		/// </summary>
		private void UpdateOutsideBlurFigure(BaseButtonViewModel model)
		{
			if(model.OriginalPlayingButton != null) {
				if(model.OriginalPlayingButton.State == ButtonStates.None) {
					return;
				}

				if(model.NeedToUpdatePlayingItems) {
					if(Children.Contains(_blurPath)) {
						Children.Remove(_blurPath);
					}
					_blurPath = null;
				}

				if(_blurPath != null) {
					return;
				}

				// The blur radius sets the glow's size, stroke and margin alike.
				double blur_radius = StoreProperties.Instance.GaussianRadiusFigure;

				SolidColorBrush from_color_brush;
				SolidColorBrush to_color_brush;
				double from_opacity;
				double to_opacity;
				// Playing takes priority over Next when both flags are set.
				if((model.OriginalPlayingButton.State & ButtonStates.Playing) != 0) {
					from_color_brush = new SolidColorBrush(UintToBrushConverter.CreateColor(StoreProperties.Instance.NowPlayingColor1, UintToBrushConverter.ElementType.None));
					to_color_brush = new SolidColorBrush(UintToBrushConverter.CreateColor(StoreProperties.Instance.NowPlayingColor2, UintToBrushConverter.ElementType.None));
					from_opacity = StoreProperties.Instance.OpacityPlaying1;
					to_opacity = StoreProperties.Instance.OpacityPlaying2;
				}
				else if((model.OriginalPlayingButton.State & ButtonStates.Next) != 0) {
					from_color_brush = new SolidColorBrush(UintToBrushConverter.CreateColor(StoreProperties.Instance.NextPlayingColor1, UintToBrushConverter.ElementType.None));
					to_color_brush = new SolidColorBrush(UintToBrushConverter.CreateColor(StoreProperties.Instance.NextPlayingColor2, UintToBrushConverter.ElementType.None));
					from_opacity = StoreProperties.Instance.OpacityNext1;
					to_opacity = StoreProperties.Instance.OpacityNext2;
				}
				else {
					return;
				}

				// With a radius of 10, the path spreads 10 units past each edge and is stroked 20
				// wide, giving the blur room to fade outward.
				_blurPath = new Path {
										Name = "BlurPath",
										HorizontalAlignment = HorizontalAlignment.Stretch,
										VerticalAlignment = VerticalAlignment.Stretch,
										Stretch = Stretch.Fill,
										Fill = from_color_brush,
										Stroke = from_color_brush,
										StrokeThickness = 2d * blur_radius,
										Margin = new Thickness(-1 * blur_radius),
										Data = model.BorderPathData,
										Effect = new BlurEffect {
																	KernelType = KernelType.Box, 
																	RenderingBias = RenderingBias.Performance, 
																	Radius = blur_radius
																}
									};

				// Opacity runs between the two values stored for this state.
				_blurPathOpacityAnimation.From = from_opacity;
				_blurPathOpacityAnimation.To = to_opacity;
				_blurPath.BeginAnimation(OpacityProperty, _blurPathOpacityAnimation);

				
				_blurPathColorAnimation.From = from_color_brush.Color;
				_blurPathColorAnimation.To = to_color_brush.Color;
				// Fill and stroke hold one brush instance, so their colours cycle in step.
				_blurPath.Fill.BeginAnimation(SolidColorBrush.ColorProperty, _blurPathColorAnimation);
				_blurPath.Stroke.BeginAnimation(SolidColorBrush.ColorProperty, _blurPathColorAnimation);

				// Z -10 puts the glow behind both the inside shape at -4 and the content.
				Panel.SetZIndex(_blurPath, -10);
				Children.Add(_blurPath);
			}
			else {
				// Once the playing button is cleared, the glow is removed so a new one is built on
				// the next play.
				if(_blurPath != null) {
					if(Children.Contains(_blurPath)) {
						Children.Remove(_blurPath);
					}
					_blurPath = null;
				}
			}
		}
	}
}
