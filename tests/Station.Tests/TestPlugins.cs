using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using D3API.Common.Action;
using Solrovan.Actions;
using Solrovan.Plugins;

namespace Station.Tests
{
    /// <summary>Started once per process by the station with its sample configuration.</summary>
    static class TestStation
    {
        static readonly object Lock = new object();
        static StationHost.Station _station;

        public static StationHost.Station Started
        {
            get
            {
                lock (Lock)
                {
                    if (_station == null)
                    {
                        EventBus.Start();
                        Studio.TakeFreePorts();
                        // The station's plug-ins and services keep many pool threads waiting; Mono adds
                        // threads slowly past the minimum, so socket and WCF completions could wait seconds.
                        System.Threading.ThreadPool.SetMinThreads(64, 64);
                        // As the program does: its UI thread, with the WinForms context, starts the
                        // station, makes the main window (which asks the menu extenders for their
                        // actions) and runs the message loop.
                        var started = new System.Threading.ManualResetEvent(false);
                        Exception failure = null;
                        var ui = new System.Threading.Thread(() =>
                        {
                            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                            var station = new StationHost.Station(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "station.cfg"));
                            try
                            {
                                station.Start();
                                new StationHost.MainForm(station);
                                _station = station;
                                // The plug-ins that the tests create behind the licence check reach this manager.
                                Solrovan.SolrovanEnvironment.PluginManagerImpl = new BehindTheCheckManager(station);
                            }
                            catch (Exception e) { failure = e; }
                            finally { started.Set(); }
                            // Mono's X11 driver shares its mouse-hover timer between UI threads, and a test's
                            // dialog on its own thread can stop it while this loop walks its timers; the walk
                            // then throws, and the loop goes on rather than leave the station without a UI thread.
                            while (true)
                                try { Application.Run(); break; }
                                catch (InvalidOperationException) { }
                        }) { IsBackground = true };
                        ui.SetApartmentState(System.Threading.ApartmentState.STA);
                        ui.Start();
                        started.WaitOne();
                        if (failure != null) throw failure;
                    }
                    return _station;
                }
            }
        }
    }

    static class Layout
    {
        /// <summary>The shown controls of a window that lie over a shown sibling ("a over b"), which a user can not see or click whole.</summary>
        public static List<string> Overlaps(Control parent)
        {
            List<Control> shown = parent.Controls.Cast<Control>().Where(c => c.Visible).ToList();
            return shown.SelectMany(c => shown.Where(o => o != c && o.Bounds.IntersectsWith(c.Bounds)).Select(o => c.Name + " over " + o.Name).Concat(Overlaps(c))).ToList();
        }
    }

    [Extender("MainMenu")]
    public class TestMenuExtender : IBasePlugin, IActionExtender
    {
        public void SetSite(IPluginSite environment) { }
        public void Shutdown() { }

        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            if ((string)any_object != "Extenders") return null;
            return new IAction[] { new DelegateAction((a, target, args) => TestWindowPlugin.MenuTarget = target, "Test.Menu", "Test menu action", "") };
        }
    }

    /// <summary>A plug-in window of the configuration that records what the station does with it.</summary>
    public class TestWindowPlugin : UserControl, IBasePlugin, IConfigMember, IWindowPlugin
    {
        public static object MenuTarget;
        public IPluginSite Site2;
        public readonly List<string> Lines = new List<string>();
        public int ConfigFinishedCalls;
        public bool ShutDown, Destroyed;
        public bool MayClose = true;

        public void SetSite(IPluginSite environment) { Site2 = environment; }
        public void Shutdown() { ShutDown = true; }
        public bool ProcessConfig(string[] strings) { Lines.Add(string.Join("=", strings)); return strings[0] == "caption"; }
        public void ConfigFinished() { ConfigFinishedCalls++; }
        public bool CreateChildWnd(object parent_window) { Solrovan.Unisex.WindowRelator.SetParent(this, parent_window); return true; }
        public void SetWindowPosSize(int x, int y, int cx, int cy) { SetBounds(x, y, cx, cy); }
        public void DestroyWindow() { Destroyed = true; }
        public bool CanDestroyWindow() { return MayClose; }
    }

    public interface ITestExtender { }
    public interface ITestFactory<T> { }

    [Extender("Test.Point")]
    public class TestExtender : IBasePlugin, ITestExtender
    {
        public static List<string> Log = new List<string>();
        public void SetSite(IPluginSite environment) { Log.Add("site " + environment.UniqueId); }
        public void Shutdown() { Log.Add("shutdown"); }
    }

    [Extender("Test.Point")]
    public class TestExtenderOfAnotherKind : IBasePlugin
    {
        public void SetSite(IPluginSite environment) { }
        public void Shutdown() { }
    }

    [Extender("Test.GenericPoint")]
    public class TestIntFactory : IBasePlugin, ITestFactory<int>
    {
        public void SetSite(IPluginSite environment) { }
        public void Shutdown() { }
    }

    public class RecordingSite : IPluginSite
    {
        public readonly List<string> Calls = new List<string>();
        public object this[string index] { get { return null; } set { } }
        public string UniqueId { get { return "test.site"; } }
        public void OnCreatePlugin(IBasePlugin created_plugin) { Calls.Add("create " + created_plugin.GetType().Name); }
        public void OnShutdownPlugin() { Calls.Add("shutdown"); }
        public object Do(string method, params object[] args) { return null; }
    }
}
