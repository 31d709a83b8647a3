/*
 * Adds one main-menu action that opens the value remote source configuration window and keeps at
 * most one such window open. GetActionsFor builds the action once and caches it. Running the
 * action either creates the window or brings the existing one to the front. A new window gets the
 * client port and the plug-in's personal settings node. The window's Closed event clears the
 * cached view model, and shutdown closes any window that is still open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.TreeView;
using D3API.Common;
using D3API.Common.Action;
using D3API.Common.Plugin;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan;
using Solrovan.Practices.Prism.Extender.ViewModel;
using ValueRemoteSource.Client.Helpers;
using ValueRemoteSource.Client.View;
using Solrovan.Actions;
using ValueRemoteSource.Client.ViewModel;
using ValueRemoteSource.Client.Properties;

using Res = ValueRemoteSource.Client.Properties.Resources;
using Solrovan.Sys;
using System.Windows.Controls;
using D3API;

namespace ValueRemoteSource.Client
{
    [LocalizedHelpURI("HelpUri", typeof(Res))]
    [ResourceImage("DataService", typeof(Res))]
    [LocalizedCategory("txt_Category_Value_Server", typeof(D3API.Common.Properties.Resources))]
    [Extender("MainMenu")]
    [LocalizedDescription("Description", typeof(Res))]
    [NetHelpers.Localized.LocalizedDisplayName("Title", typeof(Res))]
    public class VRCMenuExtender : BasePlugin, IActionExtender
    {
        
        /// <summary>
        /// Cached action array, built on the first "Extenders" request; later calls return this
        /// same instance.
        /// </summary>
        private IEnumerable<IAction> _actionsFor = null;
        
        /// <summary>
        /// The open configuration dialog, or null when none is open; a non-null value stops
        /// MenuActionHandler from creating a second window.
        /// </summary>
        private DialogValidatableViewModelPosition _viewModel;

        protected override void OnCreate()
        {
            base.OnCreate();
            // Registers the client's debug log source under its constant key and localized name
            // when the plug-in is created.
            DebugLog.Register(Constants.ValueRemoteSourceClient, Res.PluginVRCClient, true);
        }

        /// <summary>
        /// Only the "Extenders" key yields actions. A non-string argument or null returns null.
        /// </summary>
        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            // The as cast turns any non-string into null, so only the exact, case-sensitive string
            // "Extenders" gets past this check.
            if ((any_object as string) != "Extenders")
            {
                return null;
            }

            // Lazy build, so every later "Extenders" call returns the same array.
            if (_actionsFor == null)
            {
                IAction on_action = new DelegateAction(MenuActionHandler, "ValueRemoteSource",
                    Res.ValueRemoteSourceConfiguration, string.Empty);

                _actionsFor = new IAction[] { on_action };
            }

            return _actionsFor;
        }

        private void MenuActionHandler(IAction action, object target, object arguments)
        {
            if (_viewModel == null)
            {
                IPluginSitePersist plugin_site = (IPluginSitePersist)Site;
                // The port is read where the service stores it, in the station's shared settings;
                // the view model gets the plug-in's personal node.
                IValueContainer local_config = SolrovanEnvironment.ConfigurationImpl.GetSharedSettings().GetSharedSettings();
                IValueContainer local_misc_config = plugin_site.GetSettingsNode(SettingsScope.PluginPersonal);
                // The port comes from the shared settings node, not from the personal node handed
                // to the view model.
                var port = PortNumberGetter.GetPortNumberClient(local_config);
                ConfigurationWindow view = new ConfigurationWindow();
                _viewModel = new ConfigurationViewModel(view, port, local_misc_config);
                // Hooking Closed lets CloseEventHandler reset _viewModel; without it, the next
                // menu click would try to focus a window that is already closed instead of opening
                // a new one.
                _viewModel.ViewCore.Closed += CloseEventHandler;
                _viewModel.Show();
            }
            else
            {
                // A repeated menu click reuses the open window instead of opening another.
                _viewModel.Focus();
            }
        }

        private void CloseEventHandler(object sender, EventArgs ea)
        {
            // Returns early if the reference has already been cleared.
            if (_viewModel == null)
            {
                return;
            }
            // Unhooks the handler before dropping the reference, so the closed view model no
            // longer keeps a handler pointing back to the plug-in.
            _viewModel.ViewCore.Closed -= CloseEventHandler;
            _viewModel = null;
        }

        protected override void OnShutdown()
        {
            if (_viewModel != null)
            {
                // Closes a still-open dialog before the base shutdown runs.
                _viewModel.CloseWindow(false);
            }
            base.OnShutdown();
        }
    }
}
