/*
 * A UserControl container that takes user controls through Add and docks each one to its top edge.
 */
using System.Windows.Forms;

namespace Solrovan.ServicePlugins.NotifyMonitor.Controls
{
    public partial class ControlsList : UserControl
    {
        public int ControlHight { get; set; }

        public bool FixidControlHight { get; set; }

        public ControlsList()
        {
            InitializeComponent();
        }

        private void SetDefaultValues()
        {
            ControlHight = 25;
            FixidControlHight = false;
        }

        /// <summary>
        /// Docking to Top makes the control span the container's full width.
        /// </summary>
        public void Add(UserControl control)
        {
            control.Dock = DockStyle.Top;
            Controls.Add(control);
        }

    }
}
