using System.Windows;

namespace NjmEditorModule.Views
{
    /// <summary>
    /// The dialog of RenameElementViewModel: a new name for an imported element whose name is taken.
    /// </summary>
    public partial class RenameElementWindow : Window
    {
        public RenameElementWindow()
        {
            InitializeComponent();
        }
    }
}
