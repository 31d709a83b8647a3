using System.Windows;
using Solrovan.Practices.Prism.Extender.View;
using MdbHistoryBrowser.Models;

namespace MdbHistoryBrowser.Views
{
    /// <summary>
    /// The entries of one history group (its fields, properties and attributes), as a tree.
    /// </summary>
    public partial class DetailWindow : Window, IDialogWindow
    {
        public DetailWindow(PH_HISTORY_GROUP group)
        {
            InitializeComponent();
            DataContext = group;
        }

        public void Show(object owner)
        {
            DialogWindowHelper.Show(this, owner);
        }

        public void ShowDialog(object owner)
        {
            DialogWindowHelper.ShowDialog(this, owner);
        }
    }
}
