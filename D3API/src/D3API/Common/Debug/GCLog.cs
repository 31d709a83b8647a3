/*
 * Plugin that logs garbage-collector memory figures to the debug log about every ten minutes.
 * SetSite starts a one-second timer, and each tick checks the wall-clock minute and writes one
 * line when that minute is a multiple of ten. Each line gives total memory and the collection
 * count per generation. If any count moved since the last line, it also gives the per-generation
 * difference. Shutdown disposes the timer.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Solrovan.Plugins;
using Solrovan.Sys;

namespace D3API.Common.Debug
{
    /// <summary>
    /// Вывод информации о расходовании памяти GC
    /// </summary>
    [Extender("KernelPlugins")]
    [DependsFrom(typeof(ExternalPlugin))]
    public class GCLog:IBasePlugin
    { 
        int[] _generationCollections;
        Timer _timer;
        #region IPlugin Members

        public void SetSite(IPluginSite environment)
        {
            _generationCollections = new int[GC.MaxGeneration + 1];

            //Таймер
            _timer = new Timer((state) =>
            {
                DateTime now = DateTime.Now;
                // _tenMinutesOverDt remembers the minute last logged, so the sixty ticks falling
                // within a minute such as xx:20 produce one line rather than sixty.
                if (_tenMinutesOverDt != null)
                {
                    if (_tenMinutesOverDt.Value.Minute == now.Minute)
                        return;
                }
                if (now.Minute % 10 == 0) //кратно 10ти минутам
                {
                    _tenMinutesOverDt = now;
                    WriteGCInfo();
                }
            }, this, 0, 1 * 1000);

        }
        private DateTime? _tenMinutesOverDt;
        public void Shutdown()
        {
            if (_timer != null) _timer.Dispose();
        }

        void WriteGCInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Total memory: ");
            sb.Append(GC.GetTotalMemory(false));
            sb.Append(" bytes");
            sb.Append(", Total collections: ");
            int[] latestcollections = new int[GC.MaxGeneration + 1];
            for (int i = 0; i < _generationCollections.Length; i++)
            {
                if (i != 0) sb.Append("/");
                latestcollections[i] = GC.CollectionCount(i);
                sb.Append(latestcollections[i]);
            }
            if (latestcollections.Where((t, i) => t != _generationCollections[i]).Any())
            {
                sb.Append(", Collected now: ");
                for (int i = 0; i < latestcollections.Length; i++)
                {
                    if (i != 0) sb.Append("/");
                    sb.Append(latestcollections[i] - _generationCollections[i]);
                }
            }

            // The new snapshot becomes the baseline; since the first baseline is all zeros, the
            // first line reports every collection since start as "Collected now" whenever any
            // occurred.
            _generationCollections = latestcollections;

            DebugLog.DoDbgLog("MAIN", "GCInfo", sb.ToString());
        }

        #endregion
    }
}
