using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using MediaPlanner.ObjectModel;
using Wintellect.PowerCollections;

namespace MediaPlanner
{
    /// <summary>
	/// This class captures changes on the DataGridViews and saves the user preferences for the list columns into a table
	/// </summary>
    internal class GridSettings : IDisposable
    {
		[Serializable]
		private struct GridColumnSetting
		{
			public string Name;
			public int Width;
			public bool Visible;
			public int Index;
		}

        private MediaPlannerControl component;
		
		private Control parentControl;

		private bool disposed;

		/// <summary>
		/// The timer gives us a ten seconds delay between saves
		/// </summary>
		private Timer timer;

		/// <summary>
		/// Caches all the grid settings for the given grid name
		/// </summary>
		private Dictionary<string /*gridname*/, Setting<GridColumnSetting[]>> settings = new Dictionary<string, Setting<GridColumnSetting[]>>();
        
		/// <summary>
		/// This list gives us the DataGrids that have had changes made to the settings for saving later
		/// </summary>
        private Set<DataGridView> modifiedGrids = new Set<DataGridView>();

        /// <summary>
        /// Captures and saves setting changes for all the DataGridViews in the designer
        /// </summary>
        /// <param name="parentControl">The parent control, always a userControl</param>
        public GridSettings(MediaPlannerControl component, Control parentControl)
        {
            this.component = component;
			
			this.parentControl = parentControl;
            // Saved settings are applied before the width, state and order handlers are attached,
            // so restoring them never marks a grid as modified or starts the save timer.
            ApplySettings();

            foreach (DataGridView grid in GetGrids())
            {
                grid.ColumnStateChanged += grid_ColumnStateChanged;
                grid.ColumnWidthChanged += grid_ColumnWidthChanged;
                grid.ColumnDisplayIndexChanged += grid_ColumnDisplayIndexChanged;
            }

			// Specific code to containers that are forms, so that changes will be saved on closing
			if (parentControl is Form)
			{
				((Form)parentControl).FormClosing += GridSettings_FormClosed;
			}
			
			// The timer is created stopped; it runs only after a column change, and any further
			// change restarts the full ten seconds, so a burst of edits leads to one save.
			timer = new Timer();
			timer.Interval = 10000;
			timer.Tick += timer_Tick;
        }

		private void timer_Tick(object sender, EventArgs e)
		{
			if (timer != null)
			{
				// Stopping first makes each burst of changes produce a single save instead of one
				// every ten seconds.
				timer.Stop();
			}
			SaveSettings();
		}

		/// <summary>
		/// Form class specific, will save changes made to the grid's settings because the form is going to be disposed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void GridSettings_FormClosed(object sender, FormClosingEventArgs e)
		{
            // Dispose saves pending changes and detaches every handler, including this one.
            Dispose();
		}

		/// <summary>
		/// Saves changes when the width of the columns are changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if (timer != null)
			{
				timer.Stop();
			}
			// The set keeps each grid once however many changes it receives before the next save.
			modifiedGrids.Add((DataGridView)sender);
			if (timer != null)
			{
				timer.Start();
			}
		}

		/// <summary>
		/// When the state of the column changes from Visible to not Visible, the settings are saved
		/// </summary>
		/// <param name="sender">The grid</param>
		/// <param name="e">Event arguments</param>
		private void grid_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
		{
			// Only visibility changes count; other state changes such as selection or freezing are
			// ignored.
			if (e.StateChanged == DataGridViewElementStates.Visible)
			{
				if (timer != null)
				{
					timer.Stop();
				}
				modifiedGrids.Add((DataGridView)sender);
				if (timer != null)
				{
					timer.Start();
				}
			}
		}

		/// <summary>
		/// When a column changes its display index (column order), the changes are saved
		/// </summary>
		/// <param name="sender">The grid</param>
		/// <param name="e">Event arguments</param>
		private void grid_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if (timer != null)
			{
				timer.Stop();
			}
			modifiedGrids.Add((DataGridView)sender);

			if (timer != null)
			{
				timer.Start();
			}
		}

		/// <summary>
		/// Applies the current settings saved in the settings table to the grids.
		/// </summary>
        public void ApplySettings()
        {
            settings.Clear();
            foreach (DataGridView grid in GetGrids())
            {
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                // A grid with unsaved user changes keeps its current layout instead of being
                // overwritten by stored values.
                if (!modifiedGrids.Contains(grid))
                {
                    Setting<GridColumnSetting[]> setting = GetSetting(GetName(grid));
                    if (!setting.IsNew() && setting.Value != null)
                    {
                        GridColumnSetting[] gridSettings = setting.Value;
                        foreach (GridColumnSetting column in gridSettings)
                        {
                            // Columns are matched by name, so stored entries for columns that no
                            // longer exist are skipped.
                            DataGridViewColumn col = grid.Columns[column.Name];
                            if (col != null)
                            {
                                col.Visible = column.Visible;
                                col.Width = column.Width;
                                // A stored display index at or past the current column count is
                                // ignored, which keeps the index in range when columns have been
                                // removed.
                                if (column.Index < grid.Columns.Count)
                                {
                                    col.DisplayIndex = column.Index;
                                }
                            }
                        }
						modifiedGrids.Remove(grid);
                    }
                }
            }
        }

		/// <summary>
		/// Save all the modified grids settings into the database
		/// </summary>
        public void SaveSettings()
        {
            foreach (DataGridView grid in GetGrids())
            {
                if (modifiedGrids.Contains(grid))
                {
                    // Every column of the grid is stored, not only the ones that changed.
                    GridColumnSetting[] settings = new GridColumnSetting[grid.Columns.Count];
                    int i = 0;
                    foreach (DataGridViewColumn column in grid.Columns)
                    {
						settings[i].Name = column.Name;
						settings[i].Width = column.Width;
						settings[i].Visible = column.Visible;
						settings[i].Index = column.DisplayIndex;
						i++;
                    }

					string settingName = GetName(grid);
                    Setting<GridColumnSetting[]> setting = GetSetting(settingName);
					setting.Value = settings;
					// A new setting is cached under its name only now that it holds a value, so
					// later lookups reuse it instead of going back to the database.
					if (setting.IsNew())
					{
						this.settings[settingName] = setting;
					}
					component.DataAccessor.UpdateSetting<GridColumnSetting[]>(setting);
                }
            }
			// The modified set is cleared after all grids are processed; grids that are no longer
			// found under the parent lose their pending changes here.
			modifiedGrids.Clear();
        }

		/// <summary>
		/// Are there any changes waiting to be saved?
		/// </summary>
		public bool HasChanges
		{
			get { return modifiedGrids.Count > 0; }
		}

		/// <summary>
		/// Builds a key from the parent's name and the names of the containers down to the grid,
		/// for example "gs::OrderForm.splitPanel.spotsGrid"; controls with no name fall back to
		/// AccessibleName, and if both are empty that level is left out.
		/// </summary>
		private string GetName(DataGridView grid)
		{
			Stack<string> stack = new Stack<string>();
			// The loop walks upward from the grid, and the stack turns the names into top-down
			// order.
			for (Control control = grid; control != parentControl && control != null; control = control.Parent)
			{
				stack.Push(string.IsNullOrEmpty(control.Name) ? control.AccessibleName : control.Name);
			}

			StringBuilder name = new StringBuilder("gs::");
			name.Append(parentControl.Name);
            while (stack.Count > 0)
			{
				string element = stack.Pop();
				if (!string.IsNullOrEmpty(element))
				{
					name.Append(".");
					name.Append(element);
				}
			}
			return string.Format(name.ToString());
		}

		private Setting<GridColumnSetting[]> GetSetting(string name)
		{
			Setting<GridColumnSetting[]> setting;
			if (settings.TryGetValue(name, out setting))
				return setting;

			setting = component.DataAccessor.GetSetting<GridColumnSetting[]>(name);
            // When no stored setting exists, a placeholder with id -1 is returned; it is not
            // cached, so the next lookup asks the database again.
            if (setting == null)
			{
				setting = new Setting<GridColumnSetting[]>(-1, name);
                setting.Enabled = false;
				setting.Value = null;
			}
            if (!setting.IsNew())
            {
                settings[name] = setting;
            }
			return setting;
		}

		private IEnumerable<DataGridView> GetGrids()
		{
			foreach (Control control in MediaPlannerUtils.GetControls(parentControl))
				if (control is DataGridView)
                {
                    DataGridView grid = (DataGridView)control;
					yield return grid;
                }
		}

        /// <summary>
        /// Dispose method: saves the settings and removes the events
        /// </summary>
		public void Dispose()
		{
			// Saving happens on every call, so a repeated Dispose still writes any changes made
			// since the last save.
			SaveSettings();
			if (!disposed)
			{
				foreach (DataGridView grid in GetGrids())
				{
					grid.ColumnStateChanged -= grid_ColumnStateChanged;
					grid.ColumnWidthChanged -= grid_ColumnWidthChanged;
					grid.ColumnDisplayIndexChanged -= grid_ColumnDisplayIndexChanged;
				}
				if (parentControl is Form)
				{
					((Form)parentControl).FormClosing -= GridSettings_FormClosed;
				}
				// The timer is set to null so the null checks in the handlers and Tick skip it
				// after disposal.
				timer.Dispose();
				timer = null;
				disposed = true;
			}
		}
	}
}
