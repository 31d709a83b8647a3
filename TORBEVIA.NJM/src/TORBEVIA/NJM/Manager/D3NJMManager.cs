/*
 * Serves a player editor through two channels: layout, group and item-id storage through a
 * database service taken from the imported _mdbProvider, and remote calls sent and received
 * through an event-based method caller. Each storage method opens its own service in a using block
 * and disposes it before returning. The constructor wires the caller: incoming events go to
 * OnEvent, which logs them and hands them to EvtCaller.ProcessEvent with Locator to find the
 * target object. GetPlayer must run before events addressed to the player can reach anything,
 * because Locator returns the player that GetPlayer last stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Contracts;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using Solrovan;
using Solrovan.Events;
using Solrovan.Plugins;
using NJM;
using NJM.Model;
using TORBEVIA.Diagnostics;
using CreationPolicy = System.ComponentModel.Composition.CreationPolicy;
using INamedUnique = NJM.Model.INamedUnique;
using IPlayer = NJM.Model.IPlayer;

namespace TORBEVIA.NJM.Manager
{
	/// <summary>
	/// With the Shared policy a composition container hands out a single instance, so NjmPlayer and
	/// the player list are shared by every importer.
	/// </summary>
	[Export(typeof(IManager))]
	[PartCreationPolicy(CreationPolicy.Shared)]    
	class D3NjmManager : IManager
	{
		/// <summary>
		/// Named "NjmEditor"; passed into the layout loads that write a log.
		/// </summary>
		private readonly IDebugLogStream _logStream;

		/// <summary>
		/// Set by MEF after the constructor runs, so the constructor must not use it; only the
		/// storage methods read it.
		/// </summary>
		[Import(RequiredCreationPolicy=CreationPolicy.Shared)]
		private IMdbProvider _mdbProvider;
		/// <summary>
		/// Used both for incoming events (ProcessEvent) and for outgoing calls (ResultMethod).
		/// </summary>
		private readonly EvtMethodCaller EvtCaller;
        /// <summary>
        /// Null until GetPlayer succeeds; replaced on each successful call.
        /// </summary>
        private IPlayer NjmPlayer;

		public IEnumerable<INamedUnique> AvailablePlayers { get { return _AvailablePlayers; } }
		/// <summary>
		/// GetPlayer builds a player only for an Id found here.
		/// </summary>
		private readonly List<INamedUnique> _AvailablePlayers = new List<INamedUnique>();

		[ImportingConstructor]
		public D3NjmManager(IDebugLog debug_log)
		{
            if (debug_log == null)
            {
                throw new ArgumentNullException("debug_log");
            }
		    _logStream = debug_log.GetStream("NjmEditor");
            EvtCaller = new EvtMethodCaller("NjmPlayer", null) ;
			EvtCaller.ExtEvtHandler += OnEvent;
			// "SJMEMC" is the same name passed first to every ResultMethod call below.
			EvtCaller.Subscribe("evt_method_protocol", null, "SJMEMC", null);

			EvtCaller.AddKnownType(typeof(NJmPlayer));
			EvtCaller.AddKnownType(typeof(NamedUnique));
			EvtCaller.AddKnownType(typeof(LayoutInfo));
			EvtCaller.AddKnownType(typeof(GroupInfo));
			EvtCaller.AddKnownType(typeof(ILayoutInfo[]));
			EvtCaller.AddKnownType(typeof(GroupInfo[]));
			// GetAvailableDevices and GetAvailableRemoteDevices convert their results to string[].
			EvtCaller.AddKnownType(typeof(string[]));
			EvtCaller.AddKnownType(typeof(ButtonLink));
	

			//Available i.e. known players now hardcoded.
			_AvailablePlayers.Add(new NamedUnique("OBJID_SJM", "NjmPlayer"));
					
		}

		private IEvent OnEvent(IEvent incoming)
		{
			// The event must also implement IValueContainer, or the explicit cast throws; {1}
			// takes "NjmPlayer" and {0} the trace.
			var msg = string.Format("I'm {1} get a Message: {0}", ValueContainerTracer.Trace((TORBEVIA.Core.IValueContainer)incoming), "NjmPlayer");
			msg += "Cmd:  " + incoming.Type + System.Environment.NewLine;
			msg += "Dst:  " + incoming.Receiver + System.Environment.NewLine;
			msg += "Src:  " + incoming.Sender + System.Environment.NewLine;
			Debug.WriteLine(msg);

			EvtCaller.ProcessEvent(incoming, Locator);

			// No reply event is returned from here.
			return null;
		}

		/// <summary>
		/// Maps an object id from an incoming event to its target: "OBJID_SJM", and "IPlayer" (the instance id
		/// that the player asks the remote state for), give the player made by the last GetPlayer call (null
		/// before then), an empty id gives this manager, and any other id gives null.
		/// </summary>
		private object Locator(string s)
		{
			switch (s)
			{
				case "OBJID_SJM":
				case "IPlayer":
					return NjmPlayer;
				case "":
					return this;
			}

			return null;
		}

		public IPlayer GetPlayer(INamedUnique player_info)
		{
			if (AvailablePlayers == null)
			{
				return null;
			}
			if (player_info == null)
			{
				return null;
			}
			// Matches on Id only, so the Title comes from the list entry: asking with Id
			// "OBJID_SJM" gives a player titled "NjmPlayer" whatever title player_info has.
			var player = AvailablePlayers.FirstOrDefault(unique => unique.Id == player_info.Id);
			if (player == null)
			{
				return null;
			}
		    NJmPlayer retVal = new NJmPlayer(EvtCaller);
            retVal.Id = player.Id;
            retVal.Title = player.Title;
            // Earlier players stay with their callers, but Locator now resolves "OBJID_SJM" and
            // "IPlayer" to this newest one.
            return NjmPlayer = retVal;
		}

		public string SaveLayout(ILayout layout)
		{
			using(var api = _mdbProvider.GetDbService<IDBApi>())
			{
				return api.SaveLayout(layout);
			}
		}

		public IEnumerable<GroupInfo> GetGroups()
		{
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				return api.GetGroups();
			}
		}

		public IEnumerable<GroupInfo> ChangeGroups(IEnumerable<GroupInfo> groups)
		{
			// Null or empty input returns an empty sequence without opening a database service.
			if (groups == null || !groups.Any())
			{
				return Enumerable.Empty<GroupInfo>();
			}
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				return api.ChangeGroups(groups);
			}
		}

		public void DeleteGroups(IEnumerable<string> groups)
		{
			if (groups == null || !groups.Any())
			{
				// Nothing to delete, so no service is opened.
				return;
			}
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				api.DeleteGroups(groups);
			}
		}

		public IEnumerable<ILayoutInfo> GetLayouts(string[] uids = null)
		{
			List<DBApi.SJM_LAYOUTS> tmp;
			// The list of layouts that failed to load is dropped here.
			return GetLayouts(uids, out tmp);
		}

		public IEnumerable<ILayoutInfo> GetLayouts(string[] uids, out List<DBApi.SJM_LAYOUTS> failed_to_load)
		{
			// A null uids list is sent as an empty array.
			var _uids = uids ?? new string[0];
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				// failed_to_load is filled by the database call.
				return api.GetLayoutsWithLog(_logStream, _uids, out failed_to_load);
			}
		}

		public string GetLayoutsChangeStamp()
		{
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				return api.GetLayoutsChangeStamp();
			}
		}

		public IEnumerable<ILayoutInfo> GetUserButtonLayouts()
		{
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				return api.GetUserButtonLayouts();
			}
		}

		public IEnumerable<ILayoutInfo> ChangeLayouts(IEnumerable<ILayoutInfo> layouts)
		{
			if (layouts == null || !layouts.Any())
			{
				return Enumerable.Empty<ILayoutInfo>();
			}
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				return api.CreateOrUpdateLayouts(layouts);
			}
		}

		public void DeleteLayouts(IEnumerable<string> layouts)
		{
			if (layouts == null || !layouts.Any())
			{
				return;
			}
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				api.DeleteLayouts(layouts);
			}
		}

		public IEnumerable<int> LoadDataBaseItemIds(PartitionEnum partition, int archive, string name)
		{
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				return api.LoadDataBaseItemIds(partition, archive, name);
			}
		}

		public INamedUnique SelectMdbItem()
		{
			// Sent with an empty object id; the cast throws if the result is another type, while
			// null passes through.
			var result = (INamedUnique)EvtCaller.ResultMethod("SJMEMC", "", "SelectMdbItem");
		    return result;
		}

		public long GetLastModificationTime(string layout_id)
		{
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				return api.GetLastModificationTime(layout_id);
			}
		}

		public string[] GetAvailableDevices()
		{
			// Unlike the casts in SelectMdbItem, as yields null for a result of another type.
			return EvtCaller.ResultMethod("SJMEMC", "", "GetAvailableDevices") as string[];
		}

		public string[] GetAvailableRemoteDevices()
		{
			return EvtCaller.ResultMethod("SJMEMC", "", "GetAvailableRemoteDevices") as string[];
		}

		public ILayout LoadLayout(string id)
		{
			using (var api = _mdbProvider.GetDbService<IDBApi>())
			{
				return api.LoadLayoutWithLog(_logStream, id);
			}
		}

		public IButton AddPhonogram(IButton btn)
		{
		    var result = (IButton) EvtCaller.ResultMethod("SJMEMC", "", "AddPhonogram", btn);
		    return result;
		}

        //add the ability to edit phonograms.
        public IButton EditPhonogram(IButton btn, string edit_ph_id)
        {
            // Both the button and the id of the phonogram to edit are sent as arguments.
            var result = (IButton)EvtCaller.ResultMethod("SJMEMC", "", "EditPhonogram", btn, edit_ph_id);
            return result;
        }

		public bool IsInitialized()
		{
			// The empty string[] is wrapped in an object[] so it travels as one argument, the uid
			// list, instead of being taken as the argument array itself.
			var layout = EvtCaller.ResultMethod("SJMEMC", "", "GetLayouts", new object[] { new string[0] }) as IEnumerable<ILayoutInfo>;
			// Initialized means the remote GetLayouts call returned a layout sequence; null or any
			// other type gives false.
			return layout != null;
		}
	}
}
