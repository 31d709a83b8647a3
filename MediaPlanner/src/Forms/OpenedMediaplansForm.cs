/*
 * Read-only dialog that lists locked media plans, one grid row per LockedObject in the given
 * order, with its name and owner in the two columns. The list must not be null, since it is
 * iterated directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Forms
{
    public partial class OpenedMediaplansForm : Form
    {
        public OpenedMediaplansForm(List<LockedObject> lockedMediaplans)
        {
            InitializeComponent();

            FillGridView(lockedMediaplans);
        }

        private void FillGridView(List<LockedObject> lockedMediaplans)
        {
            foreach (var mediaplan in lockedMediaplans)
            {
                var newRow = new Object[2]{mediaplan.Name, mediaplan.Owner};

                openedMediaplansGridView.Rows.Add(newRow);
            }
        }
    }
}
