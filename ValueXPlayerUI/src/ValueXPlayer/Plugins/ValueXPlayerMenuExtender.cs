/*
 * Supplies one menu action for the "Extenders" key and opens at most one configuration window at a
 * time. GetActionsFor hands out a DelegateAction bound to MenuActionHandler, which either creates
 * the window with the plugin's personal settings node or focuses the open one. The window's view
 * model lives in a static field shared by all instances. The Closed handler clears that field so
 * the next click builds a new window, and OnShutdown closes any window that is still open.
 */
using System;
using System.Collections.Generic;
using Solrovan;
using D3API.Common;
using D3API.Common.Action;
using D3API.Common.Plugin;
using Solrovan.Actions;
using Solrovan.Plugins;
using ValueXPlayer.Plugins.View;
using ValueXPlayer.Plugins.ViewModel;
using ValueXPlayer.Plugins.Properties;

namespace ValueXPlayer.Plugins
{
    [DependsFrom(typeof(PlayerInfoSource))]
    [Extender("MainMenu")]
    public class ValueXPlayerMenuExtender : BasePlugin, IActionExtender
    {
        #region IActionExtender members

        /// <summary>
        /// Последнее окно настройки плэера.
        /// </summary>
        private static Solrovan.Practices.Prism.Extender.ViewModel.DialogValidatableViewModelPosition _viewModel;

        /// <summary>
        /// Возвращает набор действий для выбранного объекта
        /// </summary>
        /// <param name="any_object">Выбранный объект</param>
        /// <returns>Перечисление действий</returns>
        public System.Collections.Generic.IEnumerable<Solrovan.Actions.IAction> GetActionsFor(object any_object)
        {
            // Any target other than the string "Extenders", including null, yields null rather
            // than an empty sequence.
            System.Collections.Generic.IEnumerable<Solrovan.Actions.IAction> resultEnum = null;
           
            // определитель среза меню "Расширения"
            if ((any_object as string) == "Extenders")
            {
                var valueXplayerConfiguratorAction = new DelegateAction(MenuActionHandler, "ValueXPlayerMenuExtender.UID", Resources.XPlayersConfigurator, string.Empty);
                resultEnum = new Solrovan.Actions.IAction[] { valueXplayerConfiguratorAction };
            }

            return resultEnum;
        }

        #endregion

        #region BasePlugin override

        protected override void OnShutdown()
        {
            // Closes an open window with a false dialog result before the base shutdown runs.
            if (_viewModel != null)
                _viewModel.CloseWindow(false);

            base.OnShutdown();
        }
        #endregion

        #region Private methods

        private void MenuActionHandler(IAction action, object target, object arguments)
        {

            if (_viewModel == null)
            {
                var valueXPlayerSetWnd = new ValueXPlayerWindow();
                // The cast throws InvalidCastException if the plugin's Site does not implement
                // IPluginSitePersist.
                var settingsNode = ((IPluginSitePersist)Site).GetSettingsNode(SettingsScope.PluginPersonal);
                _viewModel = new ValueXPlayerWindowViewModel(valueXPlayerSetWnd, settingsNode);
                // Subscribed before Show, so any close of the window resets the static field.
                _viewModel.ViewCore.Closed += CloseEventHandler;
                _viewModel.Show();
            }
            else
                _viewModel.Focus();

        }

        private void CloseEventHandler(object sender, EventArgs ea)
        {
            // Guards against a Closed event that arrives after the field was already cleared.
            if (_viewModel == null)
                return;
            // Unsubscribing and nulling the field lets the next menu click create a new window
            // instead of focusing a closed one.
            _viewModel.ViewCore.Closed -= CloseEventHandler;
            _viewModel = null;

        }
        #endregion
    }
}
