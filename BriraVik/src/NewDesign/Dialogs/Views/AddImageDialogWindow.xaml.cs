/*
 * Code-behind of the add-image dialog. OK saves the view model's image data under the chosen theme
 * key and name, and closes with DialogResult true only when the save succeeds. That true result is
 * the condition under which ImageSelectionDialogViewModel.AddImage reloads its list. Escape and
 * Cancel close with false, and the theme button hands editing to the view model.
 */
using System.Windows;
using System.Windows.Input;
using Controls.AttachedProperties;
using BriraVik.NewDesign.Dialogs.ViewModels;

namespace BriraVik.NewDesign.Dialogs.Views
{
  /// <summary>
  /// Interaction logic for AddImageDialogWindow.xaml
  /// </summary>
  public partial class AddImageDialogWindow
  {
    public AddImageDialogWindow()
    {
      InitializeComponent();
      WindowStyle = WindowStyle.ToolWindow;
      KeyDown += OnKeyDown;
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.Escape)
        return;
      // Unlike the Cancel button, Escape also stores Cancel in the attached result property.
      WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Cancel);
      DialogResult = false;
      Close();
    }

    private void Ok_OnClick(object sender, RoutedEventArgs e)
    {
      var viewModel = DataContext as AddImageDialogViewModel;
      // With no image data loaded, OK does nothing and the window stays open.
      if (viewModel == null || viewModel.ImageData == null)
        return;
      var result = viewModel.ImageFileManager.SaveImage(viewModel.SelectedTheme.Key, viewModel.ImageName, viewModel.ImageData, true);
      // On a failed save an error box is shown and the dialog stays open, so the user can try
      // again.
      if (!result)
      {
        MessageBox.Show(BriraVik.Properties.Resources.mbSaveImageError, BriraVik.Properties.Resources.mbTitleError, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }
      DialogResult = true;
      Close();
    }

    private void Cancel_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }

    private void EditThemeButton_OnClick(object sender, RoutedEventArgs e)
    {
      var viewModel = DataContext as AddImageDialogViewModel;
      if (viewModel == null)
        return;
      // The window is passed as the owner for the theme editor.
      viewModel.EditTheme(this);
    }
  }
}
