using System;
using System.Collections.Generic;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Managers;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.Positions;
using D23API.Broadcasts.Models;
using Solrovan;
using Solrovan.Sys;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.Model.Managers
{
    /// <summary>The broadcast grid's data: networks, programmes, days, templates (BroadcastModelManager of 076).</summary>
    public interface IBroadcastModelManager
    {
        Dictionary<int, string> GetNetworks();
        IBroadcast GetBroadcast(int broadcast_id);
        IEnumerable<IBroadcast> GetBroadcasts(int? network_id, bool include_deleted);
        bool UpdateBroadcasts(ICollection<IBroadcast> broadcasts);
        bool CheckBroadcastIsUsing(int broadcast_id);
        IEnumerable<IBroadcastDay> GetBroadcastDays(int network_id, DateTime start_date, int day_count);
        IEnumerable<BroadcastTemplatePosition> GetTemplatePositions(int network_id);
        bool UpdateTemplatePositions(ICollection<BroadcastTemplatePosition> templates);
        IEnumerable<BroadcastIntervalItem> GetBroadcastIntervalItems(int network_id, IBroadcast broadcast, DateTime begin, DateTime end);
        void ClearCache();
        event EventHandler DataChanged;
        void FireDataChanged();
    }
}

namespace BELTEZO.Plugins2017.BL.BroadcastBL.Model
{
    /// <summary>
    /// What the broadcast plug-in shares: its debug log stream and the model manager, built once
    /// from the builder that Init is given.
    /// </summary>
    public static class AppModel
    {
        static IBroadcastModelManager _manager;

        static AppModel()
        {
            IDebugLog debug_log = D23Environment.DebugLogImpl;
            if (debug_log != null)
            {
                debug_log.Register("BroadcastPlugin", string.Empty, true);
                DebugLog = new D2LogStream(debug_log, "BroadcastPlugin");
            }
        }

        /// <summary>Null when no debug log is set.</summary>
        public static D2LogStream DebugLog { get; private set; }

        public static Func<IBroadcastModelManager> BroadcastModelManagerBuilder { get; private set; }

        public static IBroadcastModelManager BroadcastModelManager
        {
            get { return _manager ?? (_manager = BroadcastModelManagerBuilder?.Invoke()); }
        }

        public static void Init(Func<IBroadcastModelManager> model_manager_builder)
        {
            BroadcastModelManagerBuilder = model_manager_builder;
            _manager = null;
        }
    }
}
