/*
 * Declares a bare Control whose appearance comes entirely from a default style keyed to its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Controls
{
    public class MyTestControl : Control
    {
        static MyTestControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MyTestControl), new FrameworkPropertyMetadata(typeof(MyTestControl)));
        }

    }
}
