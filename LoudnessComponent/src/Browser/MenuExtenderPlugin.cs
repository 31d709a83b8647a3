/*
 * Plugin that adds one action to the main menu and opens the journal browser window from it. It
 * keeps at most one window: a later click restores and focuses the open window instead of creating
 * another, and closing the window clears the reference. A new window is shown only when it reports
 * IsInit. On create the plugin registers its debug-log category; on shutdown it closes any open
 * window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using D3API.Common.Action;
using D3API.Common.Plugin;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Sys;
using Solrovan.Actions;
using LoudnessComponent.Models;
using LoudnessComponent.Properties;
using TaskProgressIndication;
using DelegateAction = D3API.Common.Action.DelegateAction;

namespace LoudnessComponent.Browser
{
    [ResourceImage("document", typeof(Resources))]
    [NetHelpers.Localized.LocalizedDisplayName("ComponentTitle", typeof(Resources))]
    [Extender("MainMenu")]
    [LocalizedHelpURI("HelpUri", typeof(Resources))]
    [LocalizedDescription("ComponentDescription", typeof(Resources))]
    public class MenuExtenderPlugin : BasePlugin, IActionExtender
    {
		internal const string LOUDNESS_JOURNAL_BROWSER_PROP = "LoudnessJournalBrowser";
		/// <summary>
		/// The action list is built on first request and the same array is returned afterwards.
		/// </summary>
		private IEnumerable<IAction> _actionsFor;
	    /// <summary>
	    /// Null when no browser window is open.
	    /// </summary>
	    private JournalBrowserForm _browser;

		protected override void OnCreate()
		{
			base.OnCreate();
			DebugLog.Register(Constants.LOUDNESS_COMPONENTS_PROP, Resources.LoundnessComponent, true);
		}

		protected override void OnShutdown()
	    {    
		    if (_browser != null)
		    {
			    _browser.Close();
		    }

		    base.OnShutdown();
	    }

        public IEnumerable<IAction> GetActionsFor(Object any_object)
        {
	        // Only the "Extenders" target gets the menu action; non-string objects get none.
	        if ((any_object as string) != "Extenders")
		        return null;

            if (_actionsFor == null)
            {
                var watcher_ctrl_action = new DelegateAction(MenuActionHandler, LOUDNESS_JOURNAL_BROWSER_PROP, Resources.journalShortTitle, string.Empty);
	            _actionsFor = new[] { watcher_ctrl_action };
            }
            return _actionsFor;
        }

	    private void MenuActionHandler(IAction action, object target, object arguments)
	    {
		    if (_browser != null)
		    {
			    // A minimized window is restored before it gets focus.
			    if (_browser.WindowState == FormWindowState.Minimized)
			    {
					_browser.WindowState = FormWindowState.Normal;
			    }

			    _browser.Focus();
			    return;
			}

		    _browser = new JournalBrowserForm(Site);

		    // A window that failed to initialize is closed and dropped without ever being shown,
		    // so the next click tries again from scratch.
		    if (_browser.IsInit)
		    {
				_browser.Closed += ClosedWindowHandler;
				_browser.Show();
			}
		    else
		    {
				_browser.Closed -= ClosedWindowHandler;
				_browser.Close();
				_browser = null;
			}
		}

	    /// <summary>
	    /// Clears the reference so the next menu click builds a new window.
	    /// </summary>
	    private void ClosedWindowHandler(object sender, EventArgs e)
	    {
		    if (_browser == null) return;

		    _browser.Closed -= ClosedWindowHandler;
		    _browser = null;
	    }
    }
}
