/*
 * A grid editor for the play actions held by a MovieActionManager passed in by the caller. The
 * constructor copies each MovieActionPlayList entry into a row of user name, titration action name
 * and use flag. On Apply the same manager object is cleared and refilled from the grid rows, so
 * the caller sees the changes without a return value. Cancel never touches the manager.
 */
using Solrovan.ManCamSystem.Objects;
using System;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.RemoteControl
{
    public partial class MovieClipControlForm : Form
    {
        MovieActionManager actionManager;

        public MovieClipControlForm(MovieActionManager actionManager)
        {
            InitializeComponent();
            this.actionManager = actionManager;

            FillActionsList();
        }

        private void FillActionsList()
        {
            ActionsControlDataGridView.Rows.Clear();

            DataGridViewRow dataRow;
            foreach (MovieActionPlay a in actionManager.MovieActionPlayList)
            {
                dataRow = new DataGridViewRow();
                // Cells are added in the order 0, 1, 2, which are the indexes ApplyButton_Click
                // reads back; reordering here breaks that mapping.
                dataRow.Cells.Add(CreateTextCell(a.UserName));
                dataRow.Cells.Add(CreateTextCell(a.TitrationActionName));
                dataRow.Cells.Add(CreateCheckBoxCell(a.UseAction));
                ActionsControlDataGridView.Rows.Add(dataRow);
            }
        }

        private void ApplyButton_Click(object sender, System.EventArgs e)
        {
            // Clearing first makes the grid a full replacement, so any row missing from the grid
            // is dropped from the manager.
            actionManager.Clear();
            MovieActionPlay actionPlay;
            foreach (DataGridViewRow dataGridViewRow in ActionsControlDataGridView.Rows)
            {
                actionPlay = new MovieActionPlay();
                // Convert turns a null cell value into an empty string here and into false for the
                // use flag.
                actionPlay.UserName = Convert.ToString(dataGridViewRow.Cells[0].Value);
                actionPlay.TitrationActionName = Convert.ToString(dataGridViewRow.Cells[1].Value);
                actionPlay.UseAction = Convert.ToBoolean(dataGridViewRow.Cells[2].Value);

                // Rows that rebuild into an action IsEmpty reports as empty are left out.
                if (!actionPlay.IsEmpty())
                {
                    actionManager.AddAction(actionPlay);
                }
            }
        }

        private DataGridViewTextBoxCell CreateTextCell(object value)
        {
            return new DataGridViewTextBoxCell()
            {
                Value = value,
                ToolTipText = value.ToString()
            };
        }

        private DataGridViewCheckBoxCell CreateCheckBoxCell(object value)
        {
            return new DataGridViewCheckBoxCell()
            {
                Value = value
            };
        }
    }
}
