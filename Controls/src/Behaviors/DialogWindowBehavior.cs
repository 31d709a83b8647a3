/*
 * Lets a bound flag close a dialog: when the attached IsClosed property becomes true on a Window,
 * the window's DialogResult is set to true and the window closes.
 */
namespace Controls.Behaviors
{
    using System.Windows;

    /// <summary>
    /// Закрывает окно
    /// </summary>
    public class DialogWindowBehavior
    {
        #region Поля

        public static readonly DependencyProperty IsClosedProperty = DependencyProperty.RegisterAttached("IsClosed", typeof(bool), typeof(DialogWindowBehavior), new UIPropertyMetadata(false, OnIsClosedChanged));


        public static void SetIsClosed(DependencyObject element, bool value)
        {
            element.SetValue(IsClosedProperty, value);
        }

        public static bool GetIsClosed(DependencyObject element)
        {
            return (bool)element.GetValue(IsClosedProperty);
        }

        private static void OnIsClosedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var val = (bool)e.NewValue;
            // Only a change to true acts; false values and targets that are not a Window are
            // ignored.
            if (val)
            {
                var win = sender as Window;
                if (win != null)
                {
                    // WPF throws InvalidOperationException if DialogResult is set on a window that
                    // was not opened with ShowDialog.
                    win.DialogResult = true;
                    win.Close();
                }
            }
        }

        #endregion
    }
}
