/*
 * Keeps child controls in a list keyed by their Name. Add and Delete run their change on the
 * control's UI thread through Invoke, which blocks the caller until the change is done; GetControl
 * reads the collection directly on the calling thread.
 */
using System;
using System.Windows.Forms;

namespace Solrovan.ManagedPlugins.Components.UserControlsList
{
    public partial class UserControlsList : UserControl
    {
        public UserControlsList()
        {
            InitializeComponent();
        }

        public void Add(string id, Control control)
        {
            // Sets Name before adding, because GetControl and Delete find controls by that Name.
            // Add does not check for an existing id, so two controls can share one and lookups
            // then reach the first.
            Invoke(new Action<string, Control>((id_, control_) =>
                                                                  {
                                                                      control_.Name = id_;
                                                                      control_.Dock = System.Windows.Forms.DockStyle.Top;
                                                                      Controls.Add(control_);
                                                                  }), id, control);
        }

        public Control GetControl(string id)
        {
            if (Controls.ContainsKey(id))
            {
                return Controls[id];
            }
            return null;
        }

        public void Delete(string id)
        {
            Invoke(new Action<string>((id_) =>
            {
                if (Controls.ContainsKey(id_))
                {
                    Controls.RemoveByKey(id_);
                }
            }), id);

        }

    }
}
