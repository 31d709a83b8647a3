/*
 * Code-behind of the image-picking window, which uses the default window style rather than a tool
 * window. OK, Cancel and Escape set both the attached MessageBoxResult and DialogResult before
 * closing. The Add button passes this window to the view model's AddImage, which refreshes the
 * list and selection once an image is saved.
 */
using System.Windows;
using System.Windows.Input;
using Controls.AttachedProperties;
using BriraVik.NewDesign.Dialogs.ViewModels;

namespace BriraVik.NewDesign.Dialogs.Views
{
  /// <summary>
  /// Interaction logic for ImageSelectionDialogWindow.xaml
  /// </summary>
  public partial class ImageSelectionDialogWindow
  {
    public ImageSelectionDialogWindow()
    {
      InitializeComponent();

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
    /// The window must have an ImageSelectionDialogViewModel as DataContext, or the click is
    /// ignored.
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
