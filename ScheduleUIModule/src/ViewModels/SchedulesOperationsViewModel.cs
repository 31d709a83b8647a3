/*
 * Builds the context menus of the schedule list and carries out their commands. The constructor
 * builds three menu trees: one for a block row, one for a schedule item row and one for the empty
 * list area. Each leaf gets an action that receives the clicked object. Each action shows a dialog
 * and wraps its change in one BeginEdit and EndEdit pair on the main view model's interval editor,
 * returning without an edit when a dialog is cancelled.
 */
using Controls.ViewModels;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;
using Dialogs.StandartDialogs;
using ItemProperties.ViewModel;
using Microsoft.Win32;
using ScheduleUIModule.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ScheduleUIModule.ViewModels
{
    class SchedulesOperationsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Supplies the window service, selection, factory, helpers and interval editor that every
        /// action uses.
        /// </summary>
        private readonly ScheduleModuleViewModel _mainVm;

        public Model.MenuItemBase MenuBlock { get; private set; }

        public Model.MenuItemBase MenuScheduleItem { get; private set; }
        
        public Model.MenuItemBase MenuNodeListView { get; private set; }

        /// <summary>
        /// Columns passed in by the caller and exposed unchanged; the menu actions do not use them.
        /// </summary>
        public IEnumerable<IListViewColumnModel> Columns { get; private set; }

        public SchedulesOperationsViewModel(IEnumerable<IListViewColumnModel> columns, ScheduleModuleViewModel mainVm)
        {
            _mainVm = mainVm;
            PrepareBlockMenuItems();
            PrepareSchedulesMenuItems();
            PrepareMenuNodeListView();

            Columns = columns;
        }

        private void PrepareMenuNodeListView()
        {
            // Root entries are created with a null parent and a null action; each child gets its
            // root as parent and a method of this class as its action.
            MenuNodeListView = new MenuItemBase("root_NodeListView", null, null, null);

            MenuNodeListView.Children.Add(new MenuItemBase("Создать блок", MenuNodeListView, null, InsertBlock));
        }

		private void PrepareBlockMenuItems()
        {
            MenuBlock = new MenuItemBase("root_Block", null, null, null);

            MenuBlock.Children.Add(new MenuItemBase("Создать блок", MenuBlock, null, InsertBlock));
            MenuBlock.Children.Add(new MenuItemBase("Удалить выбранные блоки", MenuBlock, null, RemoveBlocks));

            MenuBlock.Children.Add(new MenuItemBase("Добавить элемент", MenuBlock, null, InsertScheduleItem));
        }

	    private void PrepareSchedulesMenuItems()
        {
            MenuScheduleItem = new MenuItemBase("root_ScheduleItems", null, null, null);

            MenuScheduleItem.Children.Add(new MenuItemBase("Добавить элемент", MenuScheduleItem, null, InsertScheduleItem));
            MenuScheduleItem.Children.Add(new MenuItemBase("Удалить выбранные элементы", MenuScheduleItem, null, RemoveSheduleItems));
        }

        /// <summary>
        /// Runs from a schedule item row, but after confirmation it removes every selected schedule
        /// item, not only the clicked one, and ignores selected blocks. All removals go into one
        /// edit operation.
        /// </summary>
        private void RemoveSheduleItems(object itemClicked)
        {
            var scheduleItem = itemClicked as IScheduleItem;
            if (scheduleItem == null)
                return;

            var dlg = new YesNoDialogViewModel("Подтверждение удаления", "Вы действительно хотите удалить выбранные элементы расписания?");
            if (!_mainVm.WindowService.ShowDialog(dlg))
                return;

            var blocks = _mainVm.NodesCollection.SelectedItems
                .Cast<NodeItemView>()
                .Where(c => c.Source.Tag is IScheduleItem)
                .Select(c => c.Source.Tag)
                .Cast<IScheduleItem>();

            var info = new EditOperationInfo("ScheduleUI", "Удаление элементов расписания", "", "FentetorUserName");
            var editOperation = _mainVm.ScheduleIntervalEditor.BeginEdit(info);
            foreach (var block in blocks)
            {
                editOperation.RemoveScheduleItem(block);
            }

            _mainVm.ScheduleIntervalEditor.EndEdit(editOperation);
        }

        /// <summary>
        /// Lets the user pick an audio file, creates a schedule item from it and shows its
        /// properties dialog before inserting it. Clicked on a block, the item goes into that block
        /// with position uint.MaxValue; clicked on a schedule item, it goes into that item's block
        /// with that item's InBlockId. A cancelled dialog, a null item from the factory, or a
        /// clicked object of another type ends the action without an edit.
        /// </summary>
        private void InsertScheduleItem(object itemClicked)
        {
            var openFileDlg = new OpenFileDialog {Filter = "Audio files (*.wav, *.mp3, *.aiff)|*.wav;*.mp3;*.aiff"};
 
            var res = openFileDlg.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit false stops here.
            if (res == false)
            {
                return;
            }

            var scheduleItem = _mainVm.ScheduleTypesFactory.CreateScheduleItemFromFile(openFileDlg.FileName);
            if (scheduleItem == null)
                return;

            var block = itemClicked as IMediaBlock;
            uint idFromInsert = uint.MaxValue;

            if (block == null)
            {
                var iScheduleItem = itemClicked as IScheduleItem;
                if (iScheduleItem == null)
                    return;

                idFromInsert = iScheduleItem.InBlockId;
                block = iScheduleItem.Block;
            }

            scheduleItem.Block = block;

            var dlg = new ItemPropertiesDialogViewModel(string.Empty, new ItemPropertiesBaseViewModel(scheduleItem, _mainVm.LayoutHelper, _mainVm.PropertyEditorWpfHelper));
            if (!_mainVm.WindowService.ShowDialog(dlg))
                return;

            var info = new EditOperationInfo("ScheduleUI", "Вставка ScheduleItem", "", "FentetorUserName");
            var editOperation = _mainVm.ScheduleIntervalEditor.BeginEdit(info);

            editOperation.InsertScheduleItem(scheduleItem, idFromInsert, true);

            _mainVm.ScheduleIntervalEditor.EndEdit(editOperation);
        }

        /// <summary>
        /// Works like RemoveSheduleItems: it needs a clicked block, asks for confirmation, and then
        /// removes every selected block in one edit operation.
        /// </summary>
        private void RemoveBlocks(object itemClicked)
        {
            var block = itemClicked as IMediaBlock;
            if (block == null)
                return;

            var dlg = new YesNoDialogViewModel("Подтверждение удаления", "Вы действительно хотите удалить выбранные блоки?");
            if (!_mainVm.WindowService.ShowDialog(dlg))
                return;

            var blocks = _mainVm.NodesCollection.SelectedItems
                .Cast<NodeItemView>()
                .Where(c => c.Source.Tag is IMediaBlock)
                .Select(c => c.Source.Tag)
                .Cast<IMediaBlock>();

            var info = new EditOperationInfo("ScheduleUI", "Удаление блоков", "", "FentetorUserName");
            var editOperation = _mainVm.ScheduleIntervalEditor.BeginEdit(info);
            foreach (var blk in blocks)
            {
                editOperation.RemoveBlock(blk);
            }

            _mainVm.ScheduleIntervalEditor.EndEdit(editOperation);
        }

        /// <summary>
        /// Creates a block starting now, lets the user edit it in the properties dialog, and adds
        /// it only if the dialog returns true. The clicked object is not used, so the same action
        /// serves both the block menu and the empty list area.
        /// </summary>
        private void InsertBlock(object itemClicked)
        {
            IMediaBlock block = _mainVm.ScheduleTypesFactory.CreateMediaBlock(0);

            block.StartTime = DateTime.Now;

            var dlg = new ItemPropertiesDialogViewModel("Добавление IMediaBlock", new ItemPropertiesBaseViewModel(block, _mainVm.LayoutHelper, _mainVm.PropertyEditorWpfHelper));
            if (!_mainVm.WindowService.ShowDialog(dlg))
                return;

            var info = new EditOperationInfo("ScheduleUI", "Вставка блока", "", "FentetorUserName");
            var editOperation = _mainVm.ScheduleIntervalEditor.BeginEdit(info);

            editOperation.AddBlock(block);

            _mainVm.ScheduleIntervalEditor.EndEdit(editOperation);

        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the handler to a local means a subscriber removed on another thread between the
        /// check and the call cannot cause a null reference; CallerMemberName fills in the name of
        /// the calling member.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
