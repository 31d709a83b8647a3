/*
 * Draws a rectangle border outline for an empty user button slot and pulses its fill while the
 * slot is selected. Each resize rebuilds the outline path from the grid's new size. The view
 * registers a callback with its UnsignedUserButtonViewModel, so changes to Selected start or stop
 * the colour animation on the fill brush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using NJM.Model;
using BriraVik.AnimationWork;
using BriraVik.NewDesign.UserButtons.Buttons.ViewModel;
using BriraVik.NewDesign.Utils.Converters;
using BriraVik.NewDesign.Utils.ViewHelpers;

namespace BriraVik.NewDesign.UserButtons.Buttons.View
{
    public class UnsignedUserButtonView : BaseUserButtonView
    {
        /// <summary>
        /// One animation object is shared by every instance. Each selection sets From and To from
        /// the current store colours right before starting it, so the fill fades to the second
        /// colour in one second and AutoReverse fades it back, repeating forever.
        /// </summary>
        private static readonly ColorAnimation _selectionColorAnimation = new ColorAnimation
        {
            Duration = TimeSpan.FromSeconds(1),
            RepeatBehavior = RepeatBehavior.Forever,
            AutoReverse = true
        };

        private readonly Path _shapePath;

        public UnsignedUserButtonView()
        {
            // Limits the animation to 20 frames per second; every new instance sets this again on
            // the shared static object.
            Timeline.SetDesiredFrameRate(_selectionColorAnimation, 20);

            _shapePath = new Path
            {
                Name = "ShapePath",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Stretch = Stretch.Fill,
                Margin = new Thickness(5),
                StrokeThickness = 1,
                Stroke = Brushes.Aqua,
                Fill = new SolidColorBrush(Colors.Transparent)
            };

            // Spanning three columns and four rows with a ZIndex of -5 places the outline behind
            // other children of the grid.
            SetColumnSpan(_shapePath, 3);
            SetRowSpan(_shapePath, 4);
            SetZIndex(_shapePath, -5);

            Children.Add(_shapePath);
            SizeChanged += OnSizeChanged;
            DataContextChanged += OnDataContextChanged;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Sizes are truncated to int before the geometry is built, so a 120.7 by 48.2 grid
            // gets a 120 by 48 rectangle.
            var shape_geometry =
                FigureGeometryProvider.CalculateBorderPathDataGeometry(
                    new BorderPathParameters(Figures.Rectangle, (int)e.NewSize.Width, (int)e.NewSize.Height, 10));
            _shapePath.Data = shape_geometry;
        }
        
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var my_data_context = DataContext as UnsignedUserButtonViewModel;
            if (my_data_context == null) { return; }
            my_data_context.SetUpdateViewActions(UpdateAction);
        }

        private void UpdateAction(UnsignedUserButtonViewModel model)
        {
            if (model.Selected)
            {
                var color1 = UintToBrushConverter.CreateColor(StoreProperties.Instance.UserbuttonHighlighted1, UintToBrushConverter.ElementType.None);
                var color2 = UintToBrushConverter.CreateColor(StoreProperties.Instance.UserbuttonHighlighted2, UintToBrushConverter.ElementType.None);
                _selectionColorAnimation.From = color1;
                _selectionColorAnimation.To = color2;
                _shapePath.Fill.BeginAnimation(SolidColorBrush.ColorProperty, _selectionColorAnimation);
            }
            else
            {
                // Detaches the running colour animation from the current brush before a fresh
                // transparent brush is swapped in, so the next selection animates the new brush.
                _shapePath.Fill.BeginAnimation(SolidColorBrush.ColorProperty, null);
                _shapePath.Fill = new SolidColorBrush(Colors.Transparent);
            }
        }
    }
}
