/*
 * Code-behind of a waiting panel control that exposes its message as the WaitingText dependency
 * property, so the message can be set by binding or style.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScheduleUIModule.Views 
{
    public partial class WaitingPanel : UserControl
    {
        public WaitingPanel()
        {
            InitializeComponent();
        }

        public string WaitingText
        {
            get { return (string)GetValue(WaitingTextProperty); }
            set { SetValue(WaitingTextProperty, value); }
        }

        public static readonly DependencyProperty WaitingTextProperty =
                DependencyProperty.Register("WaitingText", typeof(string), typeof(WaitingPanel));
    }
}
