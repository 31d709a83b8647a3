/*
 * User control for choosing which groups are allowed, working on its LayoutsEditorViewModel data
 * context, which it caches. Its SelectRow command opens a picker over the groups in GroupsAll that
 * are not yet in GroupsAllowed, and appends the picked ones to GroupsAllowed.
 * GetGroupsSelectorWindow wraps the control in a fixed-size tool window. The OK button asks an
 * owning LayoutsEditorWindow to refresh layouts before closing, and both buttons record a
 * message-box result on the hosting window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using NJM.Model;
using NjmEditorModule.Behaviors;
using Controls.Helpers;
using Controls.AttachedProperties;
using NjmEditorModule.Properties;
using NjmEditorModule.ViewModels;

namespace NjmEditorModule.Views
{
  /// <summary>
  /// Interaction logic for GroupSelector.xaml
  /// </summary>
  public partial class GroupSelector : UserControl
  {
    /// <summary>
    /// Null until the data context is a LayoutsEditorViewModel; while it is null, both command
    /// handlers return early and the command stays disabled.
    /// </summary>
    private LayoutsEditorViewModel _viewModel;
    public GroupSelector()
    {
      InitializeComponent();
      PrepareCommands();
      DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      GroupSelector gr = sender as GroupSelector;
      if (gr == null)
        return;
      LayoutsEditorViewModel vm = gr.DataContext as LayoutsEditorViewModel;
      _viewModel = vm;
    }

    private void PrepareCommands()
    {
      CommandBindings.Add(new CommandBinding(NjmEditorCommands.SelectRow, OnSelectRow, CanSelectRow));
    }

    private void CanSelectRow(object sender, CanExecuteRoutedEventArgs e)
    {
      if (_viewModel == null)
        return;
     
      // The command is enabled only while some groups remain to add, judged by counts alone: 5
      // groups in GroupsAll and 3 allowed leaves it enabled, while 5 and 5 disables it.
      e.CanExecute = _viewModel.GroupsAll.Count > _viewModel.GroupsAllowed.Count;
    }

    private void OnSelectRow(object sender, ExecutedRoutedEventArgs e)
    {
      if (_viewModel == null)
        return;
      
      List<GroupInfo> gr_all = _viewModel.GroupsAll.ToList();
      List<GroupInfo> allowed_groups = _viewModel.GroupsAllowed.ToList();

      // Candidates are the groups that are not already allowed, compared with GroupInfo's equality
      // as List.Contains applies it.
      List<GroupInfo> gr_all_exclusive = gr_all.Where(x => !allowed_groups.Contains(x)).ToList();


      GroupItemSelectFromListWindow dlg_window = new GroupItemSelectFromListWindow(gr_all_exclusive)
      {
        Owner = Window.GetWindow(this),
        DataContext = gr_all_exclusive,
        Title = Properties.Resources.titleGroupItemSelectFromList
      };

      VisualHelper.ShowModal(dlg_window, this);
      
      if (WindowAttachedProperties.GetMessageBoxResult(dlg_window) == MessageBoxResult.OK)
      {
        // Picked groups are added only on an OK result; a Cancel result changes nothing.
        foreach (GroupInfo groupInfo in dlg_window.SelectedGroupInfos)
          _viewModel.GroupsAllowed.Add(groupInfo);
      }
   }

    private void Ok_OnClick(object sender, RoutedEventArgs e)
    {
      Window wnd = Window.GetWindow(this);
      if (wnd == null)
        return;
      // Layouts are refreshed only when the hosting window is owned by a LayoutsEditorWindow.
      LayoutsEditorWindow w = wnd.Owner as LayoutsEditorWindow;
      if (w != null)
        w.UpdateLayouts();

      WindowAttachedProperties.SetMessageBoxResult(wnd, MessageBoxResult.OK);
      wnd.Close();

    }

    private void Cancel_OnClick(object sender, RoutedEventArgs e)
    {
      Window wnd = Window.GetWindow(this);
      if (wnd == null)
        return;
      WindowAttachedProperties.SetMessageBoxResult(wnd, MessageBoxResult.Cancel);
      wnd.Close();
    }

    public static Window GetGroupsSelectorWindow(object data_context, Window owner = null)
    {
      GroupSelector gs = new GroupSelector();
      Window w = new Window
      {
        Title = Properties.Resources.titleGroupsSelector,
        Owner = owner,
        Width = 500,
        Height = 500,
        Content = gs,
        ResizeMode = ResizeMode.NoResize,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow,
        DataContext = data_context
      };
      // Marks the window to close on Esc through the CloseOnEsc attached property.
      w.SetValue(WindowAttachedProperties.CloseOnEscProperty, true);
      
      return w;
    }
  }
}
