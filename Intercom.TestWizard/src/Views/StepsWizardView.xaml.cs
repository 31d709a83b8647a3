/*
 * Code-behind for the wizard view. Setting FastSkipTest to true on an element hooks its key
 * presses, so Ctrl+Q skips the step bound as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Intercom.TestWizard.Model;

namespace Intercom.TestWizard.Views
{
    public partial class StepsWizardView : UserControl
    {
        /// <summary>
        /// Attached and defaulting to false; the change callback does the wiring, while the getter
        /// and setter only store the value.
        /// </summary>
        public static readonly DependencyProperty FastSkipTestProperty =
            DependencyProperty.RegisterAttached("FastSkipTest", typeof (bool), typeof (StepsWizardView),
                   new FrameworkPropertyMetadata(false, PropertyChangedCallback));

        public static bool GetFastSkipTest(FrameworkElement element)
        {
            return (bool) element.GetValue(FastSkipTestProperty);
        }

        public static void SetFastSkipTest(FrameworkElement element, bool value)
        {
            element.SetValue(FastSkipTestProperty, value);
        }

        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement fe = d as FrameworkElement;
            // Only a true value set on a FrameworkElement adds the handler.
            if (fe != null && (bool) e.NewValue)
            {
                fe.PreviewKeyDown += FeOnPreviewKeyDown;
            }
        }

        private static void FeOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var wnd = (FrameworkElement)sender;
            // Only left Ctrl counts, and the event is not marked handled.
            if (e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) && e.Key == Key.Q)
            {
                // A DataContext that is not an ICurrentStep makes the shortcut do nothing.
                var step = wnd.DataContext as ICurrentStep;
                if (step == null)
                    return;
                step.SkipStep();
            }
        }

        public StepsWizardView()
        {
            InitializeComponent();
        }
    }
}
