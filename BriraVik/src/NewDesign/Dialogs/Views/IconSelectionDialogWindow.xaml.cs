/*
 * Code-behind of the icon-picking tool window. OK, Cancel and Escape each set both the attached
 * MessageBoxResult and DialogResult before closing, so callers can read either one. The Add button
 * delegates to ImageSelectionDialogViewModel.AddImage, which also accepts
 * IconImageSelectionDialogViewModel because that class derives from it.
 */
using System.Windows;
using System.Windows.Input;
using Controls.AttachedProperties;
using BriraVik.NewDesign.Dialogs.ViewModels;

namespace BriraVik.NewDesign.Dialogs.Views
{
  /// <summary>
  /// Interaction logic for IconSelectionDialogWindow.xaml
  /// </summary>
  public partial class IconSelectionDialogWindow
  {
    public IconSelectionDialogWindow()
    {
      InitializeComponent();
      WindowStyle = WindowStyle.ToolWindow;

      KeyDown += OnKeyDown;
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.Escape)
        return;
      WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Cancel);
      DialogResult = false;
      Close();
    }

    private void Ok_OnClick(object sender, RoutedEventArgs e)
    {
      WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.OK);
      DialogResult = true;
      Close();
    }

    private void Cancel_OnClick(object sender, RoutedEventArgs e)
    {
      WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Cancel);
      DialogResult = false;
      Close();
    }

    /// <summary>
    /// Without a matching view model in DataContext the click does nothing. The window is passed as
    /// the owner of the add dialog.
    /// </summary>
    private void AddImageButton_OnClick(object sender, RoutedEventArgs e)
    {
      var viewModel = DataContext as ImageSelectionDialogViewModel;
      if (viewModel == null)
        return;
      viewModel.AddImage(this);
    }
  }
}
