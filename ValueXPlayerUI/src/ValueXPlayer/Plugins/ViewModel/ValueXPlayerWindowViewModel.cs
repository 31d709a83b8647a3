/*
 * Shows the player configurations held by a remote factory and stages additions, edits and
 * removals, which reach the factory only when OK is pressed. The constructor loads each object
 * with its state and subscribes to ObjectChanged so later state updates reach the matching row.
 * Add and Edit open a configuration dialog. The visible collection changes at once, while
 * _addedItems and _removedItems record what OK must send. OK deletes first and then creates, and
 * CloseWindow detaches from and disposes the factory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrovan;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using Solrovan.Plugins;
using Microsoft.Practices.Prism.Commands;

namespace ValueXPlayer.Plugins.ViewModel
{
    public class ValueXPlayerWindowViewModel : DialogValidatableViewModelPosition
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="View">IDialogWindow as View</param>
        /// <param name="rootNode">Root ValueTreeNode</param>
        public ValueXPlayerWindowViewModel(IDialogWindow View, IValueContainer rootNode) : base(View, rootNode)
        {
            _xPlayerFactory = new RemoteFactoryAdv<ValueXPlayerConfiguration, ValueXPlayerState, string, string>
            {
                FactoryId = Constants.FactoryUID
            };
            _xPlayerFactory.ObjectChanged += ObjectChangedHandler;
            foreach (var conf in _xPlayerFactory.GetObjects())
            {
                // The state is queried per UID and stored before the item is added, so it is
                // already set when the item first appears in PlayersConfigurations.
                conf.ValueXPlayerState = _xPlayerFactory.GetObjState(conf.UID);
                _playersConfigurations.Add(conf);
            }
        }

        /// <summary>
        /// Updates the state of the row whose UID matches. A UID with no row, such as one removed
        /// in this session, is ignored.
        /// </summary>
        private void ObjectChangedHandler(string uid, ValueXPlayerState state)
        {
            var source = PlayersConfigurations.SingleOrDefault(o => o.UID == uid);
            if (source != null)
                source.ValueXPlayerState = state;
        }

        #endregion

        #region Properties

        private readonly RemoteFactoryAdv<ValueXPlayerConfiguration, ValueXPlayerState, string, string> _xPlayerFactory;

        private ObservableCollection<ValueXPlayerConfiguration> _playersConfigurations =
            new ObservableCollection<ValueXPlayerConfiguration>();

        public ObservableCollection<ValueXPlayerConfiguration> PlayersConfigurations => _playersConfigurations;

        private ValueXPlayerConfiguration _selectedConfiguration;

        public ValueXPlayerConfiguration SelectedConfiguration
        {
            get { return _selectedConfiguration; }
            set
            {
                // A changed selection refreshes Edit and Remove, because both of them require a
                // non-null selection.
                if (SetProperty(ref _selectedConfiguration, value, () => SelectedConfiguration))
                {
                    EditConfigurationCommand.RaiseCanExecuteChanged();
                    RemoveConfigurationCommand.RaiseCanExecuteChanged();
                }
            }

        }

        #endregion

        #region Commands

        #region IdentCommand

        private DelegateCommand _addConfigurationCommand;
        public DelegateCommand AddConfigurationCommand
        {
            get
            {
                if (_addConfigurationCommand == null)
                    _addConfigurationCommand = new DelegateCommand(() => { AddConfigurationWithRemove(); });
                return _addConfigurationCommand;
            }
        }

        private DelegateCommand _editConfigurationCommand;
        public DelegateCommand EditConfigurationCommand
        {
            get
            {
                // Edit reuses the add path with the selected item passed to the dialog and removal
                // of the old entry requested, so an edit is staged as a delete plus a create.
                if (_editConfigurationCommand == null)
                    _editConfigurationCommand = new DelegateCommand(() => { AddConfigurationWithRemove(SelectedConfiguration, true); }, () => SelectedConfiguration != null);
                return _editConfigurationCommand;
            }
        }

        /// <summary>
        /// With no arguments this is a plain add. Nothing is staged unless the dialog returns true.
        /// </summary>
        private void AddConfigurationWithRemove(ValueXPlayerConfiguration newConfiguration = null, bool removeSelectedConfiguration = false)
        {
            var win = new View.ValueXPlayerConfigurationWindow();
            var vm = new ValueXPlayerConfigurationWindowViewModel(win, RootConfigurationNode, newConfiguration, _playersConfigurations);
            if (vm.ShowDialog(this.View))
            {
                // The old entry must be removed before SelectedConfiguration is reassigned below,
                // because RemoveConfigurationCommand acts on whatever is selected. Swapping the
                // order would remove the new item instead.
                if (removeSelectedConfiguration)
                    if(RemoveConfigurationCommand.CanExecute())
                        RemoveConfigurationCommand.Execute();
                // The dialog's result is always staged as new, even for an edit, and it becomes
                // the selection so that a further edit targets it.
                _addedItems.Add(vm.XPlayerConfiguration);
                _playersConfigurations.Add(vm.XPlayerConfiguration);
                SelectedConfiguration = vm.XPlayerConfiguration;
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        private DelegateCommand _removeConfigurationCommand;
        public DelegateCommand RemoveConfigurationCommand
        {
            get
            {
                if (_removeConfigurationCommand == null)
                    _removeConfigurationCommand = new DelegateCommand(() =>
                    {
                        // An item added in this session has never reached the factory, so removing
                        // it just unstages it. For example, adding A and then removing A leaves
                        // both lists empty and OK disabled.
                        if(!_addedItems.Contains(SelectedConfiguration))
                            _removedItems.Add(SelectedConfiguration);
                        else
                            _addedItems.Remove(SelectedConfiguration);
                        _playersConfigurations.Remove(SelectedConfiguration);
                        OkCommand.RaiseCanExecuteChanged();
                    }, 
                    ()=>SelectedConfiguration != null);
                return _removeConfigurationCommand;
            }
        }
        

        public override DelegateCommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new DelegateCommand(() =>
                        {
                            // Deletes run before creates, so an edited configuration's old object
                            // is removed before its replacement is created.
                            foreach (var conf in _removedItems)
                                _xPlayerFactory.DeleteObject(conf.UID);

                            foreach (var conf in _addedItems)
                                _xPlayerFactory.CreateObject(conf);
                            CloseWindow(true);
                        },
                        () => _addedItems.Any() || _removedItems.Any());
                return _okCommand;
            }
        }

        #endregion

        #endregion

        private List<ValueXPlayerConfiguration> _addedItems = new List<ValueXPlayerConfiguration>();
        private List<ValueXPlayerConfiguration> _removedItems = new List<ValueXPlayerConfiguration>();

        /// <summary>
        /// Unsubscribes from ObjectChanged and disposes the factory before the base close, so
        /// factory notifications stop updating this view model.
        /// </summary>
        public override void CloseWindow(bool DialogResult)
        {
            if (_xPlayerFactory != null)
            {
                _xPlayerFactory.ObjectChanged -= ObjectChangedHandler;
                _xPlayerFactory.Dispose();
            }
            base.CloseWindow(DialogResult);
        }
    }
}
