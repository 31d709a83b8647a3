/*
 * Modal multi-select picker over a caller-supplied GroupInfo list. OK copies the selected rows
 * into SelectedGroupInfos and records OK as the window's message-box result. Cancel records Cancel
 * and leaves SelectedGroupInfos unset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using NJM.Model;
using Controls.AttachedProperties;

namespace NjmEditorModule.Views
{
  /// <summary>
  /// Interaction logic for GroupItemSelectFromListWindow.xaml
  /// </summary>
  public partial class GroupItemSelectFromListWindow : Window
  {
    public GroupItemSelectFromListWindow(List<GroupInfo> group_info)
    {
      _groupInfo = group_info;
      InitializeComponent();
      Loaded += OnLoaded;
      WindowStyle = WindowStyle.ToolWindow;
    }

    private void OnLoaded(object sender, RoutedEventArgs routed_event_args)
    {
      // The list bound here is the same instance that was passed to the constructor, and it is
      // bound once the window has loaded.
      MainList.ItemsSource = _groupInfo;
    }

    /// <summary>
    /// Stays null unless OK is clicked, so read it only when the recorded result is OK.
    /// </summary>
    public List<GroupInfo> SelectedGroupInfos { get; set; }

    private void Ok_OnClick(object sender, RoutedEventArgs e)
    {
      SelectedGroupInfos = MainList.SelectedItems.Cast<GroupInfo>().ToList();
      WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.OK);
      Close();
    }

    private void Cancel_OnClick(object sender, RoutedEventArgs e)
    {
      WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Cancel);
      Close();
    }

    private readonly List<GroupInfo> _groupInfo;
  }
}
