using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using NjmEditorModule.Behaviors;
using NjmEditorModule.ViewModels;
using BriraVik.Model2;
using NjmEditorModule.Properties;
using NJM.Model;

namespace NjmEditorModule.Views
{
    /// <summary>
    /// Логика взаимодействия для LayoutsEditorWindow.xaml
    /// </summary>
    public partial class LayoutsEditorWindow
    {
        public LayoutsEditorWindow()
        {
            InitializeComponent();
            DataContextChanged += LayoutsEditorWindow_DataContextChanged;
            // Middle click does not focus the grid by itself; focusing first keeps the next edit
            // from jumping to another cell.
            dgv.PreviewMouseDown += dgv_PreviewMouseDown;

            // Задаем команды окна
            CommandBindings.Add(new CommandBinding(NjmEditorCommands.ResetPhonograms, Command_Executed, OnCanExecute));
            CommandBindings.Add(new CommandBinding(NjmEditorCommands.InsertRow, Command_Executed, OnCanExecute));
            CommandBindings.Add(new CommandBinding(NjmEditorCommands.EditLayoutInfo, Command_Executed, OnCanExecute));

            // Delete and Copy are bound on the grid so they override the grid's own handling of
            // these keys.
            dgv.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, Command_Executed, OnCanExecute));
            dgv.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, Command_Executed, OnCanExecute));
        }

        /// <summary>Выделяет ячейку по нажатию на колесико, чтобы можно было зайти в режим редактирования без перескока</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
                dgv.Focus();
        }

        /// <summary> Если изменился контекст окна, то нужно задать его контекст для нашей таблицы. </summary>
        private void LayoutsEditorWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newVm = e.NewValue as NjmEditorViewModel;
            if (newVm != null)
            {
                // The grid gets its own editor view model; the window keeps the NjmEditorViewModel
                // that Ok and Delete cast to.
                dgv.DataContext = newVm.BuildLayoutsEditorVm();
            }
        }

        /// <summary> Если мы задали команду в окне, то можем ее выполнить если все параметры корректны. </summary>
        private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy)
            {
                // Handled stops the grid's built-in copy from enabling the command again.
                e.CanExecute = false;
                e.Handled = true;
            }
            else if (e.Command == NjmEditorCommands.InsertRow)
            {
                e.CanExecute = true;
            }
            else if (e.Command == NjmEditorCommands.ResetPhonograms ||
                e.Command == NjmEditorCommands.EditLayoutInfo ||
                e.Command == ApplicationCommands.Delete)
            {
                var source = e.Source as DataGrid;
                // Commands on existing rows need at least one selected row; SelectedIndex is -1
                // when none is selected.
                e.CanExecute = source != null && source.SelectedIndex > -1;
            }
        }

        /// <summary>
        /// Если мы выполняем команду в окне, то можем сделать следующее (редактирования настроек макетов):
        /// 1. Сброс фонограмм (каждый макет будет проигрывать стандартную случайную фонограмму).
        /// 2. Добавить строки в локальную таблицу макетов.
        /// 3. Редактировать выбранную информацию макета из таблицы.
        /// 4. Удалить макеты, которые не являются текущими и не используются в макетах групп.
        /// </summary>
        private void Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {   
            if (e.Command == NjmEditorCommands.ResetPhonograms)
            {
                var res = MessageBox.Show(NjmEditorModule.Properties.Resources.questionResetPhonograms, "", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (res == MessageBoxResult.Yes)
                {
                    var vm = DataContext as NjmEditorViewModel;
                    if (vm != null)
                    {
                        var source = e.Source as DataGrid;
                        if (source != null)
                        {
                            // Ids are kept as strings; Int32.Parse throws if a selected row's Id
                            // is not numeric.
                            vm.ResetPhonograms(source.SelectedItems.Cast<ILayoutInfo>().Select(a => Int32.Parse(a.Id)).ToList());                            
                        }
                    }
                }
            }
            else if (e.Command == NjmEditorCommands.InsertRow)
            {
                var dataGrid = e.OriginalSource as DataGrid;
                if (dataGrid != null)
                {
                    // Создаем новую запись и заполняем значения для таблицы.
                    var source = e.Source as DataGrid;
                    var vm = source != null ? source.DataContext as LayoutsEditorViewModel : null;
                    if (vm != null)
                    {
                        // A new record starts with the placeholder title; it joins the table only
                        // after OK.
                        var rec = new JLayoutInfo(null, null) { Title = "New layout" };
                        var le = new LayoutItemEditViewModel(rec, vm);
                        
                        // После подтверждения добавляем запись.
                        if (LayoutItemEditWindow.ShowEditDialog(le, this) == MessageBoxResult.OK)
                        {
                            le.ApplyEdit();
                            var cv = CollectionViewSource.GetDefaultView(dataGrid.ItemsSource);
                            // New rows go into the source collection behind the view, not into the
                            // view itself.
                            var layoutInfos = cv.SourceCollection as System.Collections.Generic.ICollection<ILayoutInfo>;
                            if (layoutInfos != null)
                            {
                                layoutInfos.Add(rec);
                                // Makes the new row current so it shows as selected.
                                cv.MoveCurrentTo(rec);
                            }                            
                        }
                    }
                }
            }
            else if (e.Command == NjmEditorCommands.EditLayoutInfo)
            {
                // Создаем таблицу редактирования и заполняем значениями текущего элемента.
                var grid = e.Source as DataGrid;
                var vm = grid != null ? grid.DataContext as LayoutsEditorViewModel : null;
                if (vm != null)
                {
                    // SelectedValue may be null or not a JLayoutInfo; the view model then gets
                    // null.
                    var le = new LayoutItemEditViewModel(grid.SelectedValue as JLayoutInfo, vm);
                        
                    // После подтверждения редактирования сохраняем изменения в главном списке.
                    if (LayoutItemEditWindow.ShowEditDialog(le, this) == MessageBoxResult.OK)
                    {
                        le.ApplyEdit();
                    }
                }
            }
            else if (e.Command == ApplicationCommands.Delete)
            {
                var grid = e.Source as DataGrid;
                if (grid != null)
                {
                    var res = MessageBox.Show(NjmEditorModule.Properties.Resources.questionDeleteLayouts, "", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (res == MessageBoxResult.Yes)
                    {
                        var itemsCollection = grid.Items;
                        if (((System.ComponentModel.IEditableCollectionView)itemsCollection).CanRemove)
                        {
                            // Получаем список выделенных объектов.
                            var selectedItems = new object[grid.SelectedItems.Count];
                            grid.SelectedItems.CopyTo(selectedItems, 0);

                            // Проходимся по объектам и если они не текущие и не master строка, то их удаляем.
                            foreach (var item in selectedItems.Cast<ILayoutInfo>())
                            {
                                var vm = (NjmEditorViewModel)DataContext;
                                // The layout currently in use is never removed; only that row is
                                // skipped and the rest continue.
                                if (vm.Layout.CurrentLayout != null && vm.Layout.CurrentLayout.Id == item.Id)
                                {
                                    // Нельзя удалять текущий макет
                                    MessageBox.Show(NjmEditorModule.Properties.Resources.textCantDeleteCurrentLayout, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    continue;
                                }

                                // Если выделенный макет master и на него есть ссылки в макетах групп,
                                // то сообщаем об этом и не выполняем с ним действия.
                                if (item.Master && vm.GetMasterLayoutUsageStatistics(item.Id).TotalLinks != 0)
                                {
                                    string message = string.Format(NjmEditorModule.Properties.Resources.textCantDeleteMasterLayout, item.Title);
                                    MessageBox.Show(message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    continue;
                                }

                                // Пробуем удалить выделенный макет
                                ((System.ComponentModel.IEditableCollectionView)itemsCollection).Remove(item);
                                var toRemove = vm.Layout.LayoutInfos.FirstOrDefault(x => x.LayoutInfo.Id == item.Id);
                                if (toRemove != null)
                                    vm.Layout.LayoutInfos.Remove(toRemove);
                            }
                        }
                    }
                }

                // Marked handled even when the user declines, so the grid never deletes the rows
                // itself.
                e.Handled = true;
            }
        }

        //--------------------------------------------------------------------
        /// <summary> Применяет редактирование и закрывает окно. </summary>
        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            var layoutVm = dgv.DataContext as LayoutsEditorViewModel;
            if (layoutVm != null)
            {
                // A non-empty string is an error; the window stays open so edits are not lost.
                string error = layoutVm.SaveLayouts();

                if (!string.IsNullOrEmpty(error))
                {
                    MessageBox.Show(error, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    // Обновляем изменения на родителе.
                    var parent = (NjmEditorViewModel)DataContext;                    
                    // The parent list is reloaded only after a successful save.
                    parent.Layout.ReloadLayoutInfos(false);
                    Close();
                }
            }
        }

        //--------------------------------------------------------------------
        /// <summary> Закрываем текущее окно. </summary>
        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Обновляет макеты и их групповые настройки.
        /// </summary>
        public void UpdateLayouts()
        {
            // Обновляем коллекции.
            var layoutVm = dgv.DataContext as LayoutsEditorViewModel;
            if (layoutVm != null)
            {
                layoutVm.ReloadGroups();
                layoutVm.SynchronizeLayoutsAndGroups();
            }
        }

        /// <summary> Открываем окно редактора групп для того чтобы применить в макетах изменения в настройках групп. </summary>
        private void GroupsEditor_OnClick(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as NjmEditorViewModel;
            if (vm != null)
            {
                // The groups editor gets a fresh editor view model, separate from the grid's.
                var window = GroupsEditor.GetGroupsEditorWindow(vm.BuildLayoutsEditorVm(), this);
                Controls.Helpers.VisualHelper.ShowModal(window, this);
            }
        }
    }
}
