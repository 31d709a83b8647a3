/*
 * Exposes broadcast data and dialogs to the host through an exported proxy that forwards to one
 * lazily built manager. The manager sets up the app model, builds a polling cache from the ADO.NET
 * connection string and re-raises the cache's change events. GetBroadcastCached reads the
 * in-memory cache, while GetBroadcast, GetBroadcasts and GetBroadcastIntervalItems go through the
 * model manager. Each dialog and data method logs any exception and returns null or false, so a
 * caller cannot tell a failure from an empty result.
 */
namespace BELTEZO.Plugins2017.BL.BroadcastBL.ExternalApi.FastManagers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using BroadcastBL.UI.Views.Dialogs.Broadcasts;
	using CommonUtils.Log.Helpers;
	using Solrovan.Plugins;
	using Solrovan.Sys;
	using DataModel.Caches;
	using DataModel.ModelProviders;
	using DataModel.Contexts;
	using Model;
	using Model.Managers;
	using Model.Models;
	using Utils;
	using WpfUtils.Windows.BaseViews.Dialogs;
	using WpfUtils.Windows.Helpers;
	using BroadcastBL.UI.ViewModels.Dialogs.Broadcasts;
	using D23API.Broadcasts.Managers;
	using D23API.Broadcasts.Models;

	/// <summary>
	/// Process-wide singleton that puts log-and-return-default error handling around the cache, the
	/// model manager and the dialogs.
	/// </summary>
	public class BroadcastDataManager : IBroadcastDataManager
	{
		/// <summary>
		/// If the constructor throws, _instance stays null and the exception reaches the caller, so
		/// the next access tries to build the manager again.
		/// </summary>
		public static BroadcastDataManager Instance {
			get
			{
				// Double-checked locking; _instance is volatile so that a fully built instance is
				// seen without taking the lock.
				if (_instance != null)
					return _instance;

				lock (_singletonLock)
				{
					if (_instance != null)
						return _instance;

					_instance = new BroadcastDataManager();
				}

				return _instance;
			}
		}


		private readonly BroadcastCachedDataProvider _cachedDataProvider;
		private readonly IBroadcastModelManager _modelManager;

		private static volatile BroadcastDataManager _instance;
		private static readonly object _singletonLock = new object();

		public event EventHandler DataChanged;



		/// <summary>
		/// AppModel.Init runs first because the builder read at the end of this constructor comes
		/// from AppModel.
		/// </summary>
		private BroadcastDataManager()
		{
			// init app model
			AppModel.Init(() => new BroadcastModelManager(BroadcastDbContextFactory.Build, new GenericModelCache()));

			
			string connection_string = MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET);
			// The cache keeps its own SqlClient connection string, separate from the model
			// manager's context factory.
			_cachedDataProvider = new BroadcastCachedDataProvider(connection_string);
			// Re-raises cache events with this manager as the sender.
			_cachedDataProvider.DataChanged += (sender, args) => { DataChanged?.Invoke(this, args); };

			// If no builder is set, _modelManager stays null, and each model-manager call below
			// throws inside its try, which logs the error and returns null.
			_modelManager = AppModel.BroadcastModelManagerBuilder?.Invoke();
		}


		public void ShowBroadcastEditor(IntPtr owner_window, int network_id)
		{
			try
			{
				// The model cache is cleared so that the dialog shows the current database state.
				AppModel.BroadcastModelManager.ClearCache();
				var main_view = new BroadcastBrowserView();
				var main_view_model = new BroadcastBrowserViewModel();
				var window = WindowBuilder.BuildWindow(new BaseBrowserDialogView(main_view), typeof(BroadcastBrowserView),
					main_view_model.WindowTitle);
				WindowShowHelper.ShowModal(main_view_model, window, owner_window);
				// Edits made in the dialog are pulled into the polling cache straight away,
				// ignoring the 15-second throttle.
				_cachedDataProvider.ScheduleCheckChanges(true);
			}
			catch (Exception e)
			{
				AppModel.DebugLog?.Error("ShowBroadcastEditor fault",ExceptionExpander.Expand(e));
			}
		}

		/// <summary>
		/// The list is built after the cache is cleared, so the dialog shows current rows. If no
		/// item has selected_id (for example, selected_id 0 when ids start at 1), or the match is
		/// not a Broadcast, the dialog opens with nothing selected.
		/// </summary>
		public IBroadcast ShowBroadcastSelector(IntPtr owner_window, int network_id, int selected_id)
		{
			try
			{
				AppModel.BroadcastModelManager.ClearCache();
				// ToList reads the sequence once, so the selection lookup and the view model see
				// the same items.
				var items = AppModel.BroadcastModelManager.GetBroadcasts(network_id, true).ToList();
				var selected = items.FirstOrDefault(x => x.Id == selected_id) as Broadcast;
				var main_view = new BroadcastSelectorView();
				var main_view_model = new BroadcastSelectorViewModel(items, TimeSpan.Zero, selected);
				var window = WindowBuilder.BuildWindow(new BaseSelectDialogView(main_view), typeof(BroadcastSelectorView),
					main_view_model.WindowTitle);
				var show_result = WindowShowHelper.ShowModal(main_view_model, window, owner_window);

				// ShowModal returns bool?, so a cancelled or closed window (false or null) gives
				// no selection.
				if (show_result != true)
					return null;

				return main_view_model.SelectedBroadcast;
			}
			catch (Exception e)
			{
				AppModel.DebugLog?.Error("ShowBroadcastSelector fault", ExceptionExpander.Expand(e));
				return null;
			}

		}

		/// <summary>
		/// True means only that the wait ended. UpdateData catches and logs its own failures, so
		/// the task completes normally even when the database could not be read.
		/// </summary>
		public bool RefreshBroadcastCache() {
			try
			{
				_cachedDataProvider.RefreshBroadcastCacheSync();
				return true;
			}
			catch (Exception e)
			{
				AppModel.DebugLog?.Error("RefreshBroadcastCache fault", ExceptionExpander.Expand(e));
				return false;
			}
		}

		public IBroadcast GetBroadcastCached(int broadcast_id)
		{
			try
			{
				// Returns whatever the cache holds now, which is null before the first load has
				// finished.
				return _cachedDataProvider.GetBroadcastCached(broadcast_id);
			}
			catch (Exception e)
			{
				AppModel.DebugLog?.Error("GetBroadcastCached fault", ExceptionExpander.Expand(e));
				return null;
			}
		}

		/// <summary>
		/// Unlike GetBroadcastCached, this reads through the model manager and does not touch the
		/// polling cache or its throttle.
		/// </summary>
		public IBroadcast GetBroadcast(int broadcast_id)
		{
			try
			{
				var result = _modelManager.GetBroadcast(broadcast_id);

				return result;
			}
			catch (Exception e)
			{
				AppModel.DebugLog?.Error("GetBroadcast fault", ExceptionExpander.Expand(e));
				return null;
			}
		}

		/// <summary>
		/// A null network_id is passed on unchanged to the model manager.
		/// </summary>
		public IEnumerable<IBroadcast> GetBroadcasts(int? network_id)
		{
			try
			{
				var result = _modelManager.GetBroadcasts(network_id, true);

				return result;
			}
			catch (Exception e)
			{
				AppModel.DebugLog?.Error("GetBroadcasts fault", ExceptionExpander.Expand(e));
				return null;
			}
		}

		/// <summary>
		/// The begin and end values are passed on unchecked, so any range rules are the model
		/// manager's to enforce.
		/// </summary>
		public IEnumerable<BroadcastIntervalItem> GetBroadcastIntervalItems(int network_id, IBroadcast broadcast, DateTime begin, DateTime end)
		{
			try
			{
				var result = _modelManager.GetBroadcastIntervalItems(network_id, broadcast, begin, end);

				return result;
			}
			catch (Exception e)
			{
				AppModel.DebugLog?.Error("GetBroadcastIntervalItems fault", ExceptionExpander.Expand(e));
				return null;
			}
		}
	}


	/// <summary>
	/// Exported entry point. Every call, including event subscription, is forwarded to the
	/// singleton, which is created on first use.
	/// </summary>
	[Exporting(typeof(IBroadcastDataManager))]
	public class BroadcastDataManagerProxy : IBroadcastDataManager
	{
		/// <summary>
		/// The proxy holds no state, and each call looks up Instance, so the first call of any kind
		/// builds the manager.
		/// </summary>
		public void ShowBroadcastEditor(IntPtr owner_window, int network_id)
		{
			BroadcastDataManager.Instance.ShowBroadcastEditor(owner_window, network_id);
		}

		public IBroadcast ShowBroadcastSelector(IntPtr owner_window, int network_id, int selected_id)
		{
			return BroadcastDataManager.Instance.ShowBroadcastSelector(owner_window, network_id, selected_id);
		}

		public bool RefreshBroadcastCache()
		{
			return BroadcastDataManager.Instance.RefreshBroadcastCache();
		}

		public IBroadcast GetBroadcastCached(int broadcast_id)
		{
			return BroadcastDataManager.Instance.GetBroadcastCached(broadcast_id);
		}

		public IBroadcast GetBroadcast(int broadcast_id)
		{
			return BroadcastDataManager.Instance.GetBroadcast(broadcast_id);
		}

		public IEnumerable<IBroadcast> GetBroadcasts(int? network_id)
		{
			return BroadcastDataManager.Instance.GetBroadcasts(network_id);
		}

		public IEnumerable<BroadcastIntervalItem> GetBroadcastIntervalItems(int network_id, IBroadcast broadcast, DateTime begin, DateTime end)
		{
			return BroadcastDataManager.Instance.GetBroadcastIntervalItems(network_id, broadcast, begin, end);
		}

		/// <summary>
		/// Adding or removing a handler also goes through Instance, so subscribing alone runs the
		/// manager's constructor, including AppModel.Init and the cache setup.
		/// </summary>
		public event EventHandler DataChanged
		{
			add { BroadcastDataManager.Instance.DataChanged += value; }
			remove { BroadcastDataManager.Instance.DataChanged -= value; }
		}
	}
}
