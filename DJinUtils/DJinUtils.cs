using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Solrovan.Plugins;
using Solrovan.Sys;

namespace DJinUtils.Helpers
{
    public static class DjinConnectionStringHelper
    {
        /// <summary>
        /// The Entity Framework connection string of the station's database: the metadata of the
        /// models embedded in the loaded assemblies, on the engine's ADO.NET connection string; false
        /// when the engine gives none.
        /// </summary>
        public static bool TryGetEFConnectionString(out string connection_string)
        {
            string provider = MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET);
            connection_string = string.IsNullOrEmpty(provider) ? null
                : "metadata=res://*/;provider=System.Data.SqlClient;provider connection string=\"" + provider + "\"";
            return connection_string != null;
        }
    }
}

namespace DJinUtils
{
    /// <summary>
    /// A station window plug-in whose page is a WPF view: the station parents the page under its
    /// window; the view and its view model come from the subclass's factories and the view model is
    /// disposed with the window.
    /// </summary>
    public abstract class BaseWpfPlugin : D3API.Common.Plugin.BasePlugin, IWindowPlugin
    {
        Control _host;
        IDisposable _viewModel;

        protected BaseWpfPlugin(string component_id, string component_title)
        {
            ComponentId = component_id;
            ComponentTitle = component_title;
        }

        public string ComponentId { get; private set; }
        public string ComponentTitle { get; private set; }

        protected abstract Func<System.Windows.Controls.UserControl> ViewFactory { get; }
        protected abstract Func<IDisposable> ViewModelFactory { get; }

        public bool CreateChildWnd(object parent_window)
        {
            System.Windows.Controls.UserControl view = ViewFactory();
            view.DataContext = _viewModel = ViewModelFactory();
            _host = new Control { Text = ComponentTitle };
            _host.Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = view });
            Solrovan.Unisex.WindowRelator.SetParent(_host, parent_window);
            return true;
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            _host?.SetBounds(x, y, cx, cy);
        }

        public bool CanDestroyWindow() { return true; }

        public void DestroyWindow()
        {
            _viewModel?.Dispose();
            _viewModel = null;
            _host?.Dispose();
            _host = null;
        }
    }
}
