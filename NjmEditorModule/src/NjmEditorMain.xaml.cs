/*
 * Hosts the editor's view model as a shared MEF-exported control and connects it to a remote host,
 * a command manager and the user. The constructor binds the injected view model and hooks
 * handlers. It then starts a thread that builds an IPC remoting proxy and passes it first to the
 * layout and then to D2CommandManager. Host callbacks for user, action and station changes are
 * queued onto the UI dispatcher or forwarded to the layout. CanDestroyWindow asks whether to save
 * unsaved layout changes before the window may close.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Controls.Helpers;
using D23Common;
using TORBEVIA.Core;
using TORBEVIA.NJM.Manager;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Contracts;
using NjmEditorModule.ViewModels;
using NjmEditorModule.Views;
using NetHelpers;
using BriraVik.NewDesign.CommandManagers;
using WpfHost.PluginHosting;

namespace NjmEditorModule
{
    /// <summary>
    /// Interaction logic for NjmEditorMain.xaml
    /// </summary>
    [Export(typeof (IView))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ExportMetadata("Name", "NjmEditorModule")]
    public partial class NjmEditorMain : UserControl, IView, IAdministrable, IRemoteAction, IMainStation
    {
        /// <summary>
        /// Theme string passed with every exception this control logs from the AppDomain handler.
        /// </summary>
        private const string UNHANDLED_EXCEPTION_THEME = "AppDomainUnhandledException";

        // Main VM 
        private readonly NjmEditorViewModel _mainVm;
        /// <summary>
        /// Captured in the constructor so host callbacks arriving on other threads can queue work
        /// onto this control's UI thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private readonly string _wpfHostRemoteUrl;


        [ImportingConstructor]
        public NjmEditorMain(NjmEditorViewModel vm)
        {
            InitializeComponent();

            DataContext = vm;
            _mainVm = vm;

            _dispatcher = Dispatcher;
            _wpfHostRemoteUrl = string.Join("/",
                "ipc:/",
                IpcServerManager.Instance.D3ProcessName + ".DjinServer",
                "NjmEditorModule");

            // Logs unhandled exceptions from any thread in the AppDomain through the view model's
            // log stream.
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledExceptionHandler;
            new Thread(() =>
            {
                // Waits one second before building the proxy; the constructor has already returned
                // by then.
                Thread.Sleep(1000);
                var wpfHostRemote = GetWpfHostRemote();
                // The layout receives the proxy before the command manager is initialised with
                // both the proxy and the layout.
                _mainVm.Layout.SetWpfHostRemote(wpfHostRemote);
                D2CommandManager.Instance.Init(wpfHostRemote, _mainVm.Layout);
            }).Start();
            // Hooked to both preview and bubbling events, so one press can run the handler twice.
            PreviewMouseDown += OnMouseDown;
            MouseDown += OnMouseDown;
            PreviewKeyDown += OnPreviewKeyDown;
            PreviewTouchDown += OnTouchDown;
            TouchDown += OnTouchDown;
            TouchEnter += OnTouchDown;

            // Registers this control as the owner view for dialogs and for the view model.
            DialogViewModel.MainView = this;
            vm.View = this;
        }

        private void AppDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs ea)
        {
            var e = (Exception)ea.ExceptionObject;
            _mainVm.LogStream.WriteException(e, UNHANDLED_EXCEPTION_THEME,
                "AppDomainUnhandledExceptionHandler");
        }

        /// <summary>
        /// Raises LostFocus on the focused element without moving keyboard focus, so it reacts as
        /// if focus had left. Does nothing when no element has focus.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            var focusedElement = Keyboard.FocusedElement;
            if (focusedElement != null)
                focusedElement.RaiseEvent(new RoutedEventArgs(LostFocusEvent));
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A focused TextBox keeps its keystrokes; all other keys go to the command manager.
            if (Keyboard.FocusedElement is TextBox)
                return;
            D2CommandManager.Instance.OnKeyDown(e);
        }

        /// <summary>
        /// Same LostFocus step as OnMouseDown, run for touch down and touch enter.
        /// </summary>
        private void OnTouchDown(object sender, TouchEventArgs e)
        {
            var focusedElement = Keyboard.FocusedElement;
            if (focusedElement != null)
                focusedElement.RaiseEvent(new RoutedEventArgs(LostFocusEvent));
        }

        #region IView Member

        public object ViewModel => DataContext;

        public IDisposable LifeTimeContext { get; set; }

        #endregion

        /// <summary>
        /// Returns true unless the user cancels the save prompt. With no unsaved changes, no prompt
        /// is shown.
        /// </summary>
        public bool CanDestroyWindow()
        {
            var result = true;
            if (_mainVm.Layout.HasChanges)
            {
                // Invoke is synchronous, so result is set before it is returned, whatever thread
                // calls this.
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                                                            {
                                                                                var view = new StandartDialogWnd
                                                                                {
                                                                                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                                                                    TextBlock = {Text = Properties.Resources.questionSaveUnsavedData},
                                                                                    ResizeMode = ResizeMode.NoResize,
                                                                                    Title = "Njm editor"
                                                                                };
                                                                                view.ShowModal(this);
                                                                                // Yes saves the layout and closes, No closes without
                                                                                // saving, Cancel keeps the window. Any other result
                                                                                // leaves result true.
                                                                                switch (Controls.AttachedProperties.WindowAttachedProperties.GetMessageBoxResult(view))
                                                                                {
                                                                                    case MessageBoxResult.Yes:
                                                                                        _mainVm.SaveCurrentLayout(true);
                                                                                        result = true;
                                                                                        break;
                                                                                    case MessageBoxResult.No:
                                                                                        result = true;
                                                                                        break;
                                                                                    case MessageBoxResult.Cancel:
                                                                                        result = false;
                                                                                        break;
                                                                                }

                                                                            }));
            }

            return result;
        }

        /// <summary>
        /// The user argument is ignored; permissions are refreshed asynchronously on the UI thread.
        /// </summary>
        public void UserChanged(string user)
        {
            _dispatcher.BeginInvoke(new Action(() => _mainVm.Layout.UpdatePermissions()), null);
        }

        /// <summary>
        /// Queues the action on the UI thread and returns without waiting for it to run.
        /// </summary>
        public void DoAction(string action_uid)
        {
            _dispatcher.BeginInvoke(new Action(() => D2CommandManager.Instance.DoAction(action_uid)), null);
        }

        private IWpfHostRemote GetWpfHostRemote()
        {
            // Activator.GetObject only creates a remoting proxy for the URL; the host is first
            // contacted when a member of the proxy is called.
            return (IWpfHostRemote)Activator.GetObject(typeof(IWpfHostRemote), _wpfHostRemoteUrl);
        }

        /// <summary>
        /// The state argument is ignored; the layout refreshes its station state on the caller's
        /// thread.
        /// </summary>
        public void OnMainStationChanged(StationStates state)
        {
            _mainVm.Layout.UpdateMainStationState();
        }



    }
}
