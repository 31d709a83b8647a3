/*
 * Code-behind for the configuration dialog that lets a view model show it modally. An owner that
 * is not a Window leaves Owner null.
 */
using System.Windows;
using Solrovan.Practices.Prism.Extender.View;

namespace ValueXPlayer.Plugins.View
{
    /// <summary>
    /// Interaction logic for ValueXPlayerConfigurationWindow.xaml
    /// </summary>
    public partial class ValueXPlayerConfigurationWindow : IDialogWindow
    {
        public ValueXPlayerConfigurationWindow()
        {
            InitializeComponent();
        }

        public void ShowDialog(object owner)
        {
            Owner = owner as Window;
            ShowDialog();
        }
    }
}
