/*
 * Adds one main-menu action that opens a modal RDS control dialog, and passes host events to that
 * dialog while it exists. GetActionsFor builds the action once and connects to the event manager,
 * which MenuActionHandler and OnEvent then rely on. MenuActionHandler subscribes to host
 * connections, shows the dialog and unsubscribes after it closes. OnEvent pings each connected
 * host, subscribes to owner info for hosts that answer, and forwards detections and owner changes
 * to the dialog through the shared static _dlg field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Solrovan;
using Solrovan.Events;
using Solrovan.Actions;
using Solrovan.Plugins;
using Solrovan.Sys;
using Solrovan.Helpers;
using NetHelpers.Localized;

using PluginHelpers;

using RDSDirectControl.Properties;

namespace RDSDirectControl
{
	[Extender("MainMenu")]
	[ResourceImage("img_RDSDirectControlExtender", typeof(Resources))]
	[LocalizedHelpURI("HelpUri", typeof(Resources))]
	[LocalizedDisplayName("ComponentTitle", typeof(Resources))]
	[LocalizedDescription("ComponentDescription", typeof(Resources))]
	public class RDSDirectControlExtender : TypicalPlugin, IActionExtender
	{
		/// <summary>
		/// Used as the identifier of the menu action built in GetActionsFor.
		/// </summary>
		internal const string RDSDirectControlUID = "RDSDirectControl";

		/// <summary>
		/// Static, so the menu action and the open dialog are shared across instances.
		/// </summary>
		private static IEnumerable<IAction> _actionsFor = null;
		/// <summary>
		/// Set by MenuActionHandler and read by OnEvent, which forwards events only when it is not
		/// null.
		/// </summary>
		private static RDSControlDialog _dlg;

		public override void SetSite(IPluginSite site)
		{
			this.PluginSite = site;
		}

		public IEnumerable<IAction> GetActionsFor(object any_object)
		{
			// Only the "Extenders" request gets the menu action; non-string
			// objects get none.
			if ((any_object as string) != "Extenders") return null;
			if (_actionsFor == null)
			{
				IAction action = new D3API.Common.Action.DelegateAction(MenuActionHandler, RDSDirectControlUID, Properties.Resources.ComponentTitle, String.Empty);

				_actionsFor = new[] { action };

				// Connects to the event manager once, on first creation of the action.
				this.EvtMngr = EventManager.Connect(this, this.EventNotifyThreadName);
			}

			return _actionsFor;
		}


		private void MenuActionHandler(IAction action, object target, object arguments)
		{
			try
			{
				IValueContainer settings = null;
				// A direct cast, so a site without IPluginSitePersist throws and ends up in the
				// catch below; a null site leaves settings null for the dialog.
				IPluginSitePersist site = (IPluginSitePersist)this.PluginSite;
				if (site != null)
				{
					settings = site.GetSettingsNode(SettingsScope.PluginPersonal);
				}

				// Listens for host connections only while the dialog is open; UnSubscribe stops it
				// when the dialog closes.
				this.EvtMngr.Subscribe(HostEvents.Connected.Type, string.Empty, string.Empty);


				_dlg = new RDSControlDialog(EventManager.HostName, this.EventEndPointName, settings);
				// ShowDialog blocks until the dialog closes, so UnSubscribe below runs only after
				// that.
				_dlg.ShowDialog();

				this.EvtMngr.UnSubscribe();
			}
			catch (Exception ex)
			{
				// Any exception, including one from the dialog, is logged as an error and not
				// rethrown.
				DebugLog.DoDbgLog("MAIN", "RDSDirectControlExtender", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
			}
		}



		public override IEvent OnEvent(IEvent evt)
		{
			switch (evt.Type)
			{
				// Each newly connected host is pinged; encoder hosts answer with RDSPong.
				case HostEvents.Connected.Type:
					// The ping goes from this plugin's endpoint to the host named in the event's
					// host argument.
					RDSEvents.RDSPing.Send(this.EventEndPointName, ((IValueContainer)evt).GetValue(HostEvents.Connected.ArgHost).ToString());
					break;

				case RDSEvents.RDSPong.Type:
					{
						string host_name = ((IValueContainer)evt).GetValue(RDSEvents.RDSPong.ArgHost).ToString();

						//check owner
						this.EvtMngr.Subscribe(RDSEvents.DirectOwnerInfo.Type, string.Empty, string.Empty, host_name);

						if (_dlg != null)
							if (_dlg.InvokeRequired)
							{
								// Events can arrive off the dialog's UI thread, so the callback is
								// marshalled with Invoke.
								_dlg.Invoke(_dlg.OnRDSHostDetected, host_name);
							}
							else
							{
								if (_dlg.OnRDSHostDetected != null)
									_dlg.OnRDSHostDetected(host_name);
							}
						break;
					}

				case RDSEvents.DirectOwnerInfo.Type:
					{
						if (_dlg != null)
						{
							string host = ((IValueContainer)evt).GetValue(RDSEvents.DirectOwnerInfo.ArgHost).ToString();
							string sender = ((IValueContainer)evt).GetValue(RDSEvents.DirectOwnerInfo.ArgSender).ToString();

							// Same pattern as for RDSPong: marshal when needed, otherwise call the
							// delegate directly if it is set.
							if (_dlg.InvokeRequired)
							{
								_dlg.Invoke(_dlg.OnOwnerChanged, host, sender);
							}
							else
							{
								if (_dlg.OnOwnerChanged != null)
									_dlg.OnOwnerChanged(host, sender);
							}
						}
						break;
					}
			}
			return null;
		}

	}
}
