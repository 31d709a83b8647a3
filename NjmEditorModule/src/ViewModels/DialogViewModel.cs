/*
 * Base for view models shown as modal dialogs, keeping a static map from each view model to the
 * window created for it. OpenDialog on a thread with a SynchronizationContext builds the view
 * directly; otherwise it publishes itself on a static event aggregator, whose subscriber runs on
 * the UI thread, and blocks until that view unloads. The map lets a child dialog find its parent's
 * window as owner and is cleared in the Unloaded handler, which also releases the waiting caller.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Controls.Helpers;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using NjmEditorModule.Views;


namespace NjmEditorModule.ViewModels
{
    public class DialogViewModel : NotificationObjectEx
    {
        /// <summary>
        /// Shared by all instances, so every dialog goes through one aggregator subscription.
        /// </summary>
        private static IEventAggregator _aggregator;
        private static ConcurrentDictionary<DialogViewModel, FrameworkElement> _views;

        static DialogViewModel()
        {
            _aggregator = new EventAggregator();
            _views = new ConcurrentDictionary<DialogViewModel, FrameworkElement>();
            // One event both opens and closes: OnDialogViewModel creates a view for an
            // unregistered instance and closes a registered one.
            _aggregator.GetEvent<CompositePresentationEvent<DialogViewModel>>()
                .Subscribe(OnDialogViewModel, ThreadOption.UIThread);
        }

        /// <summary>
        /// Reset before publishing and set in OnUnloaded; OpenDialog's WaitOne blocks until then.
        /// </summary>
        private ManualResetEvent _waiting = new ManualResetEvent(false);
        private DialogViewModel _parent;

        /// <summary>
        /// Used as owner when the dialog has no parent or the parent has no registered view.
        /// </summary>
        public static FrameworkElement MainView { private get; set; }

        protected void OpenDialog(DialogViewModel parent)
        {
            _parent = parent;
            if (SynchronizationContext.Current != null)
            {
                CreateView(this);
                return;
            }
            // Reset first so a signal left from an earlier dialog cannot let WaitOne return at
            // once.
            _waiting.Reset();
            _aggregator.GetEvent<CompositePresentationEvent<DialogViewModel>>().Publish(this);
            _waiting.WaitOne();
        }

        protected void CloseDialog()
        {
            if (SynchronizationContext.Current != null)
            {
                DestroyView(this);
                return;
            }
            // Off the UI thread the close is sent to the view's dispatcher only while a view for this
            // instance is registered, and DestroyView checks again there.
            FrameworkElement view;
            if (_views.TryGetValue(this, out view))
                view.Dispatcher.BeginInvoke(new Action(() => DestroyView(this)));
        }

        /// <summary>
        /// Re-evaluates CanExecute on every public ICommand property holding a DelegateCommand;
        /// hooked to CommandManager.RequerySuggested only around ShowModal.
        /// </summary>
        private void OnRequerySuggested(object sender, EventArgs e)
        {
            PropertyInfo[] properties = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo p in properties)
            {
                if (p.PropertyType == typeof(ICommand))
                {
                    var dc = p.GetValue(this) as DelegateCommand;
                    if (dc != null)
                        dc.RaiseCanExecuteChanged();
                }
            }
        }

        private static void OnDialogViewModel(DialogViewModel vm)
        {
            if (!_views.ContainsKey(vm))
            {
                CreateView(vm);
                return;
            }
            DestroyView(vm);
        }

        private static void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The DataContext is the view model assigned in CreateView.
            var vm = (DialogViewModel)((FrameworkElement)sender).DataContext;
            FrameworkElement view;
            _views.TryRemove(vm, out view);
            vm._waiting.Set();
        }

        private static void CreateView(DialogViewModel vm)
        {
            FrameworkElement view;

            // Only these two view-model types have a window; any other type throws, so a new
            // dialog needs a branch here.
            if (vm is RestoreActionViewModel)
                view = new RestoreActionWindow();
            else if (vm is RenameElementViewModel)
                view = new RenameElementWindow();
            else throw new Exception(string.Format("No view type found for {0}.", vm.GetType().ToString()));

            view.DataContext = vm;
            view.Unloaded += OnUnloaded;
            // Registered before showing so a dialog opened from this one finds this view as its
            // parent.
            _views.TryAdd(vm, view);

            var win = view as Window;
            if (win != null)
            {
                FrameworkElement parent;
                if (vm._parent == null || !_views.TryGetValue(vm._parent, out parent))
                    parent = MainView;

                // A non-window parent leaves the dialog without an owner, so it is centered on
                // screen instead.
                if (parent is Window)
                    win.Owner = (Window)parent;
                else
                    win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                CommandManager.RequerySuggested += vm.OnRequerySuggested;
                win.ShowModal(parent);
                // Unhooked once ShowModal returns so the view model stops receiving requery
                // notifications.
                CommandManager.RequerySuggested -= vm.OnRequerySuggested;
            }
        }

        private static void DestroyView(DialogViewModel vm)
        {
            FrameworkElement view;
            // Only window views are closed; an unregistered instance is ignored.
            if (_views.TryGetValue(vm, out view) && view is Window)
                ((Window)view).Close();
        }
    }
}
