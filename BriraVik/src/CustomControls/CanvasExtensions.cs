using System;
using System.Windows;
using System.Windows.Controls;

namespace BriraVik.CustomControls
{
    /// <summary>
    /// Attached properties giving a position and a size in relative units; a negative size is
    /// folded into the location, so an element keeps a non-negative extent.
    /// </summary>
    public class CanvasExtensions
    {
        /// <summary>
        /// Negative locations are clamped to 0 by CoerceLocation.
        /// </summary>
        public static readonly DependencyProperty LocationXProperty = DependencyProperty.RegisterAttached("LocationX", typeof(double), typeof(CanvasExtensions),
        new FrameworkPropertyMetadata(0d, PropertyChangedCallback, CoerceLocation));

        public static readonly DependencyProperty LocationYProperty = DependencyProperty.RegisterAttached("LocationY", typeof(double), typeof(CanvasExtensions),
        new FrameworkPropertyMetadata(0d, PropertyChangedCallback, CoerceLocation));

        /// <summary>
        /// Default size is 5 units on each axis.
        /// </summary>
        public static readonly DependencyProperty WidthRelativeProperty = DependencyProperty.RegisterAttached("WidthRelative", typeof(double), typeof(CanvasExtensions),
        new PropertyMetadata(5d, PropertyChangedCallback, CoerceValueWidthInCells));


        public static readonly DependencyProperty HeightRelativeProperty = DependencyProperty.RegisterAttached("HeightRelative", typeof(double), typeof(CanvasExtensions),
        new PropertyMetadata(5d, PropertyChangedCallback, CoerceValueHeightInCells));


        /// <summary>
        /// Clamps negatives to 0, e.g. -3 becomes 0 while 2.5 stays.
        /// </summary>
        static object CoerceLocation(DependencyObject d, object baseValue)
        {
            if ((double)baseValue < 0d)
                baseValue = 0d;

            return baseValue;
        }

        /// <summary>
        /// Получает собственное значение свойства <see cref="LocationXProperty"/>
        /// того объекта, на котором она присутствует.
        /// </summary>
        /// <param name="element">
        /// Инстанция объекта, на которым
        /// присутствует свойство <see cref="LocationXProperty"/>.
        /// </param>
        public static double GetLocationX(FrameworkElement element)
        {
            return (double)element.GetValue(LocationXProperty);
        }

        /// <summary>
        /// Устанавливает собственное значение свойства
        /// <see cref="LocationXProperty"/> у конкретного объекта.
        /// </summary>
        /// <param name="element">
        /// Объект у которого модифицируем значение свойства
        /// <see cref="LocationXProperty"/>.
        /// </param>
        /// <param name="value">Значение отвечающее за позицию по ходу времени (Х).</param>
        public static void SetLocationX(FrameworkElement element, double value)
        {
            element.SetValue(LocationXProperty, value);
        }

        /// <summary>
        /// Получает собственное значение свойства <see cref="LocationYProperty"/>
        /// того объекта, на котором она присутствует.
        /// </summary>
        /// <param name="element">
        /// Инстанция объекта, на усторый
        /// присутствует свойство <see cref="LocationYProperty"/>.
        /// </param>
        public static double GetLocationY(FrameworkElement element)
        {
            return (double)element.GetValue(LocationYProperty);
        }

        /// <summary>
        /// Устанавливает собственное значение свойства
        /// <see cref="LocationYProperty"/> у конкретного объекта.
        /// </summary>
        /// <param name="element">
        /// Объект у которого модифицируем значение свойства
        /// <see cref="LocationYProperty"/>.
        /// </param>
        /// <param name="value">Значение отвечающее за позицию по индексу дорожки (Y).</param>
        public static void SetLocationY(FrameworkElement element, double value)
        {
            element.SetValue(LocationYProperty, value);
        }

        /// <summary>
        /// Получает собственное значение свойства <see cref="WidthRelativeProperty"/>
        /// того объекта, на котором она присутствует.
        /// </summary>
        /// <param name="element">
        /// Инстанция объекта, на котором
        /// присутствует свойство <see cref="WidthRelativeProperty"/>.
        /// </param>
        public static double GetWidthRelative(FrameworkElement element)
        {
            return (double)element.GetValue(WidthRelativeProperty);
        }

        /// <summary>
        /// Устанавливает собственное значение свойства
        /// <see cref="WidthRelativeProperty"/> у конкретного объекта.
        /// </summary>
        /// <param name="element">
        /// Объект у которого модифицируем значение
        /// свойства <see cref="WidthRelativeProperty"/>.
        /// </param>
        /// <param name="value">
        /// Значение отвечающее за координату ячейки
        /// </param>
        public static void SetWidthRelative(FrameworkElement element, double value)
        {
            element.SetValue(WidthRelativeProperty, value);
        }

        /// <summary>
        /// Получает собственное значение свойства <see cref="HeightRelativeProperty"/>
        /// того объекта, на котором она присутствует.
        /// </summary>
        /// <param name="element">
        /// Инстанция объекта, на котором
        /// присутствует свойство <see cref="HeightRelativeProperty"/>.
        /// </param>
        public static double GetHeightRelative(FrameworkElement element)
        {
            return (double)element.GetValue(HeightRelativeProperty);
        }

        /// <summary>
        /// Устанавливает собственное значение свойства
        /// <see cref="HeightRelativeProperty"/> у конкретного объекта.
        /// </summary>
        /// <param name="element">
        /// Объект у которого модифицируем значение
        /// свойства <see cref="HeightRelativeProperty"/>.
        /// </param>
        /// <param name="value">
        /// Значение отвечающее за координату ячейки.
        /// </param>
        public static void SetHeightRelative(FrameworkElement element, double value)
        {
            element.SetValue(HeightRelativeProperty, value);
        }

        /// <summary>
        /// метод для контроля значения
        /// </summary>
        static object CoerceValueWidthInCells(DependencyObject dependencyObject, object baseValue)
        {
            // A negative size flips the box: the size becomes positive and the location moves back
            // by it. Example: LocationX 10, WidthRelative -4 gives LocationX 6, width 4.
            var value = (double)baseValue;

            if (value < 0)
            {
                value = Math.Abs(value);
                // Writes the location from inside coercion; CoerceLocation still clamps it, so
                // LocationX 2 with width -4 ends at 0, not -2, and width 4.
                dependencyObject.SetValue(LocationXProperty, (double)dependencyObject.GetValue(LocationXProperty) - value);
            }
            return value;
        }

        /// <summary>
        /// метод для контроля значения
        /// </summary>
        static object CoerceValueHeightInCells(DependencyObject dependencyObject, object baseValue)
        {
            var value = (double)baseValue;

            if (value < 0)
            {
                value = Math.Abs(value);
                // Same shift for Y; a result below 0 is clamped to 0 by CoerceLocation.
                dependencyObject.SetValue(LocationYProperty, (double)dependencyObject.GetValue(LocationYProperty) - value);
            }
            return value;
        }

        /// <summary>
        /// обработчик события DependencyPropertyChanged
        /// </summary>
        static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        internal static void UpdateRealProperties(FrameworkElement fe, Canvas canvasCell)
        {
        }
    }
}
