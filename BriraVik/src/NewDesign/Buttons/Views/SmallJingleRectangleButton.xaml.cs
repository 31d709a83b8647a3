/*
 * Jingle button view with a rectangular outline and three optional overlay paths: an inner dark
 * pulse while playing, an outer blurred glow for the playing or next state, and a cleaning-mode
 * highlight. The outline geometry is computed into _shapePathData from the size given to
 * UpdateShapePathData and the page's button corner rounding. That geometry is shared by the
 * outline, the glow and the inner pulse. UpdatePlayingProgress drives both playing overlays from
 * the model's OriginalPlayingButton state, and NeedToUpdatePlayingItems forces them to be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using BriraVik.AnimationWork;
using BriraVik.NewDesign.Buttons.ViewModels;
using NJM.Model;
using BriraVik.NewDesign.Utils.Converters;
using BriraVik.NewDesign.Utils.ViewHelpers;

namespace BriraVik.NewDesign.Buttons.Views
{
    public sealed class SmallJingleRectangleButton : BaseButtonView
    {
        private Size _shapeSize;

        private Path _cleaningModeBlurPath;

        private Path _blurPath;

        private Path _shapeBlurPath;

        /// <summary>
        /// The state the inner pulse was last set up for. It is reset to None whenever the pulse
        /// path is rebuilt or removed, so the next update re-evaluates the animation.
        /// </summary>
        private ButtonStates _lastPlayingButtonState = ButtonStates.None;

        public SmallJingleRectangleButton()
        {
            CreateElements();
        }

        internal override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            base.OnDataContextChanged(sender, args);

            if (Model == null)
            {
                return;
            }

            Model.UpdateFullContent();
            Model.InvokeUpdateViewFullContent();
        }

        /// <summary>
        /// Does not call the base: it only applies the store's font sizes to the title, counter and
        /// back counter, then recomputes the shared geometry.
        /// </summary>
        internal override void UpdateButtonContentSize(BaseButtonViewModel model)
        {
            if (model.Title != null)
            {
                _titleTextBlock.FontSize = StoreProperties.Instance.UserButtonFontSize;
            }

            if (model.RightIconsArea != null)
            {
                _counterTextBlock.FontSize = StoreProperties.Instance.UserButtonCounterFontSize;
            }

            // The back counter needs both its model part and its text block, since the block may
            // not exist.
            if (model.ButtonBackCounterViewModel != null && _backCounterTextBlock != null)
            {
                _backCounterTextBlock.FontSize = StoreProperties.Instance.UserButtonFontSize;
            }

            UpdateShapePathData();
        }

        
        #region Update shape
        
        /// <summary>
        /// Cached outline geometry. It stays null until a model is present, and every overlay
        /// created later takes its Data from here.
        /// </summary>
        private Geometry _shapePathData;

        internal override void UpdatePlayingProgress(BaseButtonViewModel model)
        {
            base.UpdatePlayingProgress(model);

            // The inner pulse is updated before the outer glow; each handles its own adding and
            // removing.
            UpdateInsideBlurFigure(model);

            UpdateOutsideBlurFigure(model);
        }

        
        public void UpdateShapePathData(Size size)
        {
            _shapeSize = size;
            UpdateShapePathData();
        }

        /// <summary>
        /// Without a model, the previous geometry is kept and reapplied to whichever paths exist.
        /// </summary>
        private void UpdateShapePathData()
        {
            if (Model != null)
            {
                _shapePathData = CalculateShapeGeometry(Model, _shapeSize);
            }

            if (_shapePath != null)
            {
                _shapePath.Data = _shapePathData;
            }

            if (_blurPath != null)
            {
                _blurPath.Data = _shapePathData;
            }

            if (_shapeBlurPath != null)
            {
                _shapeBlurPath.Data = _shapePathData;
            }
        }

        #endregion

        #region Update Playing Items

        /// <summary>
        /// The corner radius comes from the model's page ButtonsCornerRound, and sizes are
        /// truncated to int, so a width of 80.6 becomes 80.
        /// </summary>
        private static Geometry CalculateShapeGeometry(BaseButtonViewModel model, Size size)
        {
            // Calculate shape geometry
            var borderPathDataGeometry =
                       FigureGeometryProvider.CalculateBorderPathDataGeometry(
                           new BorderPathParameters(Figures.Rectangle, (int)size.Width, (int)size.Height,
                               model.OriginalPage.ButtonsCornerRound, model.PathXParam, model.PathYParam));

            return borderPathDataGeometry;
        }
        #endregion

        #region blur items

        private void UpdateInsideBlurFigure(BaseButtonViewModel model)
        {
            if (model.OriginalPlayingButton != null)
            {
                // A requested rebuild discards the old pulse path so a fresh one is created with
                // the current geometry.
                if (model.NeedToUpdatePlayingItems)
                {
                    if (Children.Contains(_shapeBlurPath))
                    {
                        Children.Remove(_shapeBlurPath);
                    }

                    _shapeBlurPath = null;
                }

                if (_shapeBlurPath == null)
                {
                    _shapeBlurPath = new Path
                    {
                        Name = "ShapeBlurPath",
                        Opacity = 0.4,
                        Fill = Brushes.Black,
                        Data = _shapePathData,

                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch,
                        Stretch = Stretch.Fill,
                        Margin = new Thickness(-3)
                    };

                    // Spans 3 columns and 4 rows to cover the whole button grid; z-index -4 places
                    // it behind the content but above the glow at -10.
                    Grid.SetColumnSpan(_shapeBlurPath, 3);
                    Grid.SetRowSpan(_shapeBlurPath, 4);

                    Panel.SetZIndex(_shapeBlurPath, -4);

                    Children.Add(_shapeBlurPath);

                    // Resetting the state here makes the check below start or clear the animation
                    // on the new path.
                    _lastPlayingButtonState = ButtonStates.None;
                }

                // The animation is touched only when the state changes, so repeated updates with
                // the same state do not restart the pulse.
                if (_lastPlayingButtonState != model.OriginalPlayingButton.State)
                {
                    // State is tested as a flag set: any value that contains Playing counts, for
                    // example Playing combined with Next.
                    var hasPlayed = !((model.OriginalPlayingButton.State & ButtonStates.Playing) == 0);

                    // Passing null removes the pulse and leaves the fixed 0.4 opacity.
                    _shapeBlurPath.BeginAnimation(OpacityProperty, hasPlayed ? _shapeBlurPathOpacityAnimation : null);
                }

                _lastPlayingButtonState = model.OriginalPlayingButton.State;
            }
            else
            {
                if (_shapeBlurPath != null)
                {
                    if (Children.Contains(_shapeBlurPath))
                    {
                        Children.Remove(_shapeBlurPath);
                    }

                    _shapeBlurPath = null;
                    _lastPlayingButtonState = ButtonStates.None;
                }
            }
        }

        #region OutsideBlurFigure

        private static readonly ColorAnimation _cleaningModeColorAnimation = new ColorAnimation
        {
            Duration = TimeSpan.FromSeconds(1),
            RepeatBehavior = RepeatBehavior.Forever,
            AutoReverse = true
        };

        private void UpdateOutsideBlurFigure(BaseButtonViewModel model)
        {
            if (model.OriginalPlayingButton != null)
            {
                // A None state returns here before any removal, so an existing glow is kept.
                if (model.OriginalPlayingButton.State == ButtonStates.None)
                {
                    return;
                }

                if (model.NeedToUpdatePlayingItems)
                {
                    if (Children.Contains(_blurPath))
                    {
                        Children.Remove(_blurPath);
                    }

                    _blurPath = null;
                }

                // Once built, the glow stays until a rebuild is requested or the playing button
                // goes away; a later state change alone does not recolor it.
                if (_blurPath != null)
                {
                    return;
                }

                SolidColorBrush dataContextV1;
                SolidColorBrush dataContextV2;

                // The stroke is twice this radius and the margin is its negative, so with a radius
                // of 5 the path grows 5 pixels on each side and a 10 pixel stroke carries the blur
                // past the outline.
                var gRadius = StoreProperties.Instance.GaussianRadiusFigure;

                Double opacity1;
                Double opacity2;

                // Playing wins over Next when both flags are set; a state with neither flag
                // returns without creating a glow.
                if ((model.OriginalPlayingButton.State & ButtonStates.Playing) != 0)
                {
                    dataContextV1 =
                        new SolidColorBrush(
                            UintToBrushConverter.CreateColor(
                                StoreProperties.Instance.NowPlayingColor1,
                                UintToBrushConverter.ElementType.None));

                    dataContextV2 =
                        new SolidColorBrush(
                            UintToBrushConverter.CreateColor(
                                StoreProperties.Instance.NowPlayingColor2,
                                UintToBrushConverter.ElementType.None));

                    opacity1 = StoreProperties.Instance.OpacityPlaying1;
                    opacity2 = StoreProperties.Instance.OpacityPlaying2;
                }
                else if ((model.OriginalPlayingButton.State & ButtonStates.Next) != 0)
                {
                    dataContextV1 =
                        new SolidColorBrush(
                            UintToBrushConverter.CreateColor(
                                StoreProperties.Instance.NextPlayingColor1,
                                UintToBrushConverter.ElementType.None));

                    dataContextV2 =
                        new SolidColorBrush(
                            UintToBrushConverter.CreateColor(
                                StoreProperties.Instance.NextPlayingColor2,
                                UintToBrushConverter.ElementType.None));

                    opacity1 = StoreProperties.Instance.OpacityNext1;
                    opacity2 = StoreProperties.Instance.OpacityNext2;
                }
                else
                {
                    return;
                }

                // Fill and Stroke are the same brush object, so the interior and the edge always
                // show one color.
                _blurPath = new Path
                {
                    Name = "BlurPath",

                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    Stretch = Stretch.Fill,

                    Fill = dataContextV1,
                    Stroke = dataContextV1,
                    StrokeThickness = 2 * gRadius,
                    Margin = new Thickness(-1 * gRadius),

                    Data = _shapePathData,

                    Effect = new BlurEffect
                    {
                        KernelType = KernelType.Box,
                        RenderingBias = RenderingBias.Performance,
                        Radius = gRadius
                    },
                };

                // These static animations are shared by all instances, so their From and To are
                // rewritten from the chosen state's settings before each start.
                _blurPathOpacityAnimation.From = opacity1;
                _blurPathOpacityAnimation.To = opacity2;
                _blurPath.BeginAnimation(OpacityProperty, _blurPathOpacityAnimation);

                _blurPathColorAnimation.From = dataContextV1.Color;
                _blurPathColorAnimation.To = dataContextV2.Color;
                _blurPath.Fill.BeginAnimation(SolidColorBrush.ColorProperty, _blurPathColorAnimation);
                _blurPath.Stroke.BeginAnimation(SolidColorBrush.ColorProperty, _blurPathColorAnimation);

                // Z-index -10 keeps the glow behind every other child, the inner pulse included.
                Panel.SetZIndex(_blurPath, -10);

                Children.Add(_blurPath);
            }
            else
            {
                if (_blurPath != null)
                {
                    if (Children.Contains(_blurPath))
                    {
                        Children.Remove(_blurPath);
                    }

                    _blurPath = null;
                }
            }
        }

        /// <summary>
        /// The From and To shown here are overwritten before each use in UpdateOutsideBlurFigure.
        /// </summary>
        private static readonly DoubleAnimation _blurPathOpacityAnimation = new DoubleAnimation
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(1),
            RepeatBehavior = RepeatBehavior.Forever,
            AutoReverse = true
        };

        private static readonly ColorAnimation _blurPathColorAnimation = new ColorAnimation
        {
            From = Colors.Black,
            To = Colors.White,
            Duration = TimeSpan.FromSeconds(1),
            RepeatBehavior = RepeatBehavior.Forever,
            AutoReverse = true
        };

        /// <summary>
        /// Fades the inner pulse between transparent and 0.4 opacity once per second in each
        /// direction.
        /// </summary>
        private static readonly DoubleAnimation _shapeBlurPathOpacityAnimation = new DoubleAnimation
        {
            From = 0,
            To = 0.4,
            Duration = TimeSpan.FromSeconds(1),
            RepeatBehavior = RepeatBehavior.Forever,
            AutoReverse = true
        };

        #endregion

        /// <summary>
        /// The overlay is added once on entering cleaning mode and removed on leaving. Its geometry
        /// is computed from the model and the stored size rather than taken from the cached data,
        /// and it does not follow later size changes.
        /// </summary>
        public void UpdateCleaningModeHighlight(bool in_cleaning_mode)
        {
            if (Model == null)
            {
                return;
            }

            if (in_cleaning_mode && _cleaningModeBlurPath == null)
            {
                _cleaningModeBlurPath = new Path
                {
                    Name = "ShapeBlurPath",
                    Opacity = 0.4,
                    Fill = new SolidColorBrush(Colors.Transparent),
                    Data = CalculateShapeGeometry(Model, _shapeSize),

                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    Stretch = Stretch.Fill,
                    Margin = new Thickness(-3)
                };

                // Z-index 10 raises it above the content and the playing overlays; the -3 margin
                // makes it 3 pixels larger on each side.
                Panel.SetZIndex(_cleaningModeBlurPath, 10);

                var from = UintToBrushConverter.CreateColor(StoreProperties.Instance.UserbuttonCleaningMode1,
                    UintToBrushConverter.ElementType.None);

                var to = UintToBrushConverter.CreateColor(StoreProperties.Instance.UserbuttonCleaningMode2,
                    UintToBrushConverter.ElementType.None);

                _cleaningModeColorAnimation.From = from;
                _cleaningModeColorAnimation.To = to;

                _cleaningModeBlurPath.Fill.BeginAnimation(SolidColorBrush.ColorProperty, _cleaningModeColorAnimation);

                Children.Add(_cleaningModeBlurPath);
            }
            else if (!in_cleaning_mode && _cleaningModeBlurPath != null)
            {
                if (Children.Contains(_cleaningModeBlurPath))
                {
                    Children.Remove(_cleaningModeBlurPath);
                }

                _cleaningModeBlurPath = null;
            }
        }

        #endregion

    }
}
