/*
 * Plugs a menu entry into the host's main menu and opens a single main window from it. On creation
 * it registers a debug log. When asked for the extenders list it hands out one cached action.
 * Running that action either opens the window or brings the open one back into view. The window
 * reference is state shared by three parts: the menu handler reuses it, the Closed handler clears
 * it, and shutdown closes it.
 */
using Solrovan.Actions;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Sys;
using MdbHistoryBrowser.Views;
using NetHelpers.Localized;
using System;
using System.Collections.Generic;
using System.Windows;
using D3API.Common.Action;
using D3API.Common.Plugin;

namespace MdbHistoryBrowser
{
    [LocalizedHelpURI("HelpUri", typeof(Properties.Resources))]
    [LocalizedDescription("ComponentDescription", typeof(Properties.Resources))]
    [Extender("MainMenu")]
    [ResourceImage("iconmonstr_database_10_icon_32", typeof(Properties.Resources))]
    [LocalizedDisplayName("ComponentTitle", typeof(Properties.Resources))]
    public class MenuExtenderPlugin : BasePlugin, IActionExtender
    {
        /// <summary>
        /// Serves both as the debug log key and as the name of the menu action.
        /// </summary>
        internal const string MdbHistoryBrowserProp = "MdbHistoryBrowser";

        private IEnumerable<IAction> _actionsFor;
        private Window _view;

        protected override void OnCreate()
        {
            base.OnCreate();

            DebugLog.Register(MdbHistoryBrowserProp, Properties.Resources.ComponentTitle, true);
        }

        protected override void OnShutdown()
        {
            // Closing the window raises Closed, and ClosedWindowHandler then clears _view before
            // the base shutdown runs.
            if (_view != null)
                _view.Close();

            base.OnShutdown();
        }

        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            // A non-string argument or null returns null.
            if ((any_object as string) != "Extenders")
                return null;

            // The action is built only once, so every later "Extenders" request returns the same
            // one-element array.
            if (_actionsFor == null)
            {
                IAction action = new DelegateAction(MenuActionHandler, MdbHistoryBrowserProp, Properties.Resources.WindowShortTitle, string.Empty);

                _actionsFor = new[] { action };
            }

            return _actionsFor;
        }

        private void MenuActionHandler(IAction action, object target, object arguments)
        {
            if (_view != null)
            {
                if (_view.WindowState == WindowState.Minimized)
                    _view.WindowState = WindowState.Normal;

                _view.Focus();
            }
            else
            {
                _view = new MainWindow();
                // The handler is subscribed before Show so that any close clears _view. Without
                // it, a later menu click would try to focus a window that is already closed
                // instead of opening a new one.
                _view.Closed += ClosedWindowHandler;
                _view.Show();
                // The view model is created after the window is shown and is handed the window
                // through IDialogWindow. Nothing keeps a reference to the view model here.
                new ViewModels.MainWindowViewModel((IDialogWindow)_view);
            }
        }

        private void ClosedWindowHandler(object sender, System.EventArgs e)
        {
            if (_view == null)
                return;

            // Unsubscribing releases the closed window so the handler does not keep it alive.
            _view.Closed -= ClosedWindowHandler;
            _view = null;
        }
    }
}
