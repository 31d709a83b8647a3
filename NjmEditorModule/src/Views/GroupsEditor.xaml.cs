/*
 * Grid-based editor for the group list of a LayoutsEditorViewModel. The InsertRow command opens a
 * GroupItemEditWindow on a new group and appends the group to the grid's source collection only on
 * OK, while Copy on the grid is always disabled. OK saves through SaveGroups; if SaveGroups
 * returns an error, the error is shown and the editor stays open. Otherwise OK asks an owning
 * LayoutsEditorWindow to refresh layouts and closes, and Cancel just closes. GetGroupsEditorWindow
 * hosts the control in a fixed-size window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Controls.AttachedProperties;
using Controls.Helpers;
using NetHelpers.Serialization;
using NjmEditorModule.Behaviors;
using NjmEditorModule.ViewModels;
using NjmEditorModule.Properties;
using NJM.Model;

namespace NjmEditorModule.Views
{
  /// <summary>
  /// Interaction logic for GroupsEditor.xaml
  /// </summary>
  public partial class GroupsEditor : UserControl
  {

    public static readonly RoutedEvent GroupsUpdatedEvent = EventManager.RegisterRoutedEvent(
      "GroupsUpdated", RoutingStrategy.Bubble, typeof(EventHandler<RoutedEventArgs>), typeof(GroupsEditor));

    public GroupsEditor()
    {
      InitializeComponent();
      PrepareCommands();
    }

    private void PrepareCommands()
    {
      CommandBindings.Add(new CommandBinding(NjmEditorCommands.InsertRow, Command_Executed, OnCanExecute));
      dgv.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, Command_Executed, OnCanExecute));
    }

    private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Marking Copy as handled and not executable stops the grid's copy command from running.
      if (e.Command == ApplicationCommands.Copy)
      {
        e.CanExecute = false;
        e.Handled = true;
        return;
      }
      if (e.Command == NjmEditorCommands.InsertRow)
        e.CanExecute = true;
    }

    private void Command_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // The handler acts only when the command came from a DataGrid. The new row goes into the
      // collection that the grid's default view wraps, provided that collection is an ICollection
      // of GroupInfo.
      System.Windows.Controls.DataGrid dg = e.OriginalSource as System.Windows.Controls.DataGrid;
      if (dg == null)
        return;

      ICollectionView cv = CollectionViewSource.GetDefaultView(dg.ItemsSource);
      ICollection<GroupInfo> col = cv.SourceCollection as ICollection<GroupInfo>;

      if (col != null)
      {
        GroupInfo m_grp = new GroupInfo() { Title = "NewElement" };
        GroupItemEditWindow dlg = new GroupItemEditWindow() { Owner = Window.GetWindow(this), DataContext = m_grp, ResizeMode = System.Windows.ResizeMode.NoResize };
        VisualHelper.ShowModal(dlg, this);
        if (WindowAttachedProperties.GetMessageBoxResult(dlg) == MessageBoxResult.OK)
        {
          // Making the new group current moves the view's current item to it; the view is
          // refreshed whether or not a row was added.
          col.Add(m_grp);
          cv.MoveCurrentTo(m_grp);
        }
      }
      cv.Refresh();
    }

    private void Ok_OnClick(object sender, RoutedEventArgs e)
    {
      LayoutsEditorViewModel vm = (LayoutsEditorViewModel)DataContext; 

      string s1 = SerializationHelper.SerializeDataContractToString(vm.GroupsAll);
      IEnumerable<GroupInfo> aa = (IEnumerable<GroupInfo>)SerializationHelper.DeserializeDataContractFromString(typeof(IEnumerable<GroupInfo>), s1);

      // A null or empty string from SaveGroups means success; any other text is shown and the
      // editor stays open.
      string error = ((LayoutsEditorViewModel)DataContext).SaveGroups();

      if (!string.IsNullOrEmpty(error))
      {
        System.Windows.MessageBox.Show(error, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }
      Window wnd = Window.GetWindow(this);
      if (wnd != null)
      {
        // Unlike GroupSelector, this handler sets no message-box result on the window before
        // closing it.
        LayoutsEditorWindow ww = wnd.Owner as LayoutsEditorWindow;
        if (ww != null)
          ww.UpdateLayouts();
        wnd.Close();
      }
    }

    private void Cancel_OnClick(object sender, RoutedEventArgs e)
    {
      Window wnd = Window.GetWindow(this);
      if (wnd != null)
        wnd.Close();
    }

    public static Window GetGroupsEditorWindow(object data_context, Window owner = null)
    {
      // The data context is set on the control itself, and Ok_OnClick's direct cast requires it to
      // be a LayoutsEditorViewModel.
      GroupsEditor ge = new GroupsEditor() { DataContext = data_context };
      Window w = new Window()
      {
        Title = Properties.Resources.titleGroupsEditor,
        Owner = owner,
        Width = 500,
        Height = 500,
        Content = ge,
        ResizeMode = ResizeMode.NoResize,
        WindowStartupLocation = WindowStartupLocation.CenterOwner
      };
      w.SetValue(WindowAttachedProperties.CloseOnEscProperty, true);
      return w;
    }

  }
}
