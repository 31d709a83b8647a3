/*
 * Attached properties for dialog windows: MessageBoxResult stores a result on a Window, defaulting
 * to None, which a caller can read after the window closes, and CloseOnEsc makes the Escape key
 * close the window. Setting CloseOnEsc to true subscribes the window's KeyDown to wnd_KeyDown, and
 * setting it to false unsubscribes it. The change callback throws for any element that is not a
 * Window, so CloseOnEsc can only be set on windows even though the accessors accept any
 * FrameworkElement.
 */
using System.Windows;
using System.Windows.Input;

namespace Intercom.ClientEmulator
{
    public static class AttachedProperties
    {
        public static readonly DependencyProperty MessageBoxResultProperty = DependencyProperty.RegisterAttached("MessageBoxResult", typeof(MessageBoxResult), typeof(AttachedProperties), new PropertyMetadata(MessageBoxResult.None));
        public static MessageBoxResult GetMessageBoxResult(Window element)
        {
            return (MessageBoxResult)element.GetValue(MessageBoxResultProperty);
        }
        public static void SetMessageBoxResult(Window element, MessageBoxResult value)
        {
            element.SetValue(MessageBoxResultProperty, value);
        }

        public static readonly DependencyProperty CloseOnEscProperty = DependencyProperty.RegisterAttached("CloseOnEsc",typeof(bool), typeof(AttachedProperties), new FrameworkPropertyMetadata(false,CloseOnEscPropertyChangedCallback,CoerceCloseOnEsc));

        /// <summary>
        /// Coercion turns a null into false, so the getter's bool cast never receives a null.
        /// </summary>
        private static object CoerceCloseOnEsc(DependencyObject d, object baseValue)
        {
            if (baseValue == null) return false;
            return baseValue;
        }

        public static bool GetCloseOnEsc(FrameworkElement element)
        {
            return (bool)element.GetValue(CloseOnEscProperty);
        }
        public static void SetCloseOnEsc(FrameworkElement element, bool value)
        {
            element.SetValue(CloseOnEscProperty, value);
        }

        static void wnd_KeyDown(object sender, KeyEventArgs e)
        {
            var wnd = (Window) sender;
            if (e.Key == Key.Escape)
            {
                // Resetting CloseOnEsc to false runs the change callback first, which detaches
                // this handler before the window closes.
                wnd.SetValue(CloseOnEscProperty, false);
                wnd.Close();
            }
        }

        static void CloseOnEscPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var wnd = d as Window;
            if (wnd == null)
                throw new System.NotSupportedException("Property CloseOnEsc is only for Window");
            if (e.NewValue != e.OldValue)
            {
                if ((bool)e.NewValue)
                {
                    wnd.KeyDown += new KeyEventHandler(wnd_KeyDown);
                }
                else
                {
                    wnd.KeyDown -= new KeyEventHandler(wnd_KeyDown);
                }
            }
        }
    }
}
