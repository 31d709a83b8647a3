/*
 * A WPF dialog window exported through MEF as non-shared, so each import gets a new instance; its
 * layout comes from XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.ComponentModel.Composition;

namespace Controls.DialogsNs.Common
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DialogWnd : Window
    {
        public DialogWnd()
        {
            InitializeComponent();
        }
    }
}
