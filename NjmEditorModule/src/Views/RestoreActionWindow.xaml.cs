using System.Windows;

namespace NjmEditorModule.Views
{
    /// <summary>
    /// The dialog of RestoreActionViewModel: keep, replace or rename an imported element that exists already.
    /// </summary>
    public partial class RestoreActionWindow : Window
    {
        public RestoreActionWindow()
        {
            InitializeComponent();
        }
    }
}
