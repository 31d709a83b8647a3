/*
 * Represents one open log file as a tab. It holds a source list of log records, a filtered list,
 * and a tree of filter conditions that the user edits through dialogs. AddRecords appends new
 * records to the source list and the caller's matching records to the filtered list.
 * ExecuteCommand compiles an expression from the tree's first top-level node and hands it to
 * SetFilter, which rebuilds the filtered list from the source list and switches ViewCollection to
 * it; ClearFilter switches back. Closing runs Dispose, which empties both lists and the tree and
 * then raises CloseTabItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Controls.DialogsNs.Common;
using Controls.Services;
using Controls.ViewModels;
using TORBEVIA.ExpressionFilter;
using TORBEVIA.ExpressionFilter.WPF;
using TORBEVIA.ExpressionFilter.WPF.ViewModels;
using TORBEVIA.LogView.Models;
using Dialogs.StandartDialogs;
using TORBEVIA.LogView.Properties;
using Infrastructure.Prism;
using LinqKit;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace TORBEVIA.LogView.ViewModels
{
    /// <summary>
    /// _showSourceCollection decides which of the two lists ViewCollection returns; it starts true,
    /// so the unfiltered list is shown until a filter is applied.
    /// </summary>
    public class TabItemViewModel : NotificationObjectEx, IDisposable
    {
        public readonly Func<bool> IsAutoScroll;
        public readonly LogFileInfo FileInfo;
        private IWindowService _windowService;

        private bool _showSourceCollection = true;

        private ObservableCollection<LogItem> _viewCollection;
        private LogItem _viewSelectedItem;

        private ObservableCollection<LogItem> _sourceCollection;
        private LogItem _sourceSelectedItem;

        public TabItemViewModel(LogFileInfo fileInfo, IWindowService WindowService, Func<bool> isAutoScroll)
        {
            // Each argument is assigned and null-checked in one expression, and the chain stops at
            // the first null. Any later fields stay unassigned, and an ArgumentNullException with
            // no parameter name is thrown.
            if (
                (FileInfo = fileInfo) == null 
                || (_windowService = WindowService) == null 
                || (IsAutoScroll = isAutoScroll) == null
                )
                throw new ArgumentNullException();

            //Init NodeView
            var columns = new ObservableCollection<IListViewColumnModel>(new[]
                { 
                    new ListViewColumnModel("Field") { Width = 220, DisplayName = Resources.Field },
                    new ListViewColumnModel("Condition") { Width = 200, DisplayName = Resources.Condition },
                    new ListViewColumnModel("Value") { Width = 400, DisplayName = Resources.Value }
                });

            // The tree starts with one root filter whose context menu commands are disabled.
            // GetParentCombinerFilter falls back to this first top-level node, and
            // ExecuteCommandHandler builds its expression from it.
            var nodeList = new NodeList();
            INodeItem rootFilter = new LogFilterNodeItem {EnabledContextMenuCommand = false};
            nodeList.Items.Add(rootFilter);

            NodeView = new NodeCollectionView(columns);
            NodeView.SetSource(nodeList, false);



            // Add and AddGroup share one CanExecute, which needs a combiner at or above the
            // selection. Remove reports itself as always executable and checks its own
            // preconditions when it runs. Close calls Dispose directly.
            AddCommand = new DelegateCommand(AddCommandHandler, CanAddHandler);
            AddGroupCommand = new DelegateCommand(AddGroupHandler, CanAddHandler);
            RemoveCommand = new DelegateCommand(RemoveCommandHadler, CanRemoveCommandHandler);
            ExecuteCommand = new DelegateCommand(ExecuteCommandHandler);
            ClearCommand = new DelegateCommand(ClearCommandHandler);
            CloseCommand = new DelegateCommand(Dispose);
        }
        

        public String Header
        {
            get
            {
                return FileInfo.FileName;
            }
        }

        public ObservableCollection<LogItem> ViewCollection 
        {
            get
            {
                // Returns the source list while no filter is shown and the filtered list
                // otherwise; either may still be null before the first records arrive.
                return _showSourceCollection ? _sourceCollection : _viewCollection;
            }
        }

        public LogItem ViewSelectedItem
        {
            get { return _viewSelectedItem; }
            set
            {
                // The selection is copied into SourceSelectedItem only when it actually changes,
                // so the source list follows what is selected in the displayed list.
                if (SetProperty(ref _viewSelectedItem, value))
                {
                    SourceSelectedItem = value;
                }
            }
        }


        public ObservableCollection<LogItem> SourceCollection 
        {
            get
            {
                return _sourceCollection;
            }
        }


        public LogItem SourceSelectedItem
        {
            get
            {
                return _sourceSelectedItem;
            }
            set
            {
                SetProperty(ref _sourceSelectedItem, value);                
            }
        }



        /// <summary>
        /// srcItems are the new records and fltItems are the caller-supplied subset that matches
        /// the current filter; Filter is not applied here. A null or empty srcItems batch is
        /// ignored entirely, even when fltItems has items.
        /// </summary>
        public void AddRecords(List<LogItem> srcItems, List<LogItem> fltItems)
        {
            if(srcItems == null || srcItems.Count == 0)
            {
                return;
            }

            // The first batch creates the source list. ViewCollection is raised here only when
            // there is no filtered batch, because otherwise it is raised below when the filtered
            // list is created.
            if (_sourceCollection == null )
            {
                _sourceCollection = new ObservableCollection<LogItem>(srcItems);
                RaisePropertyChanged(() => SourceCollection);

                if (fltItems == null || fltItems.Count == 0)
                {
                    RaisePropertyChanged(() => ViewCollection);
                }
            }
            else
            {
                // Later batches are added one record at a time, so each record raises its own
                // collection change.
                foreach( var k in srcItems)
                {
                    _sourceCollection.Add(k);
                }
            }

            //Комбинированный вызов изменений, вместо двух отдельных. 
            if(fltItems == null || fltItems.Count == 0)
            {
                return;
            }

            if (_viewCollection == null)
            {
                // Creating the filtered list raises ViewCollection even while the source list is
                // shown; in that case the getter still returns the source list.
                _viewCollection = new ObservableCollection<LogItem>(fltItems);
                RaisePropertyChanged(() => ViewCollection);
            }
            else
            {
                foreach( var k in fltItems)
                {
                    _viewCollection.Add(k);
                }
            }
        }

        /// <summary>
        /// Holds the delegate last passed to SetFilter, or null after ClearFilter.
        /// </summary>
        public Func<LogItem, bool> Filter { get; protected set; }

        public void SetFilter(Func<LogItem, bool> filter)
        {
            // A delegate equal to the current filter is ignored, so no re-filtering happens.
            if(Filter == filter)
            {
                return;
            }

            Filter = filter;

            // Before any records exist, the filter is only stored and the display stays on the
            // source list.
            if (_sourceCollection == null)
            {
                return;
            }

            // The query is lazy and runs once, while the list below is built or refilled.
            var o = _sourceCollection.Where(filter);

            if (_viewCollection == null)
            {
                _viewCollection = new ObservableCollection<LogItem>(o);
            }
            else
            {
                // An existing filtered list is cleared and refilled in place rather than replaced,
                // so bindings keep the same instance and see a reset followed by one add for each
                // match.
                _viewCollection.Clear();
                foreach(var o1 in o)
                {
                    _viewCollection.Add(o1);
                }
            }

            // ViewCollection is raised only when switching from the source list to the filtered
            // list; if the filtered list was already shown, the in-place refill has already
            // notified the view.
            if (!_showSourceCollection)
            {
                return;
            }

            _showSourceCollection = false;
            RaisePropertyChanged(() => ViewCollection);
        }

        /// <summary>
        /// Drops the filter and switches the display back to the source list before emptying the
        /// filtered list. The filtered list is kept, so a later SetFilter or AddRecords reuses the
        /// same instance.
        /// </summary>
        public void ClearFilter()
        {
            Filter = null;

            if (!_showSourceCollection)
            {
                _showSourceCollection = true;

                RaisePropertyChanged(() => ViewCollection);
            }
            if (_viewCollection != null)
            {
                _viewCollection.Clear();
            }
        }




        #region NodeView

        public NodeCollectionView NodeView { get; private set; }

        /// <summary>
        /// Родительский фильтр -комбинированый 
        /// </summary>
        private INodeItem GetParentCombinerFilter(NodeItemView itemView)
        {
            // With no selection, the search starts from the first top-level node, which is the
            // root filter.
            if (itemView == null)
            {
                itemView = NodeView.Items.FirstOrDefault();
                if (itemView == null)
                {
                    return null;
                }
            }

            // Walks upward from the node itself to the nearest node whose FilterAction is a
            // combiner. Selecting a condition inside a group returns that group, and selecting a
            // group returns the group itself. The cast expects every node in the tree to be a
            // LogFilterNodeItem.
            INodeItem o = itemView.Source;

            //Выбран Child-элемент, нужно получить его родителя.
            do
            {
                var fi = (LogFilterNodeItem)o;

                if (fi.FilterAction is CombinerFilterViewModel<LogItem>)
                {
                    return o;
                }

                o = o.Parent;
            } while (o != null);

            return null;
        }


        #region AddCommand
        /// <summary>
        /// Добавить элемент
        /// </summary>
        public DelegateCommand AddCommand { get; private set; }
        private void AddCommandHandler()
        {
            // Nothing changes if no combiner is found, the dialog fails to show, it is not closed
            // with OK, or nothing is picked in its tree.
            var parentItem = (LogFilterNodeItem) GetParentCombinerFilter((NodeItemView)NodeView.SelectedItem);

            if (parentItem == null)
            {
                return;
            }

            var addFilterVm = new AddFilterViewModel(parentItem.RootFieldNode);
            var outerVm = new AddFilterDialogViewModel(Resources.AddCondition, addFilterVm);

            if (!_windowService.ShowDialog(outerVm))
            {
                return;
            }

            //Проверить результат выполнения
            if (outerVm.Result != DialogButton.OK)
            {
                return;
            }

            var fil = (NodeItemView)addFilterVm.NodeView.SelectedItem;
            if (fil == null)
            {
                return;
            }
            // The picked node's Tag holds a MenuItemSelfUncheked<Type>, which is passed to the new
            // node's FieldCommand only if that command accepts it.
            var actionFilter = (MenuItemSelfUncheked<Type>) fil.Source.Tag;

            //Добавляем новый элемент
            var addedNodeItem = new LogFilterNodeItem();

            if (addedNodeItem.FieldCommand.CanExecute(actionFilter))
            {
                addedNodeItem.FieldCommand.Execute(actionFilter);
            }

            parentItem.Items.Add(addedNodeItem);

            //Отображение дочерних элементов у родителя.
            if (parentItem.Items.Count == 1)
            {
                // The new node appears in NodeView.Items only while its parent is expanded, and
                // the selection step below depends on that.
                parentItem.IsExpanded = true;
                parentItem.IsVisibleExpander = true;
            }

            //Выбор добавленного элемента. При условии, что родительский элемент раскрыт(IsExpanded == true).
            //Только тогда будет сформирован коллекция View.
            var nodeItemView = NodeView.Items.FirstOrDefault(o => o.Source == addedNodeItem);
            if (nodeItemView != null)
            {
                NodeView.SelectItem(nodeItemView);
            }
        }

        private bool CanAddHandler()
        {
            return (GetParentCombinerFilter((NodeItemView) NodeView.SelectedItem) != null);
        }
        #endregion


        #region AddGroupCommand
        /// <summary>
        /// Добавить группу
        /// </summary>
        public DelegateCommand AddGroupCommand { get; private set; }
        /// <summary>
        /// Uses the same parent lookup and dialog checks as AddCommandHandler. The group's combine
        /// mode comes from the dialog's SelectedFilter, and the new group is not selected
        /// afterwards.
        /// </summary>
        private void AddGroupHandler()
        {
            var parentItem = (LogFilterNodeItem)GetParentCombinerFilter((NodeItemView) NodeView.SelectedItem);

            if (parentItem == null)
            {
                return;
            }

            var addGroupVm = new AddGroupViewModel();
            var outerVm = new AddGroupDialogViewModel(Resources.AddGroup, addGroupVm);

            if (!_windowService.ShowDialog(outerVm))
            {
                return;
            }

            //Проверить результат выполнения
            if (outerVm.Result != DialogButton.OK)
            {
                return;
            }

            var combFilter = new CombinerFilter<LogItem>(addGroupVm.SelectedFilter, true, null);
            var combFilterVm = new CombinerFilterViewModel<LogItem>(combFilter);
            var addedNodeItem = new LogFilterNodeItem(combFilterVm,Resources.GroupType);
            
            parentItem.Items.Add(addedNodeItem);

            //Отображение дочерних элементов у родителя.
            if (parentItem.Items.Count == 1)
            {
                parentItem.IsExpanded = true;
                parentItem.IsVisibleExpander = true;
            }
        }
        #endregion


        #region RemoveCommand
        /// <summary>
        /// Удалить элемент
        /// </summary>
        public DelegateCommand RemoveCommand { get; private set; }

        /// <summary>
        /// Removal needs a selected node that has a parent, so the top-level root can never be
        /// removed. Only a Yes answer removes the node; No, Cancel, or a dialog that fails to show
        /// leave the tree unchanged.
        /// </summary>
        private void RemoveCommandHadler()
        {
            var selectedNodeView = (NodeItemView)NodeView.SelectedItem;
            if (selectedNodeView == null)
            {
                return;
            }

            var selectedItem = (LogFilterNodeItem)selectedNodeView.Source;
            if (selectedItem == null)
            {
                return;
            }

            var parentItem = (LogFilterNodeItem)selectedItem.Parent;
            if (parentItem == null)
            {
                return;
            }

            string message;
            // Groups get a fixed message, while conditions get a formatted one that names their
            // field.
            if (selectedItem.FilterAction is CombinerFilterViewModel<LogItem>)
            {
                message = Resources.DeleteCaptionGroup;
            }
            else
            {
                message = string.Format(Resources.DeleteCaptionFormat, selectedItem.FieldView);
            }

            var yncVm = new YesNoCancelDialogViewModel(Resources.DeleteConfirmation, message);
            if (!_windowService.ShowDialog(yncVm))
            {
                return;
            }

            //Проверить результат выполнения
            if (yncVm.Result != DialogButton.Yes)
            {
                return;
            }
            parentItem.Items.Remove(selectedItem);

            // A group left with no children gets its context menu commands enabled.
            if(!parentItem.Items.Any()
                && parentItem.FilterAction != null 
                && (parentItem.FilterAction is CombinerFilterViewModel<LogItem>))
            {
                parentItem.EnabledContextMenuCommand = true;
            }
        }

        private bool CanRemoveCommandHandler()
        {
            return true;
        }
        #endregion


        #region ExecuteCommand
        /// <summary>
        /// Выполнить запрос
        /// </summary>
        public DelegateCommand ExecuteCommand { get; private set; }

        /// <summary>
        /// The filter comes from the first top-level node only, and its expression covers the whole
        /// tree beneath it. LinqKit's Expand inlines nested expression calls so the result can be
        /// compiled, and a null result clears the filter instead.
        /// </summary>
        private void ExecuteCommandHandler()
        {
            //Получаем первый Item
            NodeItemView nitem = NodeView.Items.FirstOrDefault();
            if(nitem == null)
            {
                return;
            }

            LogFilterNodeItem firstLogFilterNodeItem = (LogFilterNodeItem) nitem.Source;
            if(firstLogFilterNodeItem == null)
            {
                return;
            }

            var expr = firstLogFilterNodeItem.GetExpression(firstLogFilterNodeItem).Expand();

            if (expr == null)
            {
                ClearFilter();
                return;
            }

            var compExpr =  expr.Compile();
            SetFilter(compExpr);
        }
        #endregion

        #region ClearCommand
        /// <summary>
        /// Очистить фильтр
        /// </summary>
        public DelegateCommand ClearCommand { get; private set; }

        private void ClearCommandHandler()
        {
            ClearFilter();
        }
        #endregion

        #region CloseCommand
        /// <summary>
        /// Закрыть вкладку
        /// </summary>
        public DelegateCommand CloseCommand { get; private set; }

        public event EventHandler CloseTabItem;

        private void OnCloseTabItem()
        {
            if (CloseTabItem != null)
            {
                CloseTabItem(this, EventArgs.Empty);
            }
        }

        private bool _isDisposed;

        /// <summary>
        /// Runs only once; later calls return immediately. Both lists and the tree's source items
        /// are emptied before CloseTabItem is raised, so handlers receive an already emptied tab.
        /// </summary>
        public void Dispose()
        {
            if(_isDisposed)
            {
                return;
            }
            _isDisposed = true;

            if (_viewCollection != null)
            {
                _viewCollection.Clear();
            }

            if (_sourceCollection != null)
            {
                _sourceCollection.Clear();
            }

            NodeView.Source.Items.Clear();

            OnCloseTabItem();
        }
        #endregion
        #endregion
    }
}
