/*
 * Code-behind of the theme-editing dialog. It only closes the window with a DialogResult: true
 * from OK, false from Cancel or Escape. Escape also stores Cancel in the attached result property.
 * Every selection change scrolls the chosen theme into view, including selections made from code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Controls.AttachedProperties;

namespace BriraVik.NewDesign.Dialogs.Views
{
  /// <summary>
  /// Interaction logic for EditImageThemesDialogWindow.xaml
  /// </summary>
  public partial class EditImageThemesDialogWindow
  {
    public EditImageThemesDialogWindow()
    {
      InitializeComponent();
      WindowStyle = WindowStyle.ToolWindow;

      // Keeps the selected theme visible in the list.
      ThemeListBox.SelectionChanged += (s, e) =>
        {
          ThemeListBox.ScrollIntoView(ThemeListBox.SelectedItem);
        };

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
      DialogResult = true;
      Close();
    }

    private void Cancel_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }
  }
}
