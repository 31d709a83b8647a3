/*
 * Dialog that lets the user toggle which conflict types are shown. On construction it copies the
 * control's VisibleConflicts settings into grid rows. The Apply handler copies the edited rows
 * back, persists the settings and writes a log entry. Settings change only through the Apply
 * handler, so closing any other way leaves them as they were.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using storm.controls;
using MediaPlanner.Utilities;

namespace MediaPlanner.Forms
{
	public partial class VisibleConflicts : Form
	{
		private MediaPlannerControl CurrentControl;

		public VisibleConflicts(MediaPlannerControl component)
		{
			InitializeComponent();
			CurrentControl = component;
			LoadVisibleConflicts();
		}

		private void ApplyButton_Click(object sender, EventArgs e)
		{
			// The settings object is updated before Save so the stored node receives the edited
			// list.
			SaveVisibleConflicts();
			CurrentControl.Settings.Save(CurrentControl.DataAccessor, CurrentControl.SettingsNode);
			CurrentControl.WriteLog("@ Commercial schedule conflict settings was changed", Actions.Settings);
		}

		private void LoadVisibleConflicts()
		{
			ConflictValue[] buf = CurrentControl.Settings.VisibleConflicts.ToArray();
			List<NamedConflictValue> namedConflicts = new List<NamedConflictValue>();

			foreach (ConflictValue cv in buf)
				namedConflicts.Add(new NamedConflictValue(cv.Conflict, cv.Checked));

			DataGridVisibleConflicts.DataSource = new List<NamedConflictValue>(namedConflicts);
		}

		private void SaveVisibleConflicts()
		{
			// The cast holds because LoadVisibleConflicts bound a List of NamedConflictValue;
			// binding the grid to any other type would make it throw here.
			List<NamedConflictValue> managedConflicts = (List<NamedConflictValue>)DataGridVisibleConflicts.DataSource;
			List<ConflictValue> saveConflicts = new List<ConflictValue>();

			foreach (NamedConflictValue ncv in managedConflicts)
				saveConflicts.Add(new ConflictValue(ncv.Conflict, ncv.Checked));

			CurrentControl.Settings.VisibleConflicts = new ImmutableList<ConflictValue>(saveConflicts);
		}

	}
}
