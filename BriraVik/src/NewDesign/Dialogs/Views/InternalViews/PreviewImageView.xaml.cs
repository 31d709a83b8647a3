/*
 * Image list shown inside the image selection dialog. Double-clicking an item sets the host
 * window's attached result to OK and DialogResult to true, then closes it, the same as pressing
 * OK. A selection change, from the user or from a bound view model, scrolls the selected item into
 * view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORBEVIA.Components.SettingsEditorControl.Helpers;
using Controls.AttachedProperties;

namespace BriraVik.NewDesign.Dialogs.Views.InternalViews
{
  /// <summary>
  /// Interaction logic for PreviewImageView.xaml
  /// </summary>
  public partial class PreviewImageView
  {
    /// <summary>
    /// Интерактивный контрол для отображения списка изображений в режиме предпросмотра и выбора
    /// </summary>
    public PreviewImageView()
    {
      InitializeComponent();
    }

    private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Only a double-click whose source is inside a ListBoxItem accepts the dialog. Clicks
      // elsewhere in the control do nothing.
      var listBoxItem = (e.OriginalSource as FrameworkElement).TryFindParent<ListBoxItem>();
      if (listBoxItem == null)
        return;
      // If the control is not hosted in a window, nothing happens.
      var window = this.TryFindParent<Window>();
      if (window == null)
        return;
      WindowAttachedProperties.SetMessageBoxResult(window, MessageBoxResult.OK);
      window.DialogResult = true;
      window.Close();
    }

    private void MainListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      MainListBox.ScrollIntoView(MainListBox.SelectedItem);
    }
  }
}
