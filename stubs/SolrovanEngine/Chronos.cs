// Stand-in for the native engine's time scheduler (behind IFentetorChronos): once a second it asks
// every scheduler for its items up to now and reports each one that has come.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Solrovan;
using Solrovan.Sys;

namespace SolrovanEngine
{
    public class Chronos : IFentetorChronos, ImChronos
    {
        class Entry
        {
            public ImScheduler Scheduler;
            public DateTime Checked;
            public bool First = true;
        }

        readonly List<Entry> _entries = new List<Entry>();
        readonly Timer _timer;

        public Chronos()
        {
            _timer = new Timer(state => Tick(), null, 1000, 1000);
        }

        public void AddScheduler(ImScheduler scheduler)
        {
            lock (_entries) _entries.Add(new Entry { Scheduler = scheduler, Checked = DateTime.Now });
            scheduler.OnInclude(this);
        }

        public void RemoveScheduler(string id)
        {
            Entry[] gone;
            lock (_entries)
            {
                gone = _entries.Where(e => e.Scheduler.SchedulerId == id).ToArray();
                _entries.RemoveAll(e => e.Scheduler.SchedulerId == id);
            }
            foreach (Entry e in gone) e.Scheduler.OnExclude();
        }

        /// <summary>The items are asked for at every tick, so there is nothing kept to renew.</summary>
        public void RefreshScheduler(string id) { }

        public void Refresh(ImScheduler scheduler) { RefreshScheduler(scheduler.SchedulerId); }

        /// <summary>
        /// The first request of a scheduler includes its missed items (prehistory); a tick that
        /// comes while the last one still runs is skipped.
        /// </summary>
        void Tick()
        {
            if (!Monitor.TryEnter(_timer)) return;
            try
            {
                DateTime now = DateTime.Now;
                Entry[] entries;
                lock (_entries) entries = _entries.ToArray();
                foreach (Entry e in entries)
                {
                    try
                    {
                        List<ImScheduled> items = e.Scheduler.GetItems(e.Checked, now, e.First);
                        e.First = false;
                        e.Checked = now;
                        foreach (ImScheduled item in items.Where(i => i.Time <= now).OrderBy(i => i.Time))
                            e.Scheduler.Happend(new Dictionary<string, List<ImScheduled>> { { item.Axis, new List<ImScheduled> { item } } });
                    }
                    catch (Exception ex)
                    {
                        FentetorException.AssertAndLog("Scheduler " + e.Scheduler.SchedulerId + " failed", ex);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_timer);
            }
        }
    }
}
