/*
 * Builds and maintains a two-level node tree for a schedule list view. Top-level nodes stand for
 * media blocks, and each one holds nodes for its schedule items plus a duration footer and a
 * full-width row. UpdateNodes rebuilds the whole tree from an interval, while AddBlocks,
 * RemoveBlocks and UpdateBlocks change it in place. All of them work inside a NodesSource update
 * lock and find block nodes by UID through a shared dictionary. Columns are merged from block and
 * schedule-item metadata with the user's saved settings, and later changes to the column set or to
 * a column's properties are written back to the settings container.
 */
using Controls.Collections;
using Controls.Helpers;
using Controls.ViewModels;
using NodeListView = Controls.ViewModels.NodeListView;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using Contracts.Editors;
using Microsoft.Practices.Prism;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace ScheduleUIModule.Model
{
    sealed class SchedulesDataProvider
    {
        /// <summary>
        /// ключ, по которому колонки расписания будут восстановлены из конфига
        /// </summary>
        private const string CURRENT_COLUMNS_KEY = "ColumnsParametersKey";

        /// <summary>
        /// Maps a block UID to its top-level node so RemoveBlocks and UpdateBlocks can find it
        /// without walking the tree; it is kept in step with _nList by every method that adds or
        /// removes block nodes.
        /// </summary>
        private readonly Dictionary<string, NodeItem> _dicBlockNodes = new Dictionary<string, NodeItem>();

        /// <summary>
        /// Selection remembered across a rebuild: Key is the block UID and Value is the schedule
        /// item UID, or null when the block itself was selected; a null Key means there is nothing
        /// to restore.
        /// </summary>
        private KeyValuePair<string, string> _selectedElement;
        /// <summary>
        /// Root list whose Items are the block nodes; it is the source of NodesSource.
        /// </summary>
        private readonly NodeList _nList = new NodeList();
        private readonly ISettingsContainer _settingsContainer;

        public NodeCollectionView NodesSource { get; private set; }

        /// <summary>
        /// Column set shared with NodesSource and filled by InitColumns; every node's cells are
        /// built from it, and changes to it are saved under CURRENT_COLUMNS_KEY.
        /// </summary>
        public readonly ObservableCollection<IListViewColumnModel> _columns = new ObservableCollection<IListViewColumnModel>();

        private readonly IEditorResolver _resolver;

        public SchedulesDataProvider(IEditorResolver resolver, ISettingsContainer settingsContainer)
        {
            this._resolver = resolver;
            this._settingsContainer = settingsContainer;
            // NodesSource must exist before InitColumns runs, because InitColumns subscribes to
            // its Columns.
            NodesSource = new NodeCollectionView(_columns);
            NodesSource.SetSource(_nList, true);
            
            InitColumns();
        }

        public void UpdateNodes(IMediaScheduleInterval interval)
        {
            // Everything runs under LockUpdate, and the using block releases it even on the early
            // return below.
            using (NodesSource.LockUpdate(true))
            {
                ((IBaseNodeItem)NodesSource.Source).Items.Clear();
                _dicBlockNodes.Clear();

                // A null interval or a null Blocks leaves the tree empty, because the root items
                // and the UID map are both cleared before this check.
                if (interval==null || interval.Blocks == null)
                    return;
                
                foreach (var block in interval.Blocks)
                {
                    var blcNode = new NodeItem();
                    // Fills the block's cells from its own properties for the shared columns; Tag
                    // keeps the block so selection and menu code can get it back from the node.
                    NodeListView.BuilderNodeItem.FillNodeItem(_resolver, blcNode, block, _columns);

                    blcNode.Tag = block;

                    FillNodeBlock(block, blcNode);

                    // Because this is an indexer assignment, a repeated UID replaces the map entry
                    // while both nodes stay in the list.
                    _dicBlockNodes[block.UID] = blcNode; 
                    _nList.Items.Add(blcNode);
                }
            }
        }

        /// <summary>
        /// Appends a block node's children in a fixed order: one node per schedule item, then the
        /// duration footer, then a row spanning all columns. HasExpander and IsItemFooter are flags
        /// that MyCellTemplateSelector reads to pick cell templates. UpdateBlocks calls this after
        /// clearing a node's children, so this method only adds to Items and never replaces them.
        /// </summary>
        private void FillNodeBlock(IMediaBlock block, NodeItem nodeBlock)
        {
            nodeBlock["HasExpander"] = true;

            foreach (IScheduleItem item in block.ScheduleItems)
            {
                // Schedule item nodes wrap the item in ScheduleNodeItem and also keep it in Tag,
                // which SaveSelectedElementInfo and the menu actions read.
                var schItem = new ScheduleNodeItem(item);
                NodeListView.BuilderNodeItem.FillNodeItem(_resolver,schItem, item, _columns);
                schItem.Tag = item;
                nodeBlock.Items.Add(schItem);
            }

            //Добавление блоков продолжительности
            {
                var nodeTimeDuration = new NodeItem();
                nodeTimeDuration["IsItemFooter"] = true;

                // The footer shows the block's real duration in the StartTime column, where the
                // template selector gives it Item_Footer_Start.
                nodeTimeDuration["StartTime"] = block.GetRealDuration();
                nodeBlock.Items.Add(nodeTimeDuration);

                {
                    var colsChildHeader = new NodeItem();
                    colsChildHeader["StartTime"] = "Строка на все столбцы с одним родительским столбцом, откуда выводятся данные";
                    // This row sets EntireRowColumnName to StartTime and puts a fixed text in that
                    // column; it has no flags and no children, so the template selector gives its
                    // StartTime cell Item_Start.
                    colsChildHeader.EntireRowColumnName = "StartTime";
                    nodeBlock.Items.Add(colsChildHeader);
                }
            }
        }

        /// <summary>
        /// Builds the column list from the column metadata of IMediaBlock and IScheduleItem, merged
        /// with Union so a column found on both types appears once under default equality, and then
        /// shaped by the user's saved column info. Handlers are attached only after the list is
        /// filled, so the initial Clear and AddRange do not trigger a save.
        /// </summary>
        private void InitColumns()
        {
            var colMeta = ListViewColumnModelHelper.TryGetColumns(typeof(IMediaBlock));
            var colMeta2 = ListViewColumnModelHelper.TryGetColumns(typeof(IScheduleItem));
            var user = ListViewColumnModelHelper.GetUserColumnsInfo(_settingsContainer, CURRENT_COLUMNS_KEY);
            var constructed = ListViewColumnModelHelper.ConstructColumns(colMeta.Union(colMeta2), user);
            
            _columns.Clear();
            _columns.AddRange(constructed);

            foreach (var npc in NodesSource.Columns.OfType<INotifyPropertyChanged>())
            {
                npc.PropertyChanged += NodeColumnOnPropertyChanged;
            }

            _columns.CollectionChanged += ColumnsOnCollectionChanged;
        }

        #region column changed 
        /// <summary>
        /// Any add, remove, move or reset of the column list rewrites the saved column info under
        /// CURRENT_COLUMNS_KEY.
        /// </summary>
        private void ColumnsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            ListViewColumnModelHelper.SaveUserColumnsInfo(_settingsContainer, _columns, CURRENT_COLUMNS_KEY);
            Trace.WriteLine("ColumnsOnCollectionChanged");
        }

        /// <summary>
        /// A property change on any column that was subscribed in InitColumns also rewrites the
        /// full saved column info.
        /// </summary>
        private void NodeColumnOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ListViewColumnModelHelper.SaveUserColumnsInfo(_settingsContainer, _columns, CURRENT_COLUMNS_KEY);
        }
        #endregion

        /// <summary>
        /// Reselects the node recorded by SaveSelectedElementInfo: first the block view with the
        /// saved UID among NodesSource.Items, then, if an item UID was saved, the child view with
        /// that UID inside the block. If the block is found but the item is not, nothing is
        /// selected. Example: saved (B1, I7) selects item I7 under block B1, and saved (B1, null)
        /// selects block B1.
        /// </summary>
        private void RestoreselectedElement()
        {
            if (_selectedElement.Key != null)
            {
                NodeItemView blockView = NodesSource.Items
                    .FirstOrDefault(c => c.Source.Tag is IMediaBlock && ((IMediaBlock)c.Source.Tag).UID == _selectedElement.Key);
                if (_selectedElement.Value != null && blockView!=null)
                {
                    blockView = blockView.Items.FirstOrDefault(c => c.Source.Tag is IScheduleItem && ((IScheduleItem)c.Source.Tag).UID == _selectedElement.Value);
                }
                if (blockView != null)
                    NodesSource.SelectItem(blockView);
            }
        }

        /// <summary>
        /// Records the current selection as UIDs, because UpdateBlocks replaces a block's child
        /// nodes when it clears and refills it. If nothing is selected, the node has no Source, or
        /// a schedule item has no Block, the previous value stays; a selected node whose Tag is
        /// neither type clears it.
        /// </summary>
        private void SaveSelectedElementInfo()
        {
            var node = NodesSource.SelectedItem as NodeItemView;
            if (node != null && node.Source != null)
            {
                var scheduleItem = node.Source.Tag as IScheduleItem;
                if (scheduleItem != null)
                {
                    if (scheduleItem.Block!=null)
                        _selectedElement = new KeyValuePair<string, string>(scheduleItem.Block.UID, scheduleItem.UID);
                }
                else
                {
                    var block = node.Source.Tag as IMediaBlock;
                    if (block != null)
                        _selectedElement = new KeyValuePair<string, string>(block.UID, null);
                    else
                        _selectedElement = default(KeyValuePair<string, string>);
                }
            }
        }

        #region Добавление/удаление/обновление свойств блоков
        /// <summary>
        /// Inserts nodes for new blocks at their positions in intervalBlocks, which must already
        /// contain them. The positions only match the tree when it already holds the other interval
        /// blocks in the same order. Blocks are handled in ascending StartTime. Example: with
        /// interval order A, B, C, D, a tree holding A and C, and B starting before D, B is
        /// inserted at 1 giving A, B, C, and then D at 3 giving A, B, C, D.
        /// </summary>
        public void AddBlocks(IEnumerable<IMediaBlockBase> blocksNew, IEnumerable<IMediaBlockBase> intervalBlocks)
        {
            var sortedFrom = blocksNew.Cast<IMediaBlock>().OrderBy(c => c.StartTime);
            // Materialized once, so each IndexOf call walks a list instead of enumerating the
            // source again.
            var intervalBlksList = intervalBlocks.ToList();
            
            using (NodesSource.LockUpdate(true))
            {
                // A block missing from intervalBlocks throws, which ends the loop; blocks inserted
                // before it stay in the tree, and the exception is caught and dropped below.
                try
                {
                    // Берём по очереди добавленные блоки и ищем их позицию в списке блоков интервала.
                    // при совпадении вставляем по полученному индексу
                    foreach (IMediaBlock block in sortedFrom)
                    {
                        int index = IndexOf(c => c.UID == block.UID, intervalBlksList);
                        if (index > -1)
                        {
                            var blcNode = new NodeItem();
                            NodeListView.BuilderNodeItem.FillNodeItem(_resolver, blcNode, block, _columns);

                            blcNode.Tag = block;

                            FillNodeBlock(block, blcNode);

                            _dicBlockNodes[block.UID] = blcNode; 
                            _nList.Items.Insert(index, blcNode);
                        }
                        else throw new IndexOutOfRangeException("[ScheduleUIModule] Не найдена позиция вставки для нового блока.");
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns the zero-based position of the first block that matches the predicate, or -1
        /// when none matches or the sequence is empty.
        /// </summary>
        private int IndexOf(Predicate<IMediaBlockBase> predicate, IEnumerable<IMediaBlockBase> blocks)
        {
            int index = 0;
            foreach (var block in blocks)
            {
                if (predicate(block))
                    return index;
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Detaches each block's node from its parent if it has one, otherwise from the root list,
        /// and drops its UID entry. UIDs not in the map are skipped, so removing an unknown or
        /// already removed block does nothing.
        /// </summary>
        public void RemoveBlocks(IEnumerable<IMediaBlockBase> blocks)
        {
            using (NodesSource.LockUpdate(true))
            {
                foreach (IMediaBlockBase block in blocks)
                {
                    NodeItem node;
                    if (_dicBlockNodes.TryGetValue(block.UID, out node))
                    {
                        if (node.Parent != null)
                            node.Parent.Items.Remove(node);
                        else
                            _nList.Items.Remove(node);

                        _dicBlockNodes.Remove(block.UID);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds only the children of each known block node, not the block's own cells. The
        /// selection is saved before the children are cleared and restored after they are refilled,
        /// so a selected schedule item in that block stays selected if its UID is still present.
        /// Unknown UIDs are skipped, and each block must be an IMediaBlock for the cast to succeed.
        /// </summary>
        public void UpdateBlocks(IEnumerable<IMediaBlockBase> blocks)
        {
            using (NodesSource.LockUpdate(true))
            {
                foreach (IMediaBlockBase block in blocks)
                {
                    NodeItem node;
                    if (_dicBlockNodes.TryGetValue(block.UID, out node))
                    {
                        SaveSelectedElementInfo();
                        node.Items.Clear();
                        FillNodeBlock((IMediaBlock)block, node);
                        RestoreselectedElement();
                    }
                }
            }
        }
        #endregion
    }

}
