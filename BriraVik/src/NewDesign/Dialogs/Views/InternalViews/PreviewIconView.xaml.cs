/*
 * Icon list shown inside a selection dialog. Double-clicking an icon accepts the dialog with OK,
 * as the OK button does. Each selection change scrolls the selected icon into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORBEVIA.Components.SettingsEditorControl.Helpers;
using Controls.AttachedProperties;

namespace BriraVik.NewDesign.Dialogs.Views.InternalViews
{
  /// <summary>
  /// Interaction logic for PreviewIconView.xaml
  /// </summary>
  public partial class PreviewIconView
  {
    public PreviewIconView()
    {
      InitializeComponent();
    }

    private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Double-clicks that do not land inside a list item, such as on empty space, are ignored.
      var listBoxItem = (e.OriginalSource as FrameworkElement).TryFindParent<ListBoxItem>();
      if (listBoxItem == null)
        return;
      // The enclosing window is looked up at click time, so this control can sit in any dialog
      // window.
      var window = this.TryFindParent<Window>();
      if (window == null)
        return;
      WindowAttachedProperties.SetMessageBoxResult(window, MessageBoxResult.OK);
      window.DialogResult = true;
      window.Close();
    }

    /// <summary>
    /// Also covers selections made by the view model, such as after an image is added.
    /// </summary>
    private void MainListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      MainListBox.ScrollIntoView(MainListBox.SelectedItem);
    }
  }
}
