using System;
using System.Collections.Generic;

namespace MediaPlanner
{
    /// <summary>
    /// Screen updates asked for from any thread and carried out on the UI thread by Update (called
    /// from a timer): an update without a value runs once however often it was asked for; updates
    /// with values run each, in order.
    /// </summary>
    public class UpdateUIEvents
    {
        private readonly object sync = new object();
        private readonly Dictionary<UiEvents, Action<UiEventMeta>> functions = new Dictionary<UiEvents, Action<UiEventMeta>>();
        private readonly List<UiEventMeta> queue = new List<UiEventMeta>();

        public void RegisterFunction(UiEvents uiEvent, Action function)
        {
            RegisterFunction(uiEvent, meta => function());
        }

        public void RegisterFunction(UiEvents uiEvent, Action<UiEventMeta> function)
        {
            lock (sync)
                functions[uiEvent] = function;
        }

        public void PushEvent(UiEvents uiEvent)
        {
            lock (sync)
                if (!queue.Exists(m => m.UiEvent == uiEvent && m.Meta == null))
                    queue.Add(new UiEventMeta(uiEvent, null));
        }

        public void PushEvent(UiEventMeta eventMeta)
        {
            lock (sync)
                queue.Add(eventMeta);
        }

        public void Update()
        {
            List<UiEventMeta> events;
            lock (sync)
            {
                events = new List<UiEventMeta>(queue);
                queue.Clear();
            }
            foreach (UiEventMeta meta in events)
            {
                Action<UiEventMeta> function;
                lock (sync)
                    functions.TryGetValue(meta.UiEvent, out function);
                if (function != null)
                    function(meta);
            }
        }
    }
}
