using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.Actions;
using Solrovan.Plugins;

namespace StationHost
{
    /// <summary>
    /// The station's main window: its menu holds the actions the MainMenu extenders give for each
    /// menu, and each plug-in window of the configuration has a page of its own.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>The menus, by the names the extenders are asked with.</summary>
        static readonly string[] MenuNames = { "Service", "Extenders" };

        readonly Station _station;
        readonly List<IWindow> _windows = new List<IWindow>();

        public MainForm(Station station)
        {
            _station = station;
            station.MainWindow = this;
            Text = "Station";
            Size = new Size(1024, 700);
            var pages = new TabControl { Dock = DockStyle.Fill };
            Controls.Add(pages);
            MainMenuStrip = new MenuStrip();
            foreach (string name in MenuNames)
                MainMenuStrip.Items.Add(CreateMenu(name));
            Controls.Add(MainMenuStrip);
            foreach (PluginWithSite p in station.Plugins)
            {
                var window = p.CreatedPlugin as IWindow;
                if (window == null) continue;
                var page = new TabPage(p.PluginSite.UniqueId);
                pages.TabPages.Add(page);
                if (!window.CreateChildWnd(page)) continue;
                _windows.Add(window);
                page.Resize += (s, e) => window.SetWindowPosSize(0, 0, page.ClientSize.Width, page.ClientSize.Height);
                window.SetWindowPosSize(0, 0, page.ClientSize.Width, page.ClientSize.Height);
            }
        }

        /// <summary>
        /// The actions are done on the menu's name, the object they were asked for.
        /// </summary>
        ToolStripMenuItem CreateMenu(string name)
        {
            var menu = new ToolStripMenuItem(name);
            foreach (IActionExtender extender in _station.MainMenu)
            {
                IEnumerable<IAction> actions = extender.GetActionsFor(name);
                if (actions == null) continue;
                foreach (IAction action in actions)
                {
                    IAction a = action;
                    var item = new ToolStripMenuItem(a.Info.Title) { ToolTipText = a.Info.Description, Tag = a };
                    item.Click += (s, e) => a.Do(name, null);
                    menu.DropDownItems.Add(item);
                }
            }
            return menu;
        }

        /// <summary>
        /// A plug-in window can keep the station open.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            foreach (IWindow w in _windows)
                if (w is IWindowPlugin && !((IWindowPlugin)w).CanDestroyWindow())
                    e.Cancel = true;
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (IWindow w in _windows)
                w.DestroyWindow();
            _station.Stop();
            base.OnFormClosed(e);
        }
    }
}
