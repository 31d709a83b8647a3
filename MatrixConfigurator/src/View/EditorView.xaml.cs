/*
 * Code-behind for the editor window, whose input and output data grids drive the
 * MatrixConfigViewModel held in DataContext. A mouse-up on either grid copies that grid's selected
 * MatrixPin into the view model's SelectedMatrixPin. A double-click runs the EditMatrixPin command
 * on the selected pin when the command can execute. The grid handlers are attached in the
 * constructor and detached in IDialogWindow.Close before the window closes.
 */
using System.Windows;
using System;
using System.Windows.Input;
using Solrovan.Practices.Prism.Extender.View;
using MatrixConfigurator.Model;
using MatrixConfigurator.ViewModel;
using Microsoft.Practices.Prism.Commands;

namespace MatrixConfigurator.View {
  public partial class EditorView  : Window, IDialogWindow {
    public EditorView()
    {
      InitializeComponent();

      _dgInputs.MouseUp += MouseUpHandler;
      _dgOutputs.MouseUp += MouseUpHandler;

      _dgInputs.MouseDoubleClick += MouseDoubleClickHandler;
      _dgOutputs.MouseDoubleClick += MouseDoubleClickHandler;
    }

    private MatrixConfigViewModel ViewModel
    {
      get
      {
        return DataContext as MatrixConfigViewModel;
      }
    }

    private void MouseUpHandler(object sender, MouseButtonEventArgs e)
    {
      var dataGrid = (System.Windows.Controls.DataGrid)sender;
      // A selection that is not a MatrixPin, or no selection, sets SelectedMatrixPin to null.
      this.ViewModel.SelectedMatrixPin = dataGrid.SelectedItem as MatrixPin;
    }

    private void MouseDoubleClickHandler(object sender, MouseButtonEventArgs ea)
    {
      var dataGrid = (System.Windows.Controls.DataGrid)sender;
      MatrixPin matrixPin = dataGrid.SelectedItem as MatrixPin;

      // A double-click with no MatrixPin selected does nothing.
      if(matrixPin != null)
      {
        DelegateCommand<MatrixPin> command = this.ViewModel.EditMatrixPin;

        if(command.CanExecute(matrixPin))
        {
          command.Execute(matrixPin);
        }
      }
    }

    public void ShowDialog(object owner)
    {
      DialogWindowHelper.ShowDialog(this, owner);
    }

    void IDialogWindow.Close()
    {
      // The handlers are removed before Close, so the grids stop feeding the view model once the
      // dialog is shut through the interface.
      _dgInputs.MouseUp -= MouseUpHandler;
      _dgOutputs.MouseUp -= MouseUpHandler;

      _dgInputs.MouseDoubleClick -= MouseDoubleClickHandler;
      _dgOutputs.MouseDoubleClick -= MouseDoubleClickHandler;

      Close();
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
