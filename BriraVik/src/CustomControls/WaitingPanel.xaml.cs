/*
 * A user control built from WaitingPanel.xaml, which InitializeComponent loads in the constructor;
 * it exposes one string dependency property, WaitingText, registered without metadata, so its
 * value starts as null.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriraVik.CustomControls
{
    /// <summary>
    /// Логика взаимодействия для WaitingPanel.xaml
    /// </summary>
    public partial class WaitingPanel : UserControl
    {
        public static readonly DependencyProperty WaitingTextProperty =
            DependencyProperty.Register("WaitingText", typeof(string), typeof(WaitingPanel));

        public string WaitingText
        {
            get
            {
                return (string)GetValue(WaitingTextProperty);
            }
            set
            {
                SetValue(WaitingTextProperty, value);
            }
        }

        public WaitingPanel()
        {
            InitializeComponent();
        }
    }
}
