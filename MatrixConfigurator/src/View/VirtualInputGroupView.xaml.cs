/*
 * Code-behind for a WPF dialog window that fits it to IDialogWindow: modal showing with an owner
 * goes through DialogWindowHelper, while the explicit interface members forward Show, Close, the
 * Closed event and DataContext to the Window itself.
 */
using System.Windows;
using Solrovan.Practices.Prism.Extender.View;

namespace MatrixConfigurator.View {
  public partial class VirtualInputGroupView  : Window, IDialogWindow {
    public VirtualInputGroupView()
    {
      InitializeComponent();
    }


    public void ShowDialog(object owner)
    {
      DialogWindowHelper.ShowDialog( this, owner );
    }


    void IDialogWindow.Show()
    {
      Show();
    }


    event System.EventHandler IDialogWindow.Closed
    {
      add
      {
        Closed += value;
      }
      remove
      {
        Closed -= value;
      }
    }

    void IDialogWindow.Close()
    {
      Close();
    }

    object IView.DataContext
    {
      get
      {
        return DataContext;
      }
      set
      {
        DataContext = value;
      }
    }
  }
}
