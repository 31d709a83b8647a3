/*
 * Attached properties for windows. CloseOnEsc makes a Window close when Escape is pressed: it
 * hooks a KeyDown handler when the property turns true and unhooks it when the property turns
 * false. MessageBoxResult stores a MessageBoxResult value on a Window so that a message box
 * service can read it. Setting CloseOnEsc on anything other than a Window throws
 * NotSupportedException from the change callback.
 */
namespace Controls.AttachedProperties
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Window AttachedProperties
    /// </summary>
    public static class WindowAttachedProperties
    {
        #region Основные прочности

        #region Закрыть по клавише “Esc”

        /// <summary>
        /// Закрыть по клавише “Esc”
        /// </summary>
        public static readonly DependencyProperty CloseOnEscProperty =
            DependencyProperty.RegisterAttached("CloseOnEsc", typeof (bool),
                                                typeof (WindowAttachedProperties),
                                                new FrameworkPropertyMetadata(false, CloseOnEscPropertyChangedCallback,
                                                                              CoerceCloseOnEsc));

        /// <summary>
        /// Callback process
        /// </summary>
        private static object CoerceCloseOnEsc(DependencyObject d, object baseValue)
        {
            // A null base value is coerced to false, so the bool cast in GetCloseOnEsc does not
            // receive null.
            return baseValue ?? false;
        }


        /// <summary>
        /// Getter CloseOnEscProperty
        /// </summary>
        public static bool GetCloseOnEsc(FrameworkElement element)
        {
            return (bool) element.GetValue(CloseOnEscProperty);
        }

        /// <summary>
        /// Setter CloseOnEscProperty
        /// </summary>
        public static void SetCloseOnEsc(FrameworkElement element, bool value)
        {
            element.SetValue(CloseOnEscProperty, value);
        }

        private static void wnd_KeyDown(object sender, KeyEventArgs e)
        {
            var wnd = (Window) sender;
            if (e.Key == Key.Escape)
            {
                // Resetting the property first runs the change callback, which unhooks this
                // handler before the window closes.
                wnd.SetValue(CloseOnEscProperty, false);
                wnd.Close();
            }
        }

        /// <summary>
        /// Runs on every effective value change, including clearing the value, so the Window check
        /// throws for any other target even when the value is set to false.
        /// </summary>
        private static void CloseOnEscPropertyChangedCallback(DependencyObject d,
                                                              DependencyPropertyChangedEventArgs e)
        {
            var wnd = d as Window;
            if (wnd == null) throw new NotSupportedException("Property CloseOnEsc is only for Window");
            if (e.NewValue != e.OldValue)
            {
                // The handler is static and shared by all windows; true adds it to this window's
                // KeyDown and false removes it again.
                if ((bool) e.NewValue)
                    wnd.KeyDown += wnd_KeyDown;
                else wnd.KeyDown -= wnd_KeyDown;
            }
        }

        #endregion

        #endregion

        #region Value for MessageBoxResult

        /// <summary>
        /// MessageBoxResultProperty for using with MessageBoxWindowService, property store MessageBoxResult
        /// </summary>
        public static readonly DependencyProperty MessageBoxResultProperty =
            DependencyProperty.RegisterAttached("MessageBoxResult", typeof (MessageBoxResult),
            typeof(WindowAttachedProperties), new PropertyMetadata(MessageBoxResult.None));

        /// <summary>
        /// Getter MessageBoxResultProperty
        /// </summary>
        public static MessageBoxResult GetMessageBoxResult(Window element)
        {
            return (MessageBoxResult)element.GetValue(MessageBoxResultProperty);
        }

        /// <summary>
        /// Setter MessageBoxResultProperty
        /// </summary>
        public static void SetMessageBoxResult(Window element, MessageBoxResult value)
        {
            // Until a value is set, the getter returns the registered default,
            // MessageBoxResult.None.
            element.SetValue(MessageBoxResultProperty, value);
        }

        #endregion
    }
}
