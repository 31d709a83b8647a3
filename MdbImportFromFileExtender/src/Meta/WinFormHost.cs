using System.Windows.Forms;
using System.Windows.Forms.Integration;
using MdbImportFromFileExtender.ViewModels;
using MdbImportFromFileExtender.Views;

namespace Solrovan.Plugins.Meta
{
    /// <summary>
    /// The WinForms window that the station parents under its own window (IWindow.CreateChildWnd):
    /// it hosts the import page (ImportControl) and hands on its view model.
    /// </summary>
    public class WinFormHost : UserControl
    {
        readonly ImportControl _control = new ImportControl();

        public WinFormHost()
        {
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = _control });
        }

        /// <summary>Null until the page has been loaded.</summary>
        public ImportViewModel ImportVM
        {
            get { return _control.ImportVM; }
        }
    }
}
