using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Solrovan.Events;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Sys;

using D3API;
using D3API.Common;

using Solrovan.ManagedPlugins.Properties;

namespace Solrovan.ManagedPlugins.BRIBENOR
{
	//settings from Plugins.xml
	[LocalizedCategory("txt_Axia_commutation", typeof(Resources))]
	[NetHelpers.Localized.LocalizedDisplayName("txt_BRIBENOR_dispatcher", typeof(Resources))]
	[LocalizedDescription("txt_BRIBENOR_dispatcher_descr", typeof(Resources))]
	public class Dispatcher : IBasePlugin, IConfigMember, IConfigPart, IEventEndPoint
	{
		//Servers endpoints
		private IPluginSite PluginSite;
		private IEventServerConnection EventSubscription;

		//current indicator group (mode)
		private string	CurrentIndGroup = "";
		private string	CurrentIndGroupName = "";

		//active commutators map
		Dictionary<SolrovanModuleId, Commutator> Commutators = new Dictionary<SolrovanModuleId, Commutator>();

		//Description of channels that participate in indication
		Dictionary<string, ChannelInfo> Channels = new Dictionary<string, ChannelInfo>();

		//Map FLASH client string index to corresponding channel id
		List<Infopanel> InfoPanels = new List<Infopanel>();

		//Struct of level's meter indicators
		private class MeterInfo
		{
			/// <summary>
			/// Created lazily in the remap pass the first time a channel points at this meter id;
			/// removed again once no channel refers to it.
			/// </summary>
			public MeterInfo(string mtr_id) { MtrId = mtr_id; }
			public string MtrId;

			public MeterData MtrData = new MeterData();

			/// <summary>
			/// Keyed by channel id, so a channel that is remapped to the same meter is stored once.
			/// </summary>
			public Dictionary<string, ChannelInfo> Channels = new Dictionary<string, ChannelInfo>();
		}
		Dictionary<string, MeterInfo> Meters = new Dictionary<string, MeterInfo>();
		/// <summary>
		/// Defaults used until Plugins.xml overrides them; read when a MeterInfo is created, so
		/// later changes only reach new meters.
		/// </summary>
		private float PeakHoldTimeSec = 3;
		private float PeakFallTimeDbSec = 13.3f;
		private float FallMult = 0.2f;
		/// <summary>
		/// Scale depth in dB used as the meter floor; recomputed in ConfigFinished from WholeScale
		/// and LevelAdjustment.
		/// </summary>
		private float LowestDbfs = 60;
		private int IndicatorRate = 10;

		/// <summary>
		/// A null value means the key was configured nowhere, and SendFlashProp skips it; only keys
		/// listed here are accepted by the default branch of ProcessConfig.
		/// </summary>
		private Dictionary<string, object> FlashProp = new Dictionary<string, object>();
		public Dispatcher()
		{
			//полный список всех настроек client FLASH, которые могут быть посланы потребителю.
			//Если соответствующий ключ не указан ни в Plugin.xml, ни в IndicatorChanMap.xml, то настройка не будет послана.
			FlashProp.Add("BarWidth", null);
			FlashProp.Add("BarSpace", null);
			FlashProp.Add("PeakHeight", null);
			FlashProp.Add("TopColor", null);
			FlashProp.Add("MidColor", null);
			FlashProp.Add("BotColor", null);
			FlashProp.Add("TopColorSize", null);
			FlashProp.Add("MidColorSize", null);
			FlashProp.Add("ColorTransition", null);
			FlashProp.Add("LinearScalePart", null);
			FlashProp.Add("WholeScale", null);
			FlashProp.Add("Labels", null);
			FlashProp.Add("LabelsZeroOffset", null);
			FlashProp.Add("LabelsFontSz", null);
			FlashProp.Add("LabelsColor", null);
			FlashProp.Add("LogScaleMode", null);
			FlashProp.Add("BottomMult", null);
			FlashProp.Add("OverloadLevel", null);
			FlashProp.Add("LevelAdjustment", null);

			foreach (var kp in FlashProp)
			{
				DebugLog.DoDbgLog("MAIN", "Plugins", "Available indicator property:" + kp.Key, EVT_LOG_TYPE.DL_OK);
			}

		}
		
		public void SetSite(IPluginSite site)
		{
			PluginSite = site;
			DebugLog.DoDbgLog("MAIN", "Plugins", PluginSite.UniqueId, EVT_LOG_TYPE.DL_TEXT);

			//Format: <site name>:<comma separated list of host names where this copy of plugin expected to work or * for any> 
			EventSubscription = EventManager.Connect(this, "BribenorThread");

			EventSubscription.Subscribe("HOST_CONNECTED", null, null);
			EventSubscription.Subscribe("TPINFO_READY", null, null);

			EventManager.DisableLog("FLASH_METHOD", null, null);
			EventManager.DisableLog("MTR", null, null);
		}

		/// <summary>
		/// Returns false for a wrong argument count or an unknown key. Float values are parsed with
		/// the invariant culture, so "13.3" reads the same on any locale; a malformed number throws
		/// instead of returning false.
		/// </summary>
		public bool ProcessConfig(string[] strings)
		{
			switch (strings[0])
			{
				case "commutator"://list of supported commutators
				{
					if (strings.Length != 2)
						return false;

					var id = new SolrovanModuleId(strings[1]);

					var comm = new Commutator(id);
					// A duplicate commutator id throws from Dictionary.Add.
					Commutators.Add(comm.Id, comm);
					break;
				}
				case "infopanel":
				{
					if (strings.Length != 3)
						return false;

					var ids = strings[2];
					// The result of Trim is discarded, so ids keep any surrounding spaces and must
					// match router ids exactly.
					ids.Trim();

					var panel = new Infopanel(strings[1], ids);
					InfoPanels.Add(panel);
					break;
				}
				case "PeakHoldTimeSec":
				{
					if (strings.Length != 2)
						return false;
					PeakHoldTimeSec = float.Parse(strings[1], CultureInfo.InvariantCulture);
					break;
				}
				case "PeakFallTimeDbSec":
				{
					if (strings.Length != 2)
						return false;
					PeakFallTimeDbSec = float.Parse(strings[1], CultureInfo.InvariantCulture);
					break;
				}
				case "FallMult":
				{
					if (strings.Length != 2)
						return false;
					FallMult = float.Parse(strings[1], CultureInfo.InvariantCulture);
					break;
				}
				case ("IndicatorRate"):
				{
					if (strings.Length != 2)
						return false;
					IndicatorRate = Convert.ToInt32(strings[1]);
					break;
				}
				// These cases do not check the argument count; a line with only a key throws on
				// strings[1]. The values are static, so they are shared by every Dispatcher
				// instance.
				case "NormalBk":
					IndicatorChInfo.NormalBk = strings[1]; break;
				case "ReserveBk":
					IndicatorChInfo.ReserveBk = strings[1]; break;
				case "AbnormalBk":
					IndicatorChInfo.AbnormalBk = strings[1]; break;
				case "NormalText":
					IndicatorChInfo.NormalText = strings[1]; break;
				case "ReserveText":
					IndicatorChInfo.ReserveText = strings[1]; break;
				case "AbnormalText":
					IndicatorChInfo.AbnormalText = strings[1]; break;
				default:
				{
					//параметры, указанные в файле Plugins.xml будут потом разосланы FLASH-таблоидам.
					if (FlashProp.ContainsKey(strings[0]))
						FlashProp[strings[0]] = strings[1];
					else
						return false;
					break;
				}
			}

			return true;
		}

		/// <summary>
		/// Order matters: channels must exist before commutator events arrive, LowestDbfs must be
		/// final before meters are created, and subscriptions come before RequestState so the
		/// replies are not missed.
		/// </summary>
		public void ConfigFinished()
		{
			if (InfoPanels.Count == 0) 
			{
				DebugLog.DoDbgLog("MAIN", "Infopanel", "No infopanels configured", EVT_LOG_TYPE.DL_ERROR);
				return;
			}

			//for every channel id of every panel create ChannelInfo item
			foreach (var panel_kp in InfoPanels)
			{
				foreach (var str_kp in panel_kp.ChannelIdToIndicIndex)
				{
					ChannelInfo channel;
					//if some other client refers to this source string
					if (!Channels.TryGetValue(str_kp.Key, out channel))
					{
						//create empty item, it will be filled with data later
						Channels.Add(str_kp.Key, channel = new ChannelInfo() { ChId = str_kp.Key });
					}

					channel.Panels.Add(new InfopanelUsage() { Panel = panel_kp, Indexes = str_kp.Value });
				}
			}

			// Example: WholeScale 48 and LevelAdjustment 6 give a floor of 54.
			LowestDbfs = 60;
			if (FlashProp["WholeScale"] != null)
			{
				LowestDbfs = float.Parse(FlashProp["WholeScale"].ToString(), CultureInfo.InvariantCulture);
			}

			if (FlashProp["LevelAdjustment"] != null)
			{
				var LevelAdjustment = float.Parse(FlashProp["LevelAdjustment"].ToString(), CultureInfo.InvariantCulture);
				LowestDbfs += LevelAdjustment;
			}

			//Configuration finished, send property to indicator
			SendFlashProp();

			if (Commutators.Count == 0)
			{
				DebugLog.DoDbgLog("ERR_MSG", "Error", "BRIBENOR Dispatcher not configured.", EVT_LOG_TYPE.DL_ERROR);
				return;
			}

			{
				// Several commutators on one host share one subscription per event type.
				var hash_of_hosts = new HashSet<string>();
				foreach (var kp in Commutators)
				{
					hash_of_hosts.Add(kp.Key.Host);
				}
				foreach (var host in hash_of_hosts)
				{
					EventSubscription.Subscribe("AXIA_COMM_NOTIFY", null, null, host);
					EventSubscription.Subscribe("MTR", null, null, host);
				}
			}

			RequestState();
		}

		public void Shutdown()
		{
			if ((EventSubscription != null) && EventSubscription.Connected)
				EventSubscription.Disconnect();

			EventSubscription = null;

			DebugLog.DoDbgLog("MAIN", "Plugins", "Shutdown:" + PluginSite.UniqueId, EVT_LOG_TYPE.DL_TEXT);
			PluginSite = null;
		}


		#region IEventEndPoint Members

		public string EventEndPointName { get { return PluginSite.UniqueId; } }

		public bool OnAcceptEvent(IEvent evt)
		{
			return true;
		}

		public IEvent OnEvent(IEvent evt)
		{
			switch (evt.Type)
			{
				case ("HOST_CONNECTED"):
				{
					OnOtherHostConneced(evt);
					break;
				}
				case ("TPINFO_READY"):
				{
					//Flash client just connected
					OnFlashConnected(evt);
					break;
				}
				case ("AXIA_COMM_NOTIFY"):
				{
					OnCommutatorNotify(evt);
					break;
				}
				//level's notificaton
				case ("MTR"):
				{
					OnLevelIndicator(evt);
					break;
				}
			}
			return null;
		}

		private void OnCommutatorNotify(IEvent evt)
		{
			//comutator just woke up
			var comm_id = new SolrovanModuleId(evt.Sender);

			Commutator comm = null;
			if (!Commutators.TryGetValue(comm_id, out comm))
			{
				return;
			}

			// "difference" is true when DIFFERENCE is zero or absent; only then is the
			// channel-to-meter map rebuilt.
			var difference = Convert.ToInt32(evt.GetValue("DIFFERENCE") ?? 0) == 0;
			var active = !(Convert.ToInt32(evt.GetValue("active") ?? 0) == 0);//active = yes 

			//Set commutator record itself as actve or not
			comm.Active = active;

			//if commutator record is active
			if (!active)
			{
				return;
			}

			var all_outputs_now = new List<IndicatorChInfo>();//all commutation objects for that commutator (can be more then last evt contains)

			//Show current indicator group (mode)
			var group_id = evt.GetValue("act_ind_group_id");
			// The group id gets a trailing dot so it can be stripped as a prefix from meter ids,
			// e.g. "BC03." from "BC03.BCS260/Sink11".
			string new_group = (group_id != null) && !string.IsNullOrEmpty(group_id.ToString()) ? group_id.ToString() + "." : "";
			var group_nm = evt.GetValue("act_ind_group_name");
			string new_group_name = ((group_nm != null) ? group_nm.ToString() : "");
			if ((CurrentIndGroup != new_group) || (CurrentIndGroupName != new_group_name))
			{
				CurrentIndGroup  = new_group;
				CurrentIndGroupName = new_group_name;
				SendIndicatorMode();
			}

			//Load all commutation objects of Axia FW
			foreach (IValueContainer node in evt)
			{
				var out_info = new IndicatorChInfo(node);

				var state = out_info.State;

				ChannelInfo chInfo = null;
				Channels.TryGetValue(state.Id, out chInfo);

				if (!string.IsNullOrEmpty(state.Id) //has FW-assigned ID
					&& (chInfo != null) //has indicator channel assigned
					)
				{
					all_outputs_now.Add(out_info);
				}
			}

			//--------------------------------------ORGANIZATION PART -----------------------------
			//if something changed in the commuation list, then create new links between 
			//indicator's data sources and channels lised in the indicator's configuration
			if (difference)
			{
				//remap commutation lists

				//delete all metering information prom previous map
				foreach (var kp in Meters)
				{
					kp.Value.Channels.Clear();
				}

				comm.Indicators.Clear();
				comm.Channels.Clear();

				//using actual commutation info update indicator's info
				foreach (var cm in all_outputs_now)
				{
					var outinfo = cm.State;

					//Если какие-то подписчики есть, то обновить данные
					ChannelInfo chinfo = null;
					// Safe lookup: all_outputs_now holds only ids present in Channels.
					chinfo = Channels[outinfo.Id];
					chinfo.MtrId = outinfo.Mtr;

					if (!string.IsNullOrEmpty(outinfo.Mtr) && !comm.Indicators.Contains(outinfo.Mtr))
						comm.Indicators.Add(outinfo.Mtr);

					if (!string.IsNullOrEmpty(outinfo.Id) && !comm.Channels.Contains(outinfo.Id))
						comm.Channels.Add(outinfo.Id);
				}

				//apply connections in number of steps:
				foreach (var c in Commutators)
				{
					{
						//for every channel of current commutator 
						foreach (var ch in c.Value.Channels)
						{

							var chinfo = Channels[ch];

							//find the correct meter object(create if not exist)
							MeterInfo mtrinfo = null;
							// MtrId may be empty or null when the output has no mtr_id; a null key
							// cannot be looked up, so such a channel gets no meter.
							if (chinfo.MtrId == null)
								continue;
							Meters.TryGetValue(chinfo.MtrId, out mtrinfo);
							if (mtrinfo == null)
							{
								mtrinfo = new MeterInfo(chinfo.MtrId);
								// Hold time is converted to 100 ns ticks: 3 s gives 30,000,000.
								// The fall rate is passed for both channels' arguments.
								mtrinfo.MtrData.SetParams(((long)(PeakHoldTimeSec * 1e7)), PeakFallTimeDbSec, PeakFallTimeDbSec, LowestDbfs);
								Meters.Add(mtrinfo.MtrId, mtrinfo);
							}

							//if such channel is not in the list, add it
							mtrinfo.Channels[chinfo.ChId] = chinfo;
						}
					}
				}

				//clean up meters that participate in nothing
				var mtrs_to_del = new List<string>();
				foreach (var mtrinfo in Meters.Values)
				{
					if (mtrinfo.Channels.Count == 0)
						mtrs_to_del.Add(mtrinfo.MtrId);
				}

				foreach (var str in mtrs_to_del)
					Meters.Remove(str);
			}

			//-------------------------------BY NOW WE HAVE CORRECT MAP ---------------------------


			//--------------------------------------REFRESH INDICATORS -----------------------------
			//send fresh props to indicators

			//create map to delegate messages to different panel indicators
			Dictionary<string, EvtHelper> host_to_msg = new Dictionary<string, EvtHelper>();

			foreach (var cm in all_outputs_now)
			{
				var outinfo = cm.State;

				//map each channel to actual touple <panel>:<index>
				var chinfo = Channels[outinfo.Id];

				//Enumerate all FLASH panels that are using this channel
				foreach (var panel_use in chinfo.Panels)
				{
					{
						//Fetch event helper for event or create new one
						EvtHelper evt_set = null;
						host_to_msg.TryGetValue(panel_use.Panel.Host, out evt_set);

						if (evt_set == null)
						{
							var event2send = EventManager.CreateFentetorEvent();
							var prop = event2send.CreateNode("PROPERTY", "");
							var method = event2send.CreateNode("METHOD", "").CreateNode("Main", "");

							evt_set = new EvtHelper(event2send, prop, method);

							//record new event
							host_to_msg.Add(panel_use.Panel.Host, evt_set);

							evt_set.Event.Receiver = SolrovanModuleId.GetEventAddress(panel_use.Panel.Host, "Main");
							evt_set.Event.Sender = PluginSite.UniqueId;
							evt_set.Event.Type = "FLASH_ACT";
						}

						foreach (var indicator_index in panel_use.Indexes)
						{
							//fill up info for named field
							var indicator_name = "s" + indicator_index.ToString("00");
							{
								var node_name = evt_set.Prop.CreateNode(indicator_name + "Name", "");
								node_name.SetValue("text", string.IsNullOrEmpty(outinfo.Name) ? " " : outinfo.Name);
								node_name.SetValue("opaqueBackground", cm.GetChannelBkColor());
								node_name.SetValue("textColor", cm.GetChannelTextColor());

								var method = evt_set.Method.CreateNode(cm.State.IsAbnormal ? "SetFlashOn" : "SetFlashOff", "");
								method.SetValue("a1", indicator_name + "Name");
								if (cm.State.IsAbnormal)
								{
									// When flashing on, a2 and a3 are the two alternating colours;
									// when off, a2 is a duration and a3 the steady colour.
									method.SetValue("a2", IndicatorChInfo.AbnormalBk);
									method.SetValue("a3", IndicatorChInfo.NormalBk);
								}
								else
								{
									method.SetValue("a2", 1); //duration
									method.SetValue("a3", cm.GetChannelBkColor());
								}
							}

							//fill up info for sige field
							{
								var node_signame = evt_set.Prop.CreateNode(indicator_name + "Sig", "");
								node_signame.SetValue("text", string.IsNullOrEmpty(outinfo.SrcUserName) ? " " : outinfo.SrcUserName);
								node_signame.SetValue("opaqueBackground", cm.GetChannelBkColor());
								node_signame.SetValue("textColor", cm.GetChannelTextColor());

								var method = evt_set.Method.CreateNode(cm.State.IsAbnormal ? "SetFlashOn" : "SetFlashOff", "");
								method.SetValue("a1", indicator_name + "Sig");
								if (cm.State.IsAbnormal)
								{
									method.SetValue("a2", IndicatorChInfo.AbnormalBk);
									method.SetValue("a3", IndicatorChInfo.NormalBk);
								}
								else
								{
									method.SetValue("a2", 1); //duration
									method.SetValue("a3", cm.GetChannelBkColor());
								}
							}
						}
					}
				}
			}


			//Send notifications to consumers
			foreach (var msg in host_to_msg)
			{
				EventManager.FireEvent(msg.Value.Event);
			}
		}


		private void OnLevelIndicator(IEvent evt)
		{
			SolrovanModuleId comm_id = new SolrovanModuleId(evt.Sender);
			Commutator comm;
			Commutators.TryGetValue(comm_id, out comm);

			//ignore notifications from inactive boxes
			if ((comm == null) || !comm.Active)
				return;

			var fire = new Dictionary<string, IEvent>();

			//Received changed level's notification 
			{
				//for every level notification (from sourcecomm id to level indication port)
				foreach (IValueContainer ss in evt)
				{
					var displayed_mtr_id = ss.ContainerName;

					// With a mode active, meters from other groups are skipped and the group
					// prefix is removed before lookup.
					if (!string.IsNullOrEmpty(CurrentIndGroup))
					{
						if (!displayed_mtr_id.StartsWith(CurrentIndGroup)) // mtr id may be like this: BC03.BCS260/Sink11
							continue;
						displayed_mtr_id = displayed_mtr_id.Substring(CurrentIndGroup.Length);
					}

					MeterInfo mtr;
					Meters.TryGetValue(displayed_mtr_id, out mtr);
					if (mtr != null)
					{
						// Convert.ToSingle returns 0 for a missing value, which is fed to the
						// meter as a level.
						var l = Convert.ToSingle(ss.GetValue("l"));
						var r = Convert.ToSingle(ss.GetValue("r"));

						mtr.MtrData.NewPeaks(l, r);

						foreach (var ch in mtr.Channels)
						{
							foreach (var p in ch.Value.Panels)
							{

								//start(to clinets if not started)
								IEvent panel2msg = null;
								fire.TryGetValue(p.Panel.Host, out panel2msg);
								if (panel2msg == null)
								{
									panel2msg = EventManager.CreateFentetorEvent();
									fire.Add(p.Panel.Host, panel2msg);
									panel2msg.Receiver = SolrovanModuleId.GetEventAddress(p.Panel.Host, "Main");
									panel2msg.Sender = PluginSite.UniqueId;
									panel2msg.Type = "FLASH_METHOD";
								}

								foreach (var ind_index in p.Indexes)
								{
									// The same "sNN" naming as in OnCommutatorNotify, so peaks
									// reach the same indicator that shows the channel name.
									var indicator_name = "s" + ind_index.ToString("00");//-first channel of virtual panels //panel ==> concrete indicator
									var item = panel2msg.CreateNode(indicator_name, "");//all value for one indicator in one panel
									var meth = item.CreateNode("DrawIndPeaks", "");
									meth.SetValue("a1", mtr.MtrData.LeftChannel.Bar);
									meth.SetValue("a2", mtr.MtrData.RightChannel.Bar);
									meth.SetValue("a3", mtr.MtrData.LeftChannel.Peak);
									meth.SetValue("a4", mtr.MtrData.RightChannel.Peak);
								}

							}
						}

					}
				}

				//закончили перебор топологии
			}
			foreach (var msg in fire)
			{
				EventManager.FireEvent(msg.Value);
			}
		}

		#endregion

		//Just send request to get current state 
		void RequestState()
		{
			foreach (var ch in Commutators.Keys)
			{
				//form request
				var evt2send = EventManager.CreateFentetorEvent();

				evt2send.Type = "GET_AXIA_COMM_NOTIFY";
				// Commutator state is re-read from the router; the plugin keeps no copy of the
				// link data between restarts.
				evt2send.Receiver = ch.EventAddress;//as router looses User data for links
				evt2send.Sender = PluginSite.UniqueId;
				EventManager.FireEvent(evt2send);
			}
		}

		//Once the data format has changed, or client conected to server we have to send 
		//new indication parameters for the given client
		void SendFlashProp()
		{
			for (var k = 0; k < InfoPanels.Count; k++)
			{
				//------------------------------ SEND STRINGS -----------------
				var evt2send = EventManager.CreateFentetorEvent();
				evt2send.Receiver = SolrovanModuleId.GetEventAddress(InfoPanels[k].Host, "Main");
				evt2send.Type = "FLASH_PROPERTY";

				var evt2send2 = EventManager.CreateFentetorEvent();//constant text messages
				evt2send2.Receiver = SolrovanModuleId.GetEventAddress(InfoPanels[k].Host, "Main");
				evt2send2.Type = "FLASH_METHOD";

				//send all common props to channels(send neither indicator values, no mctrl's methods)
				for (var i = 0; i < InfoPanels[k].ChannelIds.Length; i++)
				{

					// Every position gets the same property set; a channel repeated in the list
					// gets a node for each position.
					var prop_node = evt2send.CreateNode("s" + i.ToString("00"), "");

					foreach (var p in FlashProp)
					{
						if (p.Value != null)
							prop_node.SetValue(p.Key, p.Value.ToString());
					}

					//select indicator
					var mth_node = evt2send2.CreateNode("s" + i.ToString("00"), "");
					mth_node.SetValue("Init", "a");
				}

				//fyr event to FLASH client
				EventManager.FireEvent(evt2send);
				EventManager.FireEvent(evt2send2);
			}

			SendIndicatorMode();
		}


		//new FLASH client connected , fire it's property
		private void OnFlashConnected(IEvent evt)
		{
			DebugLog.DoDbgLog("MAIN", "Plugins", "OnFlashConnected:" + evt.Sender, EVT_LOG_TYPE.DL_TEXT);

			SendFlashProp();
			RequestState();
		}

		private void OnOtherHostConneced(IEvent evt)
		{
			var host_name = Convert.ToString(evt.GetValue("HOST_NAME") ?? "");

			DebugLog.DoDbgLog("MAIN", "Plugins", "Host connected:" + host_name, EVT_LOG_TYPE.DL_TEXT);
	
			foreach (var x in Commutators.Keys)
			{
				// A state request is sent only when the connected host runs one of the configured
				// commutators; RequestState then asks all commutators.
				if (x.Host == host_name)
				{
					RequestState();
					break;
				}
			}

			return;
		}


		private class PanelIndex
		{
			public PanelIndex(Infopanel p, List<int> index_in_panel)
			{
				Panel = p;
				IndexInPanel = index_in_panel;
			}
			public Infopanel Panel;
			public List<int> IndexInPanel;
		}

		void SendIndicatorMode()
		{
			//do not send current mode undefined 
			if (string.IsNullOrEmpty(CurrentIndGroupName))
				return;

			foreach (var panel in InfoPanels)
			{
				//send request
				var evt2send = EventManager.CreateFentetorEvent();
				evt2send.Receiver = SolrovanModuleId.GetEventAddress(panel.Host, "Main");
				evt2send.Type = "FLASH_PROPERTY";

				var MasterNode = evt2send.CreateNode("IndicatorMode", "");
				MasterNode.SetValue("text", CurrentIndGroupName);

				EventManager.FireEvent(evt2send);
			}
		}

		private class EvtHelper
		{
			public EvtHelper(IEvent e, IValueContainer p, IValueContainer m) { Event = e; Prop = p; Method = m; }
			public IEvent Event;
			public IValueContainer Prop;
			public IValueContainer Method;
		}

		//channel corresponds a number of channels across FLASH indicators
		private class Infopanel
		{
			public Infopanel(string host, string sids)
			{
				Host = host;
				// Split keeps empty entries, so "a,,b" gives three positions with an empty id at
				// position 1.
				ChannelIds = sids.Split(',');
				int indx = 0;
				foreach (var id in ChannelIds)
				{
					var index_in_channel = indx++;
					List<Int32> ind_in_panel;
					if (!ChannelIdToIndicIndex.TryGetValue(id, out ind_in_panel))
					{
						ChannelIdToIndicIndex.Add(id, ind_in_panel = new List<int>());
					}
					// A channel id listed more than once in a panel collects all its positions,
					// e.g. "a,b,a" maps a to 0 and 2.
					ind_in_panel.Add(index_in_channel);
				}
			}

			public string Host;//indicator host name
			public string[] ChannelIds;//list of channel ids distributed by FLASH indicators
			public Dictionary<string, List<Int32>> ChannelIdToIndicIndex = new Dictionary<string, List<int>>();//gets from string to all it's Indici inside this panel
		}

		//source string mapping
		private class ChannelInfo
		{
			public string ChId;
			public string MtrId;//selected meter
			public List<InfopanelUsage> Panels = new List<InfopanelUsage>();//virtual panel (panel may occur several times, once for every time channel is displayed in this panel)

		}

		private class InfopanelUsage
		{
			public Infopanel Panel;
			public List<Int32> Indexes = new List<Int32>();//indexes of occurencies that refer to the same channel  
		}

		//commutator state description
		private class Commutator
		{
			public Commutator(SolrovanModuleId id)
			{
				Id = id;
				Active = false;
			}

			public SolrovanModuleId Id;
			public bool Active;//this box wallpaper state

			//contents of commutator (actual and current)
			public HashSet<string> Indicators = new HashSet<string>();
			public HashSet<string> Channels = new HashSet<string>();
		}


	}//end of class Dispatcher

}//end of namespace Solrovan.ManagedPlugins.BRIBENOR
