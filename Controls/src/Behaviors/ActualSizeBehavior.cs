/*
 * Mirrors an element's rendered size into the attached Width and Height properties so that it can
 * be bound. Setting Owner on an element hooks SizeChanged of the FrameworkElement assigned as
 * Owner, and the subscription moves when Owner changes. Every size change then writes the new
 * width and height onto that owner element itself.
 */
namespace Controls.Behaviors
{
    using System.Windows;

    /// <summary>
    /// Поведение, захватывающее актуальный размер элемента
    /// </summary>
    public class ActualSizeBehavior
    {
        #region Поля

        public static readonly DependencyProperty OwnerProperty = DependencyProperty.RegisterAttached("Owner", typeof(FrameworkElement), typeof(ActualSizeBehavior), new PropertyMetadata(null, OnOwnerChanged));

        /// <summary>
        /// Both size properties stay at their default of 0 until the owner raises its first
        /// SizeChanged.
        /// </summary>
        public static readonly DependencyProperty HeightProperty = DependencyProperty.RegisterAttached("Height", typeof(double), typeof(ActualSizeBehavior), new PropertyMetadata(0d));

        public static readonly DependencyProperty WidthProperty = DependencyProperty.RegisterAttached("Width", typeof(double), typeof(ActualSizeBehavior), new PropertyMetadata(0d));

        public static void SetOwner(DependencyObject element, FrameworkElement value)
        {
            element.SetValue(OwnerProperty, value);
        }

        public static FrameworkElement GetOwner(DependencyObject element)
        {
            return (FrameworkElement)element.GetValue(OwnerProperty);
        }

        /// <summary>
        /// The previous owner is unhooked before the new one is hooked, so an element that is no
        /// longer the owner stops receiving updates. A null value on either side is skipped.
        /// </summary>
        private static void OnOwnerChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var fe = e.OldValue as FrameworkElement;
            if (fe != null)
            {
                fe.SizeChanged -= elem_SizeChanged;
            }
            fe = e.NewValue as FrameworkElement;
            if (fe != null)
            {
                fe.SizeChanged += elem_SizeChanged;
            }
        }

        /// <summary>
        /// Установка Height
        /// </summary>
        public static void SetHeight(DependencyObject element, double value)
        {
            element.SetValue(HeightProperty, value);
        }

        /// <summary>
        /// Получение Height
        /// </summary>
        public static double GetHeight(DependencyObject element)
        {
            return (double)element.GetValue(HeightProperty);
        }

        /// <summary>
        /// Установка Width
        /// </summary>
        public static void SetWidth(DependencyObject element, double value)
        {
            element.SetValue(WidthProperty, value);
        }

        /// <summary>
        /// Получение Width
        /// </summary>
        public static double GetWidth(DependencyObject element)
        {
            return (double)element.GetValue(WidthProperty);
        }

        /// <summary>
        /// Обработчик изменения размера элемента
        /// </summary>
        private static void elem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The values are written on sender, the element whose size changed, not on the element
            // that carries Owner. For example, an owner resized to 200 by 50 gets Width 200 and
            // Height 50.
            SetWidth((DependencyObject)sender, e.NewSize.Width);
            SetHeight((DependencyObject)sender, e.NewSize.Height);
        }


        #endregion Поля
    }
}
