/*
 * Drives a properties editor that switches between viewing and editing an object supplied through
 * a switchable controller. Controller changes arrive as an aggregated event on the UI thread and
 * pass through SetController, which attaches this editor and releases the previous controller. The
 * edit, save and cancel commands call the controller's BeginEdit, EndEdit and CancelEdit and flip
 * State. Replacing the object drops the cached editor, so the next read rebuilds it with the
 * matching read-only flag and the previously selected tab.
 */
using Infrastructure.Events;
using Infrastructure.Plugin;
using Infrastructure.Prism;
using Contracts;
using Contracts.Settings;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;

namespace ItemProperties.ViewModel
{
    /// <summary>
    /// View means the editor is read-only and accepts new objects. Edit means it is writable and
    /// keeps its current controller and object.
    /// </summary>
    public enum EditorState { View, Edit }

    #region ControlPannelViewModel
    [PluginExport("ItemProperties")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class ItemPropertiesViewModel : ItemPropertiesBaseViewModel, IPlugin, ISwitchableEditor, IDisposable
    {
        #region Fields
        public const string ContractName = "ItemProperties";

        private SwitchableControllerEvent _controllerEvent;
        /// <summary>
        /// Each instance gets its own id, for example ItemProperties followed by a dot and a new
        /// GUID, until a caller overwrites it.
        /// </summary>
        private string _pluginID = $"{ContractName}.{Guid.NewGuid()}";

        /// <summary>
        /// Remembers the tab that was current when the object was replaced, so the rebuilt editor
        /// can reopen it.
        /// </summary>
        private string _selectedTabUID;

        private ISwitchableController _swController;
        private EditorState _state;

        private DelegateCommand _editCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _cancelCommand;

        private bool _isDisposed;
        #endregion

        #region Ctors
        [ImportingConstructor]
        public ItemPropertiesViewModel(IEventAggregator eventAggregator, IPropertyLayoutHelper layoutHelper, IPropertyEditorWpfHelper propEditorWpfHelper)
            : base(layoutHelper, propEditorWpfHelper)
        {
            if (eventAggregator == null)
                throw new ArgumentNullException();

            _controllerEvent = eventAggregator.GetEvent<SwitchableControllerEvent>();
            // The subscription is undone in Dispose.
            _controllerEvent.Subscribe(ControllerNotification, ThreadOption.UIThread);
        }

        #endregion

        #region Properties
        private void SetEditableObject(object sObj)
        {
            // An unchanged reference returns early and keeps the current editor, including its tab
            // and read-only state.
            if (!SetProperty(ref _editableObject, sObj, () => EditableObject))
                return;

            // The tab UID is saved before the cached editor is discarded, and the next read of
            // EditorViewModel builds a new one for the new object.
            if (_editorViewModel != null && _editorViewModel.CurrentTab != null)
            {
                _selectedTabUID = _editorViewModel.CurrentTab.UID;
            }
            _editorViewModel = null;
            RaisePropertyChanged(() => EditorViewModel);
        }

        public override IEditorViewModel EditorViewModel
        {
            get
            {
                if (_editableObject == null)
                    return null;

                if (_editorViewModel == null)
                {
                    var vm = base.EditorViewModel;

                    // Tab matching ignores case, so a saved UID of General reselects a tab whose
                    // UID is general. If no tab matches, the new editor's current tab is left as
                    // built.
                    if (!string.IsNullOrEmpty(_selectedTabUID))
                    {
                        var tab = vm.Tabs.FirstOrDefault(o => string.Equals(o.UID, _selectedTabUID, StringComparison.InvariantCultureIgnoreCase));
                        if (tab != null)
                            vm.CurrentTab = tab;
                    }
                    
                    // The read-only flag is applied only at build time from the state. This is why
                    // the edit and cancel commands change State before replacing the object.
                    switch (_state)
                    {
                        case EditorState.Edit:
                            vm.IsReadonly = false;
                            break;
                        case EditorState.View:
                            vm.IsReadonly = true;
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    _editorViewModel = vm;
                }
                return _editorViewModel;
            }
        }
        #endregion

        #region SwitchableEditor
        private void ControllerNotification(SwitchableControllerNotification notify)
        {
            var o = notify.Controller;
            // Only a controller change that SetController accepts re-evaluates the commands, since
            // the controller reference and its CanEdit feed their CanExecute checks.
            if (!SetController(o))
                return;

            CommandsRaiseCanExecute();
        }

        public ISwitchableController swController 
        {
            get { return _swController; }
            private set { SetProperty(ref _swController, value, "swController"); }
        }

        /// <summary>
        /// Returns true only when the attached controller actually changed, and while editing every
        /// request is refused, so the controller that began the edit stays attached. For example,
        /// in View with controller A attached, passing B releases A, attaches B and calls its
        /// SetEditor. Passing A again, or passing null with none attached, returns false.
        /// </summary>
        public bool SetController(ISwitchableController controller)
        {
            var res = false;

            if (_state == EditorState.Edit) return res;

            if (controller == null)
            {
                if (swController == null) return res;

                res = true;
                swController.ReleaseEditor(this);
                swController = null;
            }
            else
            {
                if (_swController == controller) return res;
                res = true;

                if (swController != null)
                    swController.ReleaseEditor(this);

                swController = controller;
                swController.SetEditor(this);
            }

            return res;
        }

        /// <summary>
        /// Objects pushed while editing are ignored, so the object under edit is not replaced.
        /// </summary>
        public void SetObject(object obj)
        {
            if (State == EditorState.View)
                SetEditableObject(obj);
        }

        public void UpdateObject()
        {
            throw new System.NotImplementedException();
        }

        public EditorState State
        {
            get { return _state; }
            set
            {
                // Only a real change re-evaluates the commands, since each of their CanExecute
                // checks reads the state.
                if (!SetProperty(ref _state, value, "State"))
                    return;

                CommandsRaiseCanExecute();
            }
        }

        private void CommandsRaiseCanExecute()
        {
            // Commands are created on first access, so any not yet requested are still null and
            // are skipped.
            foreach (var o in new[] { _editCommand, _saveCommand, _cancelCommand })
            {
                if (o != null)
                    o.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                {
                    _editCommand = new DelegateCommand(
                        () =>
                        {
                            // The object returned by BeginEdit replaces the shown one. State is
                            // set to Edit first, so the rebuilt editor comes up writable.
                            var x = _swController.BeginEdit(this, _editableObject);
                            State = EditorState.Edit;
                            SetEditableObject(x);
                        },
                        () => _swController != null && _swController.CanEdit && _state == EditorState.View);
                }
                return _editCommand;
            }
        }

        private bool CanCancelCommand()
        {
            // Shared by save and cancel: both need an attached controller that can edit and an
            // edit in progress.
            return (_swController != null && _swController.CanEdit && _state == EditorState.Edit);
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(
                        () =>
                        {
                            // State returns to View before EndEdit; the edited object stays shown
                            // and its editor is not rebuilt here, so it is made read-only
                            // directly.
                            State = EditorState.View;
                            if (_editorViewModel != null)
                                _editorViewModel.IsReadonly = true;
                            _swController.EndEdit(this, _editableObject);
                        },
                        CanCancelCommand);
                }
                return _saveCommand;
            }
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(
                        () =>
                        {
                            // The object returned by CancelEdit is shown in place of the edited
                            // one. State goes back to View first, so the rebuilt editor is
                            // read-only.
                            var x = _swController.CancelEdit(this, _editableObject);
                            State = EditorState.View;
                            SetEditableObject(x);
                        },
                        CanCancelCommand);
                }
                return _cancelCommand;
            }
        }
        #endregion

        #region IPlugin
        public string Name
        {
            get { return ContractName; }
        }

        public string Title
        {
            get { return "Item properties module"; }
        }

        public string PluginID
        {
            get { return _pluginID; }
            set { _pluginID = value; }
        }

        public void ExecuteCommand(string name, object param)
        {
            
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            _controllerEvent.Unsubscribe(ControllerNotification);

            if (_swController == null)
                return;

            // An edit still open at disposal is cancelled through the controller, and the
            // controller reference is then dropped.
            if (_swController.CanEdit && _state != EditorState.View)
            {
                _swController.CancelEdit(this, _editableObject);
            }

            _swController = null;
        }
        #endregion
    }
    #endregion
}
