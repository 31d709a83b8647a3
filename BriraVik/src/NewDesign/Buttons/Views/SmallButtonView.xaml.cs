/*
 * Small user-button view that draws a rectangular shape path and an optional pulsing cleaning-mode
 * overlay. The constructor builds the elements, and a DataContext change makes the new view model
 * rebuild its full content and notify the view. The outline is a rectangle computed from the size
 * last passed to UpdateShapePathData, the store's corner radius and the model's path parameters.
 * It is recomputed when that size or the content size changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using BriraVik.AnimationWork;
using BriraVik.NewDesign.Buttons.ViewModels;
using NJM.Model;
using BriraVik.NewDesign.Utils.Converters;
using BriraVik.NewDesign.Utils.ViewHelpers;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace BriraVik.NewDesign.Buttons.Views
{
    public sealed class SmallButtonView : BaseButtonView
    {
        public SmallButtonView()
        {
            CreateElements();
        }

        internal override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            base.OnDataContextChanged(sender, args);

            // When the DataContext is cleared, nothing is refreshed.
            if (Model == null)
            {
                return;
            }

            Model.UpdateFullContent();
            Model.InvokeUpdateViewFullContent();
        }

        internal override void UpdateButtonContentSize(BaseButtonViewModel model)
        {
            base.UpdateButtonContentSize(model);

            if (_shapePath != null)
            {
                _shapePath.Data = CalculateShapeGeometry(model);
            }
        }

        #region Update Shape

        /// <summary>
        /// Starts as an empty Size, so geometry computed before the first UpdateShapePathData call
        /// describes a 0 by 0 rectangle.
        /// </summary>
        private Size _shapeSize;

        /// <summary>
        /// The size is stored first so a later UpdateButtonContentSize reuses it; the path is
        /// refreshed only when both a model and _shapePath exist.
        /// </summary>
        public void UpdateShapePathData(Size size)
        {
            _shapeSize = size;

            if (Model != null && _shapePath != null)
            {
                _shapePath.Data = CalculateShapeGeometry(Model);
            }
        }

        /// <summary>
        /// Width, height and corner radius are truncated to int, so a 120.7 by 40.9 size becomes a
        /// 120 by 40 rectangle.
        /// </summary>
        private Geometry CalculateShapeGeometry(BaseButtonViewModel model)
        {
            // Calculate shape geometry
            var borderPathDataGeometry =
                FigureGeometryProvider.CalculateBorderPathDataGeometry(
                    new BorderPathParameters(Figures.Rectangle, (int) _shapeSize.Width, (int) _shapeSize.Height,
                        (int) StoreProperties.Instance.UserButtonCornerRadius, model.PathXParam, model.PathYParam));

            return borderPathDataGeometry;
        }
        #endregion

        
        #region Effects

        /// <summary>
        /// The overlay is added once on entering cleaning mode and removed on leaving; repeated
        /// calls with the same flag change nothing. Its geometry is taken when it is created and is
        /// not touched by later size updates.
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
                    Data = CalculateShapeGeometry(Model),

                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    Stretch = Stretch.Fill,
                    Margin = new Thickness(-3)
                };


                // Z-index 10 puts the overlay above the other children, and the -3 margin lets it
                // reach 3 pixels past the view on each side.
                Panel.SetZIndex(_cleaningModeBlurPath, 10);

                var from = UintToBrushConverter.CreateColor(StoreProperties.Instance.UserbuttonCleaningMode1,
                    UintToBrushConverter.ElementType.None);

                var to = UintToBrushConverter.CreateColor(StoreProperties.Instance.UserbuttonCleaningMode2,
                    UintToBrushConverter.ElementType.None);

                // The animation is static and shared by every instance, so its From and To are set
                // from the current store colors right before each start.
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
        
        #region Private

        /// <summary>
        /// Runs one second in each direction and repeats forever until the overlay is dropped.
        /// </summary>
        private static readonly ColorAnimation _cleaningModeColorAnimation = new ColorAnimation
        {
            Duration = TimeSpan.FromSeconds(1),
            RepeatBehavior = RepeatBehavior.Forever,
            AutoReverse = true
        };

        private Path _cleaningModeBlurPath;

        #endregion
    }
}
