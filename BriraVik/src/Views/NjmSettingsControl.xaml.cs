/*
 * Code-behind for a settings control that only loads its XAML.
 */
using System.Windows.Controls;

namespace BriraVik.Views
{
    public partial class NjmSettingsControl : UserControl
    {
        public NjmSettingsControl()
        {
            InitializeComponent();
        }
    }
}
